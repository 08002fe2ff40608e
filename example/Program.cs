// The start: loads the menu and plays the frames from the lines typed on standard input.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// Two decimals with the invariant culture, so 0.5 prints as 0.50 whatever the machine's
    /// locale.
    /// </summary>
    static string F(float value) => value.ToString("0.00", CultureInfo.InvariantCulture);

    /// <summary>
    /// Only x and y are printed and z is dropped; a Vector2 such as sizeDelta converts implicitly.
    /// </summary>
    static string At(Vector3 v) => $"({F(v.x)}, {F(v.y)})";

    public static void Main()
    {
        Engine.scenes = Scenes.All;
        Engine.Load(0);
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
            {
                continue;
            }
            if (words[0] == "wait")
            {
                // Seconds become rounded frames at 60 a second: "wait 0.5" runs 30 steps, and
                // "wait 0.001" rounds 0.06 down to none.
                for (int i = (int)MathF.Round(float.Parse(words[1], CultureInfo.InvariantCulture) * 60); i > 0; i--)
                {
                    Engine.Step();
                }
            }
            else if (words[0] == "show")
            {
                Show();
            }
            else if (words[0] == "lines")
            {
                // Step clears GL.lines before the cameras render, so only the latest frame's
                // segments are listed.
                GL.lines.ForEach(l => Console.WriteLine($"line {At(l.start)}-{At(l.end)} alpha {F(l.color.a)}"));
            }
            else
            {
                // Each word is passed as a key or button name pressed for this single frame, such
                // as "down" or "Submit".
                Engine.Step(words);
            }
        }
    }

    static void Show()
    {
        Console.WriteLine($"scene {Engine.scene} at {F(Time.time)} s");
        foreach (var o in Engine.objects)
        {
            var text = $"{o.name} at {At(o.transform.position)} scale {At(o.transform.localScale)}";
            if (o.GetComponent<SpriteRenderer>() is SpriteRenderer sprite)
            {
                text += $" sprite {sprite.sprite?.name} alpha {F(sprite.color.a)}";
            }
            if (o.GetComponent<Image>() is Image image)
            {
                text += $" alpha {F(image.color.a)}";
            }
            if (o.GetComponent<CanvasGroup>() is CanvasGroup group)
            {
                text += $" alpha {F(group.alpha)}";
            }
            if (o.GetComponent<RectTransform>() is RectTransform rect)
            {
                text += $" size {At(rect.sizeDelta)} anchorMax {At(rect.anchorMax)}";
            }
            if (!o.activeInHierarchy)
            {
                text += " inactive";
            }
            Console.WriteLine(text);
        }
        Console.WriteLine($"lines {GL.lines.Count}");
    }
}
