/*
 * Counts down a time limit, shrinks a progress bar to match, and tells PlayerVisionV2 the player
 * died once five seconds remain. It also runs the screen fades: black fade-in at start, black
 * fade-out on death, and a brief show-then-fade of its canvas group each time the sense is used.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TimerCanvas : MonoBehaviour
{
    public static TimerCanvas Instance;

    public RectTransform ProgressBar;
    public float TimeLimit = 30.0f;
    private float currentTime = 30.0f;
    public CanvasGroup canvasGroup;
    public Image FadeImage;
    private Coroutine fadeOutRoutine;

    void Awake()
    {
        Instance = this;
    }

    // Start is called before the first frame update
    void Start()
    {
        // One extra second keeps the bar full at first: with TimeLimit 30 the count starts at 31
        // and InverseLerp clamps to 1.
        currentTime = TimeLimit + 1.0f;
        canvasGroup.alpha = 0;
        FadeInImage();
    }

    // Update is called once per frame
    void Update()
    {
        currentTime -= Time.deltaTime;

        ProgressBar.anchorMax = new Vector2(Mathf.InverseLerp(0, TimeLimit, currentTime), ProgressBar.anchorMax.y);

        // True every frame past the threshold, so Died must ignore repeat calls.
        if (currentTime <= 5.0f)
        {
            PlayerVisionV2.Instance.Died();
        }
    }

    public void FadeOutAnimation()
    {
        // Restarts the fade instead of stacking, so quick repeat presses leave one coroutine
        // writing alpha.
        if (fadeOutRoutine != null)
        {
            StopCoroutine(fadeOutRoutine);
        }
        fadeOutRoutine = StartCoroutine(FadeOutCoroutine());
    }

    IEnumerator FadeOutCoroutine()
    {
        float alpha = 0.7f;
        yield return new WaitForSeconds(0.2f);
        canvasGroup.alpha = alpha;
        yield return new WaitForSeconds(1.0f);
        // Drops 0.1 per frame, clearing from 0.7 in about eight frames; the loop stops just below
        // zero, so alpha is then set to exactly 0.
        while (alpha >= 0)
        {
            canvasGroup.alpha = alpha;
            alpha -= 0.1f;
            yield return null;
        }

        canvasGroup.alpha = 0;
    }

    public void FadeInImage()
    {
        StartCoroutine(FadeInGame());
    }

    IEnumerator FadeInGame()
    {
        float alpha = 1;
        while (alpha >= 0)
        {
            FadeImage.color = new Color(0,0,0,alpha);
            // 0.01 per frame, about 100 frames to clear.
            alpha -= 0.01f;
            yield return null;
        }

        FadeImage.color = new Color(0, 0, 0, 0);
    }

    public void FadeOutImage()
    {
        StartCoroutine(FadeOutGame());
    }

    IEnumerator FadeOutGame()
    {
        float alpha = 0;
        while (alpha <= 1)
        {
            FadeImage.color = new Color(0,0,0, alpha);
            // 0.005 per frame, about 200 frames to full black; counted in frames, so its length
            // depends on frame rate.
            alpha += 0.005f;
            yield return null;
        }

        FadeImage.color = new Color(0, 0, 0, 1);
    }
}
