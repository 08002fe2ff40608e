/*
 * Plays a timed end sequence: at two seconds a sonar sound plays and three waves spawn at the
 * origin half a second apart, a white overlay fades in and out, and at eight seconds the scene at
 * build index 0 loads.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class EndSceneDirector : MonoBehaviour
{
    public GameObject OtherSenseWave;
    public AudioSource SonarAudio;
    public Image FadeImage;

    // Start is called before the first frame update
    void Start()
    {
        Invoke("Sonar", 2.0f);
        Invoke("SpawnWave", 2.0f);
        Invoke("SpawnWave", 2.5f);
        Invoke("SpawnWave", 3.0f);

        // Invoke and iTween find these methods by name, so renaming one breaks the sequence with
        // no compile error.
        iTween.ValueTo(gameObject, iTween.Hash("delay", 2.7f, "from", 0.0f, "to", 1.0f, "time", 2f, "onupdate", "FadeObject"));
        iTween.ValueTo(gameObject, iTween.Hash("delay", 6.0f, "from", 1.0f, "to", 0.0f, "time", 2f, "onupdate", "FadeObject"));
        Invoke("LoadMenu", 8.0f);
    }

    void Sonar()
    {
        SonarAudio.Play();
    }

    void SpawnWave()
    {
        Instantiate(OtherSenseWave, Vector3.zero, Quaternion.identity);
    }

    void FadeObject(float value)
    {
        FadeImage.color = new Color(1, 1, 1, value);
    }

    void LoadMenu()
    {
        SceneManager.LoadScene(0);
    }
}
