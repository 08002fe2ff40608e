/*
 * Spawns a one-second sense pulse: the wave sprite grows and fades while the reach grows from
 * MinDistance to MaxDistance, then the object destroys itself. Each reach update casts rays every
 * 2 degrees, and when two consecutive rays hit the same Vision-tagged object a fading line between
 * the hit points goes to the main camera's LineDrawer, tracing that object's outline.
 */
using UnityEngine;

public class OtherSenseWave : MonoBehaviour
{
    public GameObject SenseWave;
    public float MaxDistance = 0.5f;
    public float MinDistance;
    public float MinSize = 0.1f;
    public float MaxSize = 0.5f;
    public float MinFade = 0.7f;

    /// <summary>
    /// lastHit persists between SensePower calls, so a call's first ray compares against the
    /// previous call's last ray.
    /// </summary>
    RaycastHit2D lastHit = new RaycastHit2D();
    RaycastHit2D hit = new RaycastHit2D();

    public LayerMask layers;
    private float currentDistance;

    // Start is called before the first frame update
    void Start()
    {
        SenseWave.transform.localScale = new Vector3(MinSize, MinSize);
        iTween.ScaleTo(SenseWave, iTween.Hash("scale", new Vector3(MaxSize, MaxSize), "time", 1f, "easetype", iTween.EaseType.easeOutCirc));
        iTween.ValueTo(gameObject, iTween.Hash("from", MinFade, "to", 0f, "time", 1f, "onupdate", "FadeObject"));
        iTween.ValueTo(gameObject, iTween.Hash("from", MinDistance, "to", MaxDistance, "time", 1f, "onupdate", "SensePower", "easetype", iTween.EaseType.easeOutCirc));
        Destroy(gameObject, 1);
    }

    void SensePower(float newValue)
    {
        currentDistance = newValue;

        // i runs 0 to 180, so angles go 0 to 360 in 2-degree steps; the last ray repeats the first
        // and closes the loop.
        for (int i = 0; i <= 180; i++)
        {
            hit = Physics2D.Raycast(transform.position, DegreeToVector3(2 * i), currentDistance, layers);

            if (hit.collider != null && hit.collider.CompareTag("Vision"))
            {
                if (currentDistance >= hit.distance)
                {
                    if (lastHit.collider != null)
                    {
                        // Only neighbouring rays hitting the same object are joined, so a miss or
                        // another object breaks the outline there.
                        if (lastHit.transform == hit.transform)
                        {
                            Line line = new Line();
                            line.Start = lastHit.point;
                            line.End = hit.point;
                            Camera.main.GetComponent<LineDrawer>().RayLines.Add(line);
                        }
                    }
                }
            }

            // Stored even on a miss, so an empty ray resets the chain.
            lastHit = hit;
        }
    }

    /// <summary>
    /// Unit vector in the XY plane; DegreeToVector3(90) gives (0, 1, 0).
    /// </summary>
    public static Vector3 RadianToVector3(float radian)
    {
        return new Vector3(Mathf.Cos(radian), Mathf.Sin(radian), 0);
    }

    public static Vector3 DegreeToVector3(float degree)
    {
        return RadianToVector3(degree * Mathf.Deg2Rad);
    }

    void FadeObject(float value)
    {
        SenseWave.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, value);
    }
}
