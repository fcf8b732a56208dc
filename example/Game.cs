/*
 * Builds by hand the scene the game's scripts expect and runs it on the engine stub. It resets
 * engine and script statics, creates each object with its components and links their fields. It
 * then fills still-null GUIStyle, Texture and AudioClip fields with empty placeholders and runs
 * one frame, so Start has run before any input. Commands then act in fixed 0.02 s frames: a tap or
 * key is queued in Input for the next frame, and show prints the last repaint's GUI and every
 * object's state. The order matters, since objects join the engine's list when made and
 * placeholders must be in place before Start.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Does the engine's part for the game's scripts: builds the objects a scene would hold, gives them
/// their inspector values with blank placeholders for art, runs frames and takes typed commands.
/// </summary>
public class Game
{
    /// <summary>
    /// Length of every frame in seconds; Wait turns seconds into a count of these, so waiting 1 s
    /// runs 50 frames.
    /// </summary>
    public const float FrameTime = 0.02f;
    public static readonly PromoServer promo = new PromoServer(Path.Combine(AppContext.BaseDirectory, "promo", "record.txt"), Path.Combine(AppContext.BaseDirectory, "promo", "banner.png"));
    public readonly GameObject car;
    public readonly Planex planex;
    readonly TextWriter output;

    public Game(TextWriter output)
    {
        this.output = output;
        // Must come before any Make: each new GameObject adds itself to the engine's list, so
        // without the reset a second Game would run on top of the first one's objects.
        Engine.Reset();
        Engine.Report = output.WriteLine;
        // These are statics on Steuerung and outlive a Game, so they are set again before the
        // first frame runs the scripts' Start.
        Steuerung.mainmenu = 1;
        Steuerung.extramodus = 0;
        Steuerung.coinrandom = 3;
        Steuerung.coins = 0;
        Steuerung.springsperre = 0;
        Steuerung.pausebutton = 0;

        car = Make("car", null, 0, 1, 78, typeof(Steuerung), typeof(Demo), typeof(Rigidbody), typeof(Collider), typeof(AudioSource), typeof(Renderer), typeof(crosspromotion));
        car.GetComponent<crosspromotion>().url = promo.url + "getdata/android";
        var steuerung = car.GetComponent<Steuerung>();
        // As children, the flares' position is the car's plus this offset, so they sit 0.5 either
        // side of it and follow it.
        steuerung.flare = Make("flare", car, -0.5f, 1, 0, typeof(LensFlare)).GetComponent<LensFlare>();
        steuerung.flare2 = Make("flare2", car, 0.5f, 1, 0, typeof(LensFlare)).GetComponent<LensFlare>();
        steuerung.autoflugl = Make("wings", car, 0, 0.5f, 0, typeof(Renderer));
        steuerung.autoschatten = Make("shadow", null, 0, 0.05f, 78, typeof(Renderer)).transform;
        steuerung.camerapointer = Make("camerapointer", null, 0, 1, 78).transform;
        steuerung.cam1play = Make("playcamera", null, 0, 4, 70, typeof(Camera), typeof(cammove)).GetComponent<Camera>();
        steuerung.cam2menu = Make("menucamera", null, 0, 6, 60, typeof(Camera)).GetComponent<Camera>();
        steuerung.sirene = Make("siren", car, 0, 0, 0, typeof(AudioSource));
        steuerung.bgsound = Make("music", null, 0, 0, 0, typeof(AudioSource));
        steuerung.star = Make("star", car, 0, 2, 0, typeof(Renderer));
        steuerung.star.renderer.enabled = false;

        steuerung.planex = Make("planex", null, 0, 0, 0, typeof(Planex));
        planex = steuerung.planex.GetComponent<Planex>();
        planex.model3d_strasse = Make("road", null, 0, 0, 0, typeof(Renderer)).transform;
        // The placeholder renderers have no mesh, so bounds sizes are set by hand and would
        // otherwise stay zero; this works because renderer is a class and bounds a field.
        planex.model3d_strasse.renderer.bounds.size = new Vector3(10, 0, 10);
        planex.model3d_landschaft = Make("landscape", null, 0, 0, 0, typeof(Renderer)).transform;
        planex.model3d_landschaft.renderer.bounds.size = new Vector3(200, 0, 60);
        GameObject traffic = Make("traffic", null, 0, 0, 0, typeof(Renderer), typeof(mischen), typeof(coinmischen));
        traffic.renderer.bounds.size = new Vector3(10, 0, 60);
        planex.model3d_gegenverkehr = traffic.transform;

        // Four rows of obstacles: one, a pair of which one shows, and one more.
        var shuffle = traffic.GetComponent<mischen>();
        // Names of public fields on mischen, set by reflection; a name mischen lacks makes
        // GetField return null and SetValue throw. Obstacle i, named tot, is placed at z = 4 + i *
        // 3.5, so from 4 for a1 to 56.5 for d3.
        string[] obstacles = { "a1", "a2", "a2x", "a3", "b1", "b2", "b2x", "b3", "c1", "c2", "c2x", "c3", "d1", "d2", "d2x", "d3" };
        for (int i = 0; i < obstacles.Length; i++)
        {
            typeof(mischen).GetField(obstacles[i]).SetValue(shuffle, Make("tot", traffic, -0.28f, 0.5f, 4 + i * 3.5f, typeof(Renderer), typeof(Collider)));
        }
        var coins = traffic.GetComponent<coinmischen>();
        coins.steuerung = car;
        // Coins stand in lanes x -3.15, -0.28 and 2.79, and the next three objects share those
        // lanes at other depths; as the coins share one name, touch coincoin reaches the first
        // shown one.
        coins.car = Make("coincoin", traffic, -3.15f, 0.64f, 10, typeof(Renderer), typeof(Collider), typeof(coin));
        coins.car2 = Make("coincoin", traffic, -0.28f, 0.64f, 30, typeof(Renderer), typeof(Collider), typeof(coin));
        coins.car3 = Make("coincoin", traffic, 2.79f, 0.64f, 50, typeof(Renderer), typeof(Collider), typeof(coin));
        coins.xcar = Make("feder", traffic, -3.15f, 0.64f, 20, typeof(Renderer), typeof(Collider), typeof(coin));
        coins.xcar2 = Make("flugel", traffic, -0.28f, 0.64f, 40, typeof(Renderer), typeof(Collider), typeof(coin));
        coins.xcar3 = Make("pfeil", traffic, 2.79f, 0.64f, 56, typeof(Renderer), typeof(Collider), typeof(coin));

        GameObject light = Make("bluelight", null, 3, 3, 90, typeof(LensFlare), typeof(blaulicht));
        light.GetComponent<blaulicht>().flare = light.GetComponent<LensFlare>();
        Make("world", null, 0, 0, 0, typeof(rollingworld)).GetComponent<rollingworld>().Mats = new[] { new Material { name = "road" }, new Material { name = "landscape" } };

        // Runs once every object exists and before the first frame, so placeholders are set before
        // any Start reads them.
        foreach (GameObject go in Engine.Objects) foreach (Component c in go.GetComponents()) Serialize(c);
        Frame();
    }

    static GameObject Make(string name, GameObject parent, float x, float y, float z, params Type[] components)
    {
        var go = new GameObject(name);
        go.transform.parent = parent == null ? null : parent.transform;
        go.transform.localPosition = new Vector3(x, y, z);
        foreach (Type type in components) go.AddComponent(type);
        return go;
    }

    // The inspector hands every serialized style, texture and sound a value: here blank placeholders.
    static void Serialize(Component c)
    {
        // GetFields() with no flags gives public instance and static fields. A field already set
        // by an initializer or the wiring above is kept; only a declared type of exactly GUIStyle,
        // Texture, Texture2D or AudioClip is filled, and a Texture field gets a Texture2D.
        foreach (FieldInfo f in c.GetType().GetFields())
        {
            if (f.GetValue(c) != null) continue;
            if (f.FieldType == typeof(GUIStyle)) f.SetValue(c, new GUIStyle());
            else if (f.FieldType == typeof(Texture) || f.FieldType == typeof(Texture2D)) f.SetValue(c, new Texture2D());
            else if (f.FieldType == typeof(AudioClip)) f.SetValue(c, new AudioClip());
        }
    }

    void Frame() { Engine.Frame(FrameTime); }

    public void Wait(float seconds)
    {
        // The bound is rounded to whole frames, so 1 s gives 50 frames and a wait under half a
        // frame may give none; the loop ends early once a script calls Application.Quit.
        for (int i = 0; i < Math.Round(seconds / FrameTime) && !Engine.quitRequested; i++) Frame();
    }

    public void Command(string line)
    {
        string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return;
        // Parses word i with the invariant culture, so decimals use a point; a missing word or bad
        // number throws, uncaught by Command.
        Func<int, float> number = i => float.Parse(words[i], CultureInfo.InvariantCulture);
        switch (words[0])
        {
            // Tap only queues the input; the frame that follows hands it to Update and OnGUI and
            // then clears it.
            case "tap": Engine.Tap(number(1), number(2)); Frame(); break;
            case "tilt": Input.acceleration = new Vector3(number(1), 0, 0); break;
            case "back": Engine.Key(KeyCode.Escape); Frame(); break;
            case "wait": Wait(number(1)); break;
            case "show": Show(); break;
            case "touch":
                // Only an active object with an enabled renderer can be touched; among objects
                // sharing the name, the first made wins.
                GameObject target = Engine.Objects.FirstOrDefault(o => o.name == words[1] && o.activeInHierarchy && o.renderer != null && o.renderer.enabled);
                if (target == null) output.WriteLine("no " + words[1] + " shown to touch");
                else
                {
                    output.WriteLine(Engine.Touch(car, target) ? "touched " + words[1] : "no trigger: a collider is off");
                    Frame();
                }
                break;
            default: output.WriteLine("commands: tap X Y, tilt X, back, touch NAME, wait S, show"); break;
        }
    }

    void Show()
    {
        output.WriteLine("screen:");
        foreach (GUI.Drawn d in Engine.drawn) output.WriteLine("  " + d);
        output.WriteLine("scene:");
        foreach (GameObject go in Engine.Objects)
        {
            string line = "  " + go.name + " " + go.transform.position + " rot " + go.transform.eulerAngles;
            line += go.activeInHierarchy && (go.renderer == null || go.renderer.enabled) ? " shown" : " hidden";
            var flare = go.GetComponent<LensFlare>();
            if (flare != null) line += string.Format(CultureInfo.InvariantCulture, " brightness {0:0.##}", flare.brightness);
            var cam = go.GetComponent<Camera>();
            if (cam != null) line += cam.enabled ? " camera on" : " camera off";
            if (go.audio != null) line += string.Format(CultureInfo.InvariantCulture, " volume {0} pitch {1} played {2}", go.audio.volume, go.audio.pitch, go.audio.oneShots);
            var world = go.GetComponent<rollingworld>();
            // Reading _QOffset throws KeyNotFoundException unless rollingworld has set it on both
            // materials.
            if (world != null) foreach (Material m in world.Mats) line += " " + m.name + " offset (" + m.vectors["_QOffset"].x.ToString("0.##", CultureInfo.InvariantCulture) + ", " + m.vectors["_QOffset"].y + ")";
            output.WriteLine(line);
        }
        output.WriteLine(string.Format(CultureInfo.InvariantCulture, "fog {0}, ads {1}", RenderSettings.fogDensity, car.GetComponent<Demo>().adsShown ? "shown" : "hidden"));
    }
}
