using UnityEngine;

public class BackgroundObject : MonoBehaviour
{
    // Shows the sprite, then fades it out over 1 s.
    public void FadeOut()
    {
        iTween.ValueTo(gameObject, iTween.Hash("from", 1f, "to", 0f, "time", 1f, "onupdate", "FadeObject"));
    }

    void FadeObject(float value)
    {
        GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, value);
    }
}
