/*
 * Runs a keyboard menu of sprite buttons: up/down or W/S moves the selection with wrap-around,
 * Submit on index 1 toggles the about image, and Submit on index 0 starts the game. Starting plays
 * a sonar sound and wave, grows a mask, fades a black overlay in over two seconds and loads scene
 * 1, while isStarting blocks all further input.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MenuController : MonoBehaviour
{
    [SerializeField] private Sprite[] m_Selected;
    [SerializeField] private Sprite[] m_Deselected;
    [SerializeField] private SpriteRenderer[] m_Buttons;
    [SerializeField] private RectTransform m_Masking;
    [SerializeField] private Image FadeImage;
    [SerializeField] private AudioSource Sonar;
    public GameObject OtherSenseWave;
    public GameObject AboutImage;

    private int selected = 0;
    private bool isStarting;
        

    // Update is called once per frame
    void Update()
    {
        if(!isStarting)
        {
            if (Input.GetKeyDown("down") || Input.GetKeyDown("s"))
            {
                // The old button is reset before the index moves; FixedUpdate then highlights the
                // new one, so m_Selected, m_Deselected and m_Buttons must be index-aligned and
                // equally long.
                m_Buttons[selected].sprite = m_Deselected[selected];
                selected++;
                // Wraps: with three buttons, moving down from 2 gives 3, which becomes 0.
                selected = selected == m_Buttons.Length ? 0 : selected;
            }

            else if (Input.GetKeyDown("up") || Input.GetKeyDown("w"))
            {
                m_Buttons[selected].sprite = m_Deselected[selected];
                selected--;
                selected = selected < 0 ? m_Buttons.Length - 1 : selected;
            }

            if (Input.GetButtonDown("Submit"))
            {
                if (selected == 1)
                {
                    AboutImage.SetActive(!AboutImage.activeInHierarchy);
                }
                else if(selected == 0)
                {
                    Instantiate(OtherSenseWave, Vector3.zero, Quaternion.identity);
                    Sonar.Play();
                    // Grows the mask's width and height together from 0 to 500 over half a second
                    // through StartButton.
                    iTween.ValueTo(gameObject, iTween.Hash("from", 0, "to", 500f, "time", 0.5f, "onupdate", "StartButton"));
                    iTween.ValueTo(gameObject, iTween.Hash("from", 0f, "to", 1f, "time", 2f, "onupdate", "FadeObject"));
                    Invoke("StartGame", 2.0f);
                    isStarting = true;
                }
            }
        }
    }

    void StartGame()
    {
        SceneManager.LoadScene(1);
    }

    void FixedUpdate()
    {
        // The highlight is reapplied on every physics step rather than only when the selection
        // changes.
        m_Buttons[selected].sprite = m_Selected[selected];
    }

    void StartButton(float val)
    {
        m_Masking.sizeDelta = new Vector2(val, val);
    }

    void FadeObject(float value)
    {
        FadeImage.color = new Color(0, 0, 0, value);
    }
}
