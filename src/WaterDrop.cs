/*
 * On collision with a Vision-tagged object, spawns OtherSenseWave at the drop, plays its sound if
 * not already playing, and destroys itself after half a second.
 */
using UnityEngine;
using UnityEngine.UI;

public class WaterDrop : MonoBehaviour
{
    public GameObject OtherSenseWave;

    void OnCollisionEnter2D(Collision2D coll)
    {
        if(coll.gameObject.tag == "Vision")
        {
            Instantiate(OtherSenseWave, transform.position, Quaternion.identity);

            if (!GetComponent<AudioSource>().isPlaying)
            {
                GetComponent<AudioSource>().Play();
            }

            Destroy(this.gameObject, 0.5f);
        }
    }
}
