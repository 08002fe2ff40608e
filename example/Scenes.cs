// The host's part: builds in code the objects that each scene holds, as the engine's scene
// loader would, with blank placeholder sprites.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds each scene's objects in code for Engine.Load, which runs the builder at the chosen index
/// after clearing the old scene. Constructing a GameObject registers it in Engine.objects, so every
/// helper call adds a live object, and AddComponent runs Awake before the builder sets any fields;
/// private serialized fields go through Set.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// The positions are the build indices passed to Engine.Load and SceneManager.LoadScene: menu
    /// 0, cave 1, end 2.
    /// </summary>
    public static readonly Action[] All = { Menu, Cave, End };

    static T Add<T>(string name, float x = 0, float y = 0) where T : Component, new()
    {
        var gameObject = new GameObject(name);
        gameObject.transform.position = new Vector3(x, y);
        return gameObject.AddComponent<T>();
    }

    // Sets a [SerializeField] private field.
    static void Set(object target, string field, object value)
    {
        // Only non-public instance fields are searched; a name with no match gives a null
        // FieldInfo, and SetValue on it then throws a NullReferenceException.
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
    }

    static Sprite[] Sprites(params string[] names) => names.Select(name => new Sprite { name = name }).ToArray();

    static SpriteRenderer Sprite(string name, float x = 0, float y = 0, float alpha = 1)
    {
        var renderer = Add<SpriteRenderer>(name, x, y);
        renderer.sprite = Sprites(name)[0];
        renderer.color = new Color(1, 1, 1, alpha);
        return renderer;
    }

    static void Camera()
    {
        var camera = Add<Camera>("Camera");
        // The MainCamera tag lets Camera.main find this camera, and Engine.Step sends OnPostRender
        // to its object each frame, reaching the LineDrawer added beside it.
        camera.gameObject.tag = "MainCamera";
        camera.gameObject.AddComponent<LineDrawer>().mat = new Material();
    }

    // The sound wave prefab: the engine does not run it until it is instantiated.
    static GameObject Wave()
    {
        var wave = Sprite("Wave").gameObject;
        Engine.objects.Remove(wave);
        var sense = wave.AddComponent<OtherSenseWave>();
        // The field points at the prefab itself; Instantiate remaps references to the original
        // onto the clone, so each clone's SenseWave is that clone.
        sense.SenseWave = wave;
        sense.MaxDistance = 2;
        // Bit 8 is layer 8, and in the cave the floor is the only circle on it, so a wave's
        // Physics2D.Raycast can only hit the floor.
        sense.layers = 1 << 8;
        return wave;
    }

    static void Menu()
    {
        Camera();
        var menu = Add<MenuController>("Menu");
        Set(menu, "m_Buttons", new[] { Sprite("Start", 0, 1), Sprite("About", 0, -1) });
        Set(menu, "m_Selected", Sprites("Start selected", "About selected"));
        Set(menu, "m_Deselected", Sprites("Start", "About"));
        Set(menu, "m_Masking", Add<RectTransform>("Mask"));
        var fade = Add<Image>("Fade");
        fade.color = new Color(0, 0, 0, 0);
        Set(menu, "FadeImage", fade);
        Set(menu, "Sonar", Add<AudioSource>("Sonar"));
        menu.AboutImage = Sprite("About image").gameObject;
        menu.AboutImage.SetActive(false);
        menu.OtherSenseWave = Wave();
    }

    static void Cave()
    {
        Camera();
        var wave = Wave();
        var player = Add<PlayerVisionV2>("Player");
        player.SenseWave = Sprite("Ring 1").gameObject;
        player.SecondWave = Sprite("Ring 2").gameObject;
        player.ThirdWave = Sprite("Ring 3").gameObject;
        var timer = Add<TimerCanvas>("Timer");
        timer.ProgressBar = Add<RectTransform>("Time bar");
        timer.ProgressBar.anchorMax = new Vector2(1, 1);
        timer.canvasGroup = Add<CanvasGroup>("Time canvas");
        timer.FadeImage = Add<Image>("Fade");
        // Radius 5 at (0, -7) puts the floor's top at y -2; its Vision tag and layer 8 mark it for
        // touches and for the rays.
        var floor = Add<CircleCollider2D>("Floor", 0, -7);
        floor.radius = 5;
        floor.gameObject.tag = "Vision";
        floor.gameObject.layer = 8;
        var drop = Add<WaterDrop>("Water drop", -1.5f, 0);
        drop.OtherSenseWave = wave;
        drop.gameObject.AddComponent<CircleCollider2D>().radius = 0.1f;
        // The drop falls under the stub's gravity from (-1.5, 0); its 0.1 radius plus the floor's
        // 5 meet once it is within 5.1 of (0, -7), at about y -2.13, some two thirds of a second
        // in.
        drop.gameObject.AddComponent<Rigidbody2D>();
        drop.gameObject.AddComponent<AudioSource>();
        var fallingSpike = Sprite("Falling spike", 0.5f, 1, 0).gameObject.AddComponent<FallingSpike>();
        fallingSpike.gameObject.AddComponent<BackgroundObject>();
        fallingSpike.PercentageToActivate = 1;
        fallingSpike.OtherSenseWave = wave;
        var spike = Add<Spike>("Spike", 0.5f, 1);
        spike.OtherSenseWave = wave;
        var spikeCollider = spike.gameObject.AddComponent<CircleCollider2D>();
        spikeCollider.radius = 0.1f;
        spikeCollider.isTrigger = true;
        spike.gameObject.AddComponent<AudioSource>();
        fallingSpike.spike = spike.gameObject;
        var rat = Sprite("Rat", 0.3f, -1.5f, 0).gameObject.AddComponent<Rat>();
        rat.gameObject.AddComponent<BackgroundObject>();
        rat.gameObject.AddComponent<AudioSource>();
        rat.OtherSense = wave;
        rat.MovePosition = new Vector3(4, 0);
        var points = new[] { Add<Point>("Point 1", -1, 1), Add<Point>("Point 2", 1, 1), Add<Point>("Point 3", 0, 2) };
        foreach (var point in points)
        {
            // Each point is linked to the other two; points 1 and 2 lie about 1.41 from the player
            // at the origin, and point 3 lies 2 away.
            point.Connected = points.Where(other => other != point).ToArray();
        }
        Set(Add<VisionObject>("Rock"), "Points", points);
    }

    static void End()
    {
        Camera();
        var director = Add<EndSceneDirector>("Director");
        director.OtherSenseWave = Wave();
        director.SonarAudio = Add<AudioSource>("Sonar");
        director.FadeImage = Add<Image>("White");
        director.FadeImage.color = new Color(1, 1, 1, 0);
    }
}
