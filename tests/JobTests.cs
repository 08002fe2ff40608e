/*
 * Plays the example's scenes frame by frame through Engine.Step and checks the objects, the
 * recorded GL lines and the console output that the game produces. Each test starts with Load,
 * which clears objects, routines and contacts but not Engine.frame, so timings are counted in
 * steps from the load. The engine is static, hence the assembly attribute that keeps tests from
 * running in parallel. Output swaps Console.Out so a test can count the "play" and "scene" lines
 * printed after that point.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// One test a job of the game, through the example's scenes, frame by frame.
public class JobTests
{
    static void Load(int scene)
    {
        Engine.scenes = Scenes.All;
        Engine.Load(scene);
    }

    static void Run(float seconds)
    {
        // Rounded as in Program's wait: Run(0.25f) is 15 steps.
        for (int i = (int)MathF.Round(seconds * 60); i > 0; i--)
        {
            Engine.Step();
        }
    }

    /// <summary>
    /// Gives null once Destroy has removed the object, which the later checks rely on.
    /// </summary>
    static GameObject Find(string name) => Engine.objects.Find(o => o.name == name);

    static T Get<T>(string name) => Find(name).GetComponent<T>();

    /// <summary>
    /// Counts Instantiate's copies of the wave; the prefab itself is named Wave and is not in
    /// objects.
    /// </summary>
    static int Waves() => Engine.objects.Count(o => o.name == "Wave(Clone)");

    /// <summary>
    /// Matches on x alone, with exact float equality.
    /// </summary>
    static bool WaveAt(Vector3 at) => Engine.objects.Any(o => o.name == "Wave(Clone)" && o.transform.position.x == at.x);

    static StringWriter Output()
    {
        var output = new StringWriter();
        Console.SetOut(output);
        return output;
    }

    static int Count(StringWriter output, string line) => output.ToString().Split('\n').Count(l => l == line);

    static (string, string) Buttons() => (Get<SpriteRenderer>("Start").sprite.name, Get<SpriteRenderer>("About").sprite.name);

    [Fact]
    public void MenuSelectionWrapsBothWays()
    {
        Load(0);
        Engine.Step("down");
        // From Start, down and s each move the selection one button on and up and w one back,
        // wrapping past either end.
        Assert.Equal(("Start", "About selected"), Buttons());
        Engine.Step("s");
        Assert.Equal(("Start selected", "About"), Buttons());
        Engine.Step("up");
        Assert.Equal(("Start", "About selected"), Buttons());
        Engine.Step("w");
        Assert.Equal(("Start selected", "About"), Buttons());
    }

    [Fact]
    public void SubmitOnAboutTogglesTheAboutImage()
    {
        Load(0);
        Engine.Step("down");
        Engine.Step("Submit");
        Assert.True(Find("About image").activeInHierarchy);
        Engine.Step("Submit");
        Assert.False(Find("About image").activeInHierarchy);
    }

    [Fact]
    public void SubmitOnStartPlaysTheSonarAndLoadsTheCaveAtTwoSeconds()
    {
        Load(0);
        Engine.Step("Submit");
        Assert.True(Get<AudioSource>("Sonar").isPlaying);
        Run(0.5f);
        Assert.Equal(500, Get<RectTransform>("Mask").sizeDelta.x, 2);
        // Keys are ignored while the game starts.
        Engine.Step("down");
        Engine.Step("Submit");
        // Down would have selected About, so the unchanged pair shows these keys had no effect.
        Assert.Equal((("Start selected", "About"), 1), (Buttons(), Waves()));
        Run(1.45f);
        // 120 steps, counting the Submit, leave the menu with the fade at 0.99; the 121st, two
        // seconds on, loads scene 1 at its end.
        Assert.Equal((0, 0.99f), (Engine.scene, MathF.Round(Get<Image>("Fade").color.a, 2)));
        Engine.Step();
        Assert.Equal(1, Engine.scene);
    }

    [Fact]
    public void SensingScalesTheRingsGrowsTheDistanceAndShowsTheTimeBar()
    {
        Load(1);
        Engine.Step("Vision");
        Run(0.25f);
        Assert.Equal(0.7f, Get<CanvasGroup>("Time canvas").alpha);
        Run(0.6f);
        // The distance is 3 t³: 1.84 reaches the points at 1.41, not the one at 2.
        Assert.Equal((true, false), (Get<Point>("Point 1").IsActive, Get<Point>("Point 3").IsActive));
        Run(0.4f);
        // By 76 steps in, the distance has reached its full 3 and point 3, at 2 from the player,
        // is active.
        Assert.Equal((3, true), (PlayerVisionV2.Instance.currentDistance, Get<Point>("Point 3").IsActive));
        Assert.Equal(new[] { 10f, 9.6f, 9.8f }, new[] { "Ring 1", "Ring 2", "Ring 3" }.Select(ring => Find(ring).transform.localScale.x));
        Assert.Equal(0, Get<SpriteRenderer>("Ring 1").color.a);
        // A second press shows the first ring again.
        Engine.Step("Vision");
        Run(0.5f);
        Assert.InRange(Get<SpriteRenderer>("Ring 1").color.a, 0.4f, 0.6f);
    }

    [Fact]
    public void AWaveTracesTheFloorItsRaysReach()
    {
        Load(1);
        // The wave is placed by hand at (3, -1.5), about 6.27 from the floor's centre, so the
        // floor's edge is some 1.27 away, inside the wave's MaxDistance of 2.
        var wave = UnityEngine.Object.Instantiate(Get<Rat>("Rat").OtherSense, new Vector3(3, -1.5f), Quaternion.identity);
        Engine.Step();
        Assert.InRange(wave.transform.localScale.x, 0.11f, 0.5f);
        Assert.InRange(wave.GetComponent<SpriteRenderer>().color.a, 0.5f, 0.69f);
        Run(0.5f);
        // Keeps lines starting right of x 1.5, clear of the scene's own objects, which stand at x
        // 1 or less.
        var lines = GL.lines.Where(l => l.start.x > 1.5f).ToList();
        Assert.NotEmpty(lines);
        Assert.All(lines, l => Assert.Equal(5, Vector3.Distance(l.end, new Vector3(0, -7)), 2));
        Assert.All(lines, l => Assert.InRange(Vector3.Distance(l.end, wave.transform.position), 0, 2));
        Run(0.5f);
        Assert.DoesNotContain(wave, Engine.objects);
    }

    [Fact]
    public void RayLinesFadeAndAreDroppedWhileOutlinesAreDrawnOnce()
    {
        Load(0);
        var drawer = Camera.main.GetComponent<LineDrawer>();
        drawer.RayLines.Add(new Line());
        drawer.Lines.Add(new Line());
        Engine.Step();
        Assert.Equal(new[] { 1f, 1f }, GL.lines.Select(l => l.color.a));
        Assert.All(GL.lines, l => Assert.Same(drawer.mat, l.material));
        // The outline list is emptied once drawn, leaving only the ray line on the next frame.
        Assert.Empty(drawer.Lines);
        Engine.Step();
        // Ray lines lose 0.02 a frame from the second drawn frame on, so the 51st frame reaches 0;
        // Run(1) goes well past it.
        Assert.Equal(0.98f, GL.lines.Single().color.a, 4);
        Run(1);
        Assert.Empty(drawer.RayLines);
        Assert.Empty(GL.lines);
    }

    [Fact]
    public void ASpikeHittingTheFloorSendsAWaveAndGoes()
    {
        Load(1);
        Run(0.9f);
        var spike = Find("Spike");
        Assert.True(spike.GetComponent<AudioSource>().isPlaying);
        Assert.True(WaveAt(spike.transform.position));
        Run(0.3f);
        Assert.DoesNotContain(spike, Engine.objects);
    }

    [Fact]
    public void AWaterDropHittingTheFloorSendsAWaveAndGoes()
    {
        Load(1);
        Run(0.75f);
        var drop = Find("Water drop");
        Assert.True(drop.GetComponent<AudioSource>().isPlaying);
        Assert.True(WaveAt(drop.transform.position));
        Run(0.5f);
        Assert.DoesNotContain(drop, Engine.objects);
    }

    [Fact]
    public void TouchesOfObjectsNotTaggedVisionAreIgnored()
    {
        Load(1);
        var output = Output();
        foreach (var target in new[] { Find("Spike"), Find("Water drop") })
        {
            // The nested initializer sets the position on the Transform that the constructor
            // created; the stones keep the Untagged tag.
            new GameObject("Stone") { transform = { position = target.transform.position } }.AddComponent<CircleCollider2D>();
        }
        Run(0.3f);
        Assert.NotNull(Find("Spike"));
        Assert.NotNull(Find("Water drop"));
        // An empty output means no sound played and no scene loaded during the 0.3 s.
        Assert.Equal((0, ""), (Waves(), output.ToString()));
    }

    [Fact]
    public void AnArmedSpikeNearThePlayerFallsAndItsBackgroundFades()
    {
        Load(1);
        Run(0.3f);
        Assert.InRange(Find("Spike").transform.position.y, 0, 0.9f);
        Assert.InRange(Get<SpriteRenderer>("Falling spike").color.a, 0.1f, 0.9f);
    }

    [Fact]
    public void ASpikeThatStartsActivatedNeverFalls()
    {
        Load(1);
        // Set before the first Step, and so before any Start runs.
        Get<FallingSpike>("Falling spike").PercentageToActivate = 0;
        Run(2);
        Assert.Equal(1, Find("Spike").transform.position.y);
    }

    [Fact]
    public void ARatNearThePlayerMovesAndSendsFiveWaves()
    {
        Load(1);
        var output = Output();
        var rat = Find("Rat");
        Run(1.02f);
        Assert.True(WaveAt(rat.transform.position));
        Engine.Step();
        Assert.Equal(0.98f, rat.GetComponent<SpriteRenderer>().color.a, 2);
        Run(19.1f);
        Assert.Equal(5, Count(output, "play Rat"));
        // The rat's start at x 0.3 plus MovePosition's 4 gives 4.3 after 1208 steps, about 20.1 s.
        Assert.Equal(4.3f, rat.transform.position.x, 4);
    }

    [Fact]
    public void TheTimerRunsDownAndThePlayerDiesOnce()
    {
        Load(1);
        var output = Output();
        var bar = Get<RectTransform>("Time bar");
        var fade = Get<Image>("Fade");
        Engine.Step();
        Assert.Equal(1, fade.color.a, 2);
        Run(0.9f);
        Assert.Equal((1, 1), (bar.anchorMax.x, bar.anchorMax.y));
        Run(15);
        Assert.Equal((0.5f, 0), (MathF.Round(bar.anchorMax.x, 2), fade.color.a));
        Run(13.35f);
        Assert.InRange(fade.color.a, 0.9f, 1);
        Run(0.2f);
        // Engine.Load prints "scene 2" on each load, so one such line proves the end scene loaded
        // once.
        Assert.Equal((2, 1), (Engine.scene, Count(output, "scene 2")));
    }

    [Fact]
    public void TheVisionObjectOutlinesItsActivePoints()
    {
        Load(1);
        var points = new[] { "Point 1", "Point 2", "Point 3" }.Select(p => Find(p).transform.position).ToList();
        Engine.Step("Vision");
        Run(0.85f);
        // Two outline lines between points after 52 steps, then six at full alpha by step 76,
        // matching three points each linked to two.
        Assert.Equal(2, GL.lines.Count(l => points.Contains(l.start) && points.Contains(l.end)));
        Run(0.4f);
        Assert.Equal(6, GL.lines.Count(l => points.Contains(l.start) && points.Contains(l.end) && l.color.a == 1));
    }

    [Fact]
    public void TheEndSceneSendsWavesFadesTheImageAndReturnsToTheMenu()
    {
        Load(2);
        var output = Output();
        var white = Get<Image>("White");
        Run(2.55f);
        // Trim leaves only "play Sonar", so nothing else was printed in the first 2.55 s.
        Assert.Equal(("play Sonar", 2, 0f), (output.ToString().Trim(), Waves(), white.color.a));
        Run(2.2f);
        Assert.Equal(1, white.color.a, 2);
        Run(3.3f);
        Assert.Equal((0, 0f), (Engine.scene, white.color.a));
    }
}
