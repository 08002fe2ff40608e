/*
 * Randomly leaves a spike armed at start, then drops it by adding a 2D physics body once the
 * player comes near horizontally.
 */
using UnityEngine;

public class FallingSpike : MonoBehaviour
{
    public bool IsActivated;
    public GameObject spike;
    public GameObject OtherSenseWave;

    public float distanceToActivate = 1.0f;
    public float PercentageToActivate = 0.5f;

    // Start is called before the first frame update
    void Start()
    {
        // IsActivated means spent, so a roll at or under PercentageToActivate leaves the spike
        // armed; at 0.5, about half can drop.
        if (Random.Range(0.0f, 1.0f) <= PercentageToActivate)
        {
            IsActivated = false;
        }
        else
        {
            IsActivated = true;
        }
    }

    // Update is called once per frame
    void Update()
    {
        if(!IsActivated)
        {
            // Only the x distance counts, so the player's height is ignored.
            if(Mathf.Abs(PlayerVisionV2.Instance.transform.position.x - transform.position.x) <= distanceToActivate)
            {
                spike.AddComponent<Rigidbody2D>();
                GetComponent<BackgroundObject>().FadeOut();
                IsActivated = true;
            }
        }
    }
}
