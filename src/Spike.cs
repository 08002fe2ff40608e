/*
 * On a Vision-tagged trigger entry, spawns a sense wave, plays its sound unless already playing,
 * and destroys itself 0.3 seconds later.
 */
using UnityEngine;

public class Spike : MonoBehaviour
{
    public GameObject OtherSenseWave;

    void OnTriggerEnter2D(Collider2D coll)
    {
        if (coll.gameObject.tag == "Vision")
        {
            Instantiate(OtherSenseWave, transform.position, Quaternion.identity);
            if (!GetComponent<AudioSource>().isPlaying)
            {
                GetComponent<AudioSource>().Play();
            }
            Destroy(gameObject, 0.3f);
        }
    }
}
