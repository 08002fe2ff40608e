using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class PlayerVisionV2 : MonoBehaviour
{
    public float maxDistance = 2.0f;
    public static PlayerVisionV2 Instance;
    public LayerMask test;
    public float currentDistance;
    public bool IsSensing;
    public GameObject SenseWave;
    public GameObject SecondWave;
    public GameObject ThirdWave;

    private List<Point> Points = new List<Point>();
    private bool isDead;

    void Awake()
    {
        // Last instance to awake wins; the static is never cleared.
        Instance = this;
    }

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {

        if (Input.GetButtonDown("Vision"))
        {
            // Scales are reset first so a repeated press restarts the rings from full size.
            SenseWave.transform.localScale = new Vector3(1, 1, 1);
            SecondWave.transform.localScale = new Vector3(1, 1, 1);
            ThirdWave.transform.localScale = new Vector3(1, 1, 1);
            // The last press faded the first ring out, so it is shown again.
            SenseWave.GetComponent<SpriteRenderer>().color = Color.white;
            // The three rings start 0.1 s apart to give a staggered ripple.
            iTween.ScaleTo(SecondWave, iTween.Hash("delay", 0.1f, "scale", new Vector3(9.6f, 9.6f), "time", 1.0f, "easetype", iTween.EaseType.easeInCubic, "oncomplete", "FadeOutSense"));
            iTween.ScaleTo(ThirdWave, iTween.Hash("delay", 0.2f, "scale", new Vector3(9.8f,9.8f), "time", 1.0f, "easetype", iTween.EaseType.easeInCubic));
            iTween.ScaleTo(SenseWave, iTween.Hash("scale", new Vector3(10,10,10),"time", 1.0f, "easetype", iTween.EaseType.easeInCubic));
            iTween.FadeTo(SenseWave, 0.0f, 1.0f);
            // Drives SensePower, which grows currentDistance from 0 to 3.
            iTween.ValueTo(gameObject, iTween.Hash("from", 0f, "to", 3f, "time", 1f, "onupdate", "SensePower", "easetype", iTween.EaseType.easeInCubic));
            currentDistance = 0;
            IsSensing = true;
            TimerCanvas.Instance.FadeOutAnimation();
        }

        if (IsSensing)
        {
            foreach (Point p in Points)
            {
                // Points within the sense distance light up.
                if (Vector3.Distance(p.transform.position, transform.position) <= currentDistance)
                {
                    p.IsActive = true;
                }
            }
        }
    }

    void SensePower(float newValue)
    {
        currentDistance = newValue;
        
    }

    void FadeOutSense()
    {

    }

    public void AddPoint(Point point)
    {
        Points.Add(point);
    }

    public void Died()
    {
        // Called every frame once time runs low; only the first call ends the game.
        if (!isDead)
        {
            TimerCanvas.Instance.FadeOutImage();
            // The fade to black takes about 200 frames.
            Invoke("EndGame", 3.4f);
            isDead = true;
        }
    }

    void EndGame()
    {
        SceneManager.LoadScene(2);
    }
}
