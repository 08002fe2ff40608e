/*
 * When the player comes within 0.5 units horizontally, the rat starts a 20-second move by
 * MovePosition and emits a sense wave with its sound five times over ten seconds; IsActivated
 * stops it triggering again.
 */
using UnityEngine;

public class Rat : MonoBehaviour
{
    public GameObject OtherSense;
    public Vector3 MovePosition;
    private bool IsActivated;

    // Update is called once per frame
    void Update()
    {
        if (!IsActivated)
        {
            if(Mathf.Abs(PlayerVisionV2.Instance.transform.position.x - transform.position.x) <= 0.5f)
            {
                iTween.MoveTo(gameObject, transform.position + MovePosition, 20);
                GetComponent<BackgroundObject>().FadeOut();
                Invoke("SpawnSense", 1.0f);
                Invoke("SpawnSense", 3.0f);
                Invoke("SpawnSense", 5.0f);
                Invoke("SpawnSense", 8.0f);
                Invoke("SpawnSense", 10.0f);
                IsActivated = true;
            }
        }
    }

    void SpawnSense()
    {
        Instantiate(OtherSense, transform.position, Quaternion.identity);
        // Needs BackgroundObject and AudioSource components on this same object.
        GetComponent<BackgroundObject>().FadeOut();
        GetComponent<AudioSource>().Play();
    }
}
