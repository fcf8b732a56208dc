/*
 * Drives a runner car. It reads device tilt to steer and taps to jump, keeps the car inside fixed
 * bounds, and hands a speed derived from elapsed play time to the Planex component. The static
 * mainmenu value switches between play (0), home menu (1) and game over (2). Update reads it for
 * speed and ads, while OnGUI draws that screen and moves between states through its buttons.
 * Trigger contacts collect coins, end the run or start a timed power-up whose kind is held in the
 * static extramodus. High score, coins and the running level total persist in PlayerPrefs and are
 * loaded in Start.
 */
using UnityEngine;
using System.Collections;
using System;

[Serializable]
public class Steuerung : MonoBehaviour
{
    public LensFlare flare;
    public LensFlare flare2;
    /// <summary>
    /// Parameters of the flare flashing in Update: rotSpeed multiplies Time.time inside the sine,
    /// rotOffset is in degrees.
    /// </summary>
    private float rotSpeed;
    private float rotOffset;
    private float maxIntensity;
    public string twitterurl;
    public string facebookurl;
    /// <summary>
    /// Loaded from the PlayerPrefs keys of the same names in Start.
    /// </summary>
    public int gamehighscore;
    public int gamecoins;
    public int lastscore;
    public int scoresumme_level;
    public int gamesplayed;
    public AudioClip coinSound;
    private float normalizedSpeed;
    private Vector3 euler;
    public float turnSpeed;
    public float maxTurnLean;
    public float maxTilt;
    public float sensitivity;
    public int speed_camera;
    /// <summary>
    /// 1 during the three-second grace period run by gradstart; while set, the "tot" trigger does
    /// not end the run.
    /// </summary>
    public int geradegestarten;
    public GameObject autoflugl;
    public Transform autoschatten;
    public Transform camerapointer;
    /// <summary>
    /// Jump lock: 0 allows a jump, every tap sets it to 1, and it is cleared at ground level or by
    /// any trigger other than a coin.
    /// </summary>
    public static int springsperre;
    /// <summary>
    /// 0 while running and 5 while paused. It counts down from 4 to 0 during PauseWaitResume, and
    /// the pause button shows that number.
    /// </summary>
    public static int pausebutton;
    private int maxspeed;
    /// <summary>
    /// Seconds of play, added on repaint passes. It is the score, and divided by 20 into punktex it
    /// sets the speed.
    /// </summary>
    public float punkte;
    public float punktex;
    public GameObject planex;
    public Camera cam1play;
    public Camera cam2menu;
    /// <summary>
    /// Active power-up: 0 none, 1 from "feder" (higher jump), 2 from "pfeil" (speed 45, no death),
    /// 3 from "flugel" (flying, no death).
    /// </summary>
    public static int extramodus;
    public int extramodusdauer1;
    public GameObject sirene;
    public GameObject bgsound;
    public int zeigerating;
    public string cointext;
    /// <summary>
    /// 1 after HideAds was sent, 0 after ShowAds, so each call goes out once per change of
    /// mainmenu.
    /// </summary>
    public int adscounter;
    public DateTime epochStart;
    public double timestamp;
    public int lastpos;
    /// <summary>
    /// Time.time of the next coinrandom reroll; nextwarte holds the random 2–4 s gap to the one
    /// after.
    /// </summary>
    public float nextActionTime;
    public float nextActionTime2;
    public float nextwarte;
    public float nextwarte2;
    public float xmouseposDOWN1;
    public float ymouseposDOWN1;
    public float xmouseposDIFF1;
    public float ymouseposDIFF1;
    public int druckgenauigkeit;
    /// <summary>
    /// Rerolled on a random timer in Update: 0 to 4 normally, 0 to 2 while extramodus is 3.
    /// </summary>
    public static int coinrandom = 3;
    public static float fps;
    public static int mainmenu = 1;
    /// <summary>
    /// Coins picked up in the current run. They are added to the stored gamecoins when the run is
    /// left through the pause menu or the game-over screen.
    /// </summary>
    public static int coins;
    public GameObject star;
    public int extratime;
    public Texture2D icon;
    public GUIStyle customGuiStyle;
    public GUIStyle customGuiStyle2;
    public GUIStyle labelStyle;
    public GUIStyle highscoreStyle;
    public GUIStyle realhighscoreStyle;
    public Texture2D logo;
    public Texture2D twitter;
    public Texture2D fb;
    public Texture2D rategame;
    public Texture progressBackground;
    public Texture progressForground;
    public Texture progressBackgroundH;
    public Texture progressForgroundH;
    /// <summary>
    /// Divisor for the level display. OnGUI sets it to 10000 on every menu pass.
    /// </summary>
    public float level;
    /// <summary>
    /// Bumped on every menu pass; extramod compares it with its own copy to end a power-up timer
    /// left from an earlier run.
    /// </summary>
    private int extrarun;

    public Steuerung()
    {
        this.rotSpeed = 13f;
        this.rotOffset = 30f;
        this.maxIntensity = 7.5f;
        this.twitterurl = string.Empty;
        this.facebookurl = string.Empty;
        this.normalizedSpeed = 0.2f;
        this.euler = Vector3.zero;
        this.turnSpeed = 10f;
        this.maxTurnLean = 50f;
        this.maxTilt = 50f;
        this.sensitivity = 10f;
        this.speed_camera = 95;
        this.maxspeed = 28;
        this.extramodusdauer1 = 20;
        this.cointext = string.Empty;
        this.epochStart = new DateTime(1970, 1, 1, 8, 0, 0, DateTimeKind.Utc);
        // Seconds from epochStart to construction; it is only logged in Start.
        this.timestamp = (DateTime.UtcNow - epochStart).TotalSeconds;
        this.nextwarte = 5f;
        this.nextwarte2 = 5f;
        this.druckgenauigkeit = 5;
        this.level = 0.01f;
    }

    public void Start()
    {
        cam2menu.enabled = true;
        cam1play.enabled = false;
        Debug.Log(timestamp);
        gamehighscore = PlayerPrefs.GetInt("gamehighscore");
        gamecoins = PlayerPrefs.GetInt("gamecoins");
        lastscore = PlayerPrefs.GetInt("lastscore");
        scoresumme_level = PlayerPrefs.GetInt("scoresumme_level");
        gamesplayed = PlayerPrefs.GetInt("gamesplayed");
        zeigerating = PlayerPrefs.GetInt("zeigerating");
        // The field was read before this increment, so gamesplayed holds the count without the
        // current launch.
        PlayerPrefs.SetInt("gamesplayed", PlayerPrefs.GetInt("gamesplayed") + 1);
    }

    public void Update()
    {
        // Rebuilt every frame, so the share texts always carry the current highscore.
        twitterurl = "https://twitter.com/intent/tweet?status=I got " + gamehighscore + " points in Freaky Police. Beat that! https://freakypolice.example/";
        facebookurl = "http://www.facebook.com/sharer.php?m2w&s=100&p[title]=I got " + gamehighscore + " points in Freaky Police. Beat that! &p[url]=https://freakypolice.example/&p[images][0]=https://freakypolice.example/icon.png&p[summary]=Download Freaky Police for Android in Google Play";
        // Ads are hidden once on entering play and shown once on leaving it; adscounter stops the
        // calls from repeating every frame.
        Demo ads = (Demo)GetComponent(typeof(Demo));
        if (mainmenu == 0)
        {
            if (ads != null && adscounter == 0)
            {
                ads.HideAds();
                adscounter = 1;
            }
        }
        else if (ads != null && adscounter == 1)
        {
            ads.ShowAds();
            adscounter = 0;
        }
        // Escape, which Unity also reports for the Android back button, quits.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Application.Quit();
        }
        // This reroll pauses during flying, which uses its own timer further down.
        if (Time.time > nextActionTime && extramodus != 3)
        {
            nextActionTime = Time.time + nextwarte;
            coinrandom = UnityEngine.Random.Range(0, 5);
            nextwarte = UnityEngine.Random.Range(2f, 4f);
        }
        // Speed basis: after 240 s of play punktex is 12.
        punktex = punkte / 20;
        // Power-ups 2 and 3 pass a fixed 45 during play.
        if ((extramodus == 2 || extramodus == 3) && mainmenu == 0)
        {
            ((Planex)planex.GetComponent(typeof(Planex))).Tempo(45f);
        }
        else
        {
            // Several checks below can pass in one frame, and each calls Tempo in this order. For
            // punktex 12 in play, Tempo gets 12 and then 15. On the menu with no score it gets 2,
            // and on the game-over screen the last value is 0.
            if (pausebutton == 0 && punktex > maxspeed)
            {
                ((Planex)planex.GetComponent(typeof(Planex))).Tempo(maxspeed);
            }
            if (punktex < maxspeed + 1 && punktex > 9)
            {
                ((Planex)planex.GetComponent(typeof(Planex))).Tempo(punktex);
            }
            if (punktex == 0)
            {
                ((Planex)planex.GetComponent(typeof(Planex))).Tempo(2f);
            }
            if (punktex < 15 && mainmenu == 0)
            {
                ((Planex)planex.GetComponent(typeof(Planex))).Tempo(15f);
            }
            if (mainmenu == 2)
            {
                ((Planex)planex.GetComponent(typeof(Planex))).Tempo(0f);
            }
        }
        // The siren sound and flare flashing run for every power-up, not only flying.
        if (extramodus != 0)
        {
            sirene.audio.volume = 1f;
            // The two flares are 120° apart, and the clamp keeps only the positive half of each wave,
            // so they flash in turn up to 3.75.
            float brightness = Mathf.Sin(Time.time * rotSpeed + rotOffset * Mathf.Deg2Rad) * maxIntensity;
            flare.brightness = Mathf.Clamp(brightness * 0.5f, 0f, maxIntensity);
            float brightness2 = Mathf.Sin(Time.time * rotSpeed + (rotOffset + 120) * Mathf.Deg2Rad) * maxIntensity;
            flare2.brightness = Mathf.Clamp(brightness2 * 0.5f, 0f, maxIntensity);
        }
        else
        {
            sirene.audio.volume = 0f;
            flare2.brightness = 0f;
            flare.brightness = 0f;
        }
        if (extramodus == 3)
        {
            autoflugl.renderer.enabled = true;
            if (Time.time > nextActionTime2)
            {
                nextActionTime2 = Time.time + nextwarte2;
                coinrandom = UnityEngine.Random.Range(0, 3);
                nextwarte2 = UnityEngine.Random.Range(2f, 4f);
            }
        }
        else
        {
            autoflugl.renderer.enabled = false;
        }
        if (Input.GetMouseButtonDown(0))
        {
            jump();
        }
        // euler.z moves 80% of the way to the target each frame; a sideways tilt of 0.5 targets
        // -25.
        Vector3 acceleration = Input.acceleration;
        euler.z = Mathf.Lerp(euler.z, -acceleration.x * maxTurnLean, 0.8f);
        // Steering is punktex/10, but 1 below 10 and 4 above 28. At punktex 20 it is 2, so a lean
        // of -25 moves the car 30.5 units per second to the left.
        float steering = punktex / 10;
        if (punktex > maxspeed)
        {
            steering = 4;
        }
        if (punktex < 10)
        {
            steering = 1;
        }
        transform.Translate(euler.z * 0.61f * Time.deltaTime * steering, 0f, 0f);
        // Sideways movement is held between -3 and 3.
        if (transform.localPosition.x > 3)
        {
            Vector3 pos = transform.localPosition;
            pos.x = 3;
            transform.localPosition = pos;
        }
        if (transform.localPosition.x < -3)
        {
            Vector3 pos = transform.localPosition;
            pos.x = -3;
            transform.localPosition = pos;
        }
        // Ground level is local y 1: landing pins the car there, stops the fall and unlocks
        // jumping.
        if (transform.localPosition.y < 1)
        {
            Vector3 pos = transform.localPosition;
            pos.y = 1;
            transform.localPosition = pos;
            springsperre = 0;
            Vector3 vel = transform.rigidbody.velocity;
            vel.y = 0;
            transform.rigidbody.velocity = vel;
        }
        // Flying climbs at 7.5 until world y 3.5 and then holds that height; jump adds no velocity
        // in this mode.
        if (extramodus == 3)
        {
            if (transform.localPosition.y < 3.5f)
            {
                Vector3 vel = transform.rigidbody.velocity;
                vel.y = 7.5f;
                transform.rigidbody.velocity = vel;
            }
            else
            {
                Vector3 vel = transform.rigidbody.velocity;
                vel.y = 0;
                transform.rigidbody.velocity = vel;
                Vector3 worldPos = transform.position;
                worldPos.y = 3.5f;
                transform.position = worldPos;
            }
        }
        // Depth is fixed at 78 and sideways velocity zeroed, so sideways motion comes only from
        // the Translate above.
        Vector3 localPos = transform.localPosition;
        localPos.z = 78;
        transform.localPosition = localPos;
        Vector3 velocity = transform.rigidbody.velocity;
        velocity.x = 0;
        transform.rigidbody.velocity = velocity;
        // The shadow follows the car's x. The camera pointer follows at x/1.2, so a car at 3 puts
        // it at 2.5.
        Vector3 shadowPos = autoschatten.localPosition;
        shadowPos.x = transform.localPosition.x;
        autoschatten.localPosition = shadowPos;
        Vector3 pointerPos = camerapointer.position;
        pointerPos.x = transform.position.x / 1.2f;
        camerapointer.position = pointerPos;
    }

    /// <summary>
    /// Every tap sets the lock, so a second tap in the air does nothing until landing or a non-coin
    /// trigger clears it. Power-up 1 launches at 11.5 against gravity 17, reaching about 3.9 up;
    /// the others launch at 7.5 against 19, reaching about 1.5, ignoring drag. Physics.gravity is
    /// global for the scene.
    /// </summary>
    public void jump()
    {
        if (springsperre == 0)
        {
            // The car is lifted to at least 1.1 so the ground check below (y < 1) doesn't zero the
            // new upward velocity on the next frame.
            Vector3 pos = transform.localPosition;
            pos.y = Mathf.Max(pos.y, 1.1f);
            transform.localPosition = pos;
            if (extramodus == 1)
            {
                Vector3 vel = transform.rigidbody.velocity;
                vel.y = 11.5f;
                transform.rigidbody.velocity = vel;
                Physics.gravity = new Vector3(0f, -17f, 0f);
            }
            if (extramodus == 0 || extramodus == 2)
            {
                Vector3 vel = transform.rigidbody.velocity;
                vel.y = 7.5f;
                transform.rigidbody.velocity = vel;
                Physics.gravity = new Vector3(0f, -19f, 0f);
            }
            lastpos = (int)Input.mousePosition.x;
        }
        springsperre = 1;
    }

    /// <summary>
    /// Unity runs this as a coroutine because it returns IEnumerator, so the coin waits do not
    /// block the frame.
    /// </summary>
    public IEnumerator OnTriggerEnter(Collider other)
    {
        // Any trigger other than a coin counts as ground contact for jumping.
        if (other.transform.name != "coincoin")
        {
            springsperre = 0;
        }
        if (other.transform.name == "coincoin")
        {
            // The coin is hidden, not destroyed, and shows again after 1.1 s of scaled time.
            other.renderer.enabled = false;
            star.renderer.enabled = true;
            coins++;
            audio.PlayOneShot(coinSound);
            yield return new WaitForSeconds(0.1f);
            star.renderer.enabled = false;
            yield return new WaitForSeconds(1f);
            other.renderer.enabled = true;
        }
        else if (other.transform.name == "tot" && mainmenu == 0 && extramodus != 2 && extramodus != 3 && geradegestarten == 0)
        {
            // This only switches to the game-over screen; OnGUI does the scoring there.
            Debug.Log("TOT");
            mainmenu = 2;
        }
        // Power-ups are taken only when none is active, so they never stack.
        if (extramodus == 0)
        {
            if (other.transform.name == "feder")
            {
                StartCoroutine(extramod(other, 1));
            }
            if (other.transform.name == "flugel")
            {
                StartCoroutine(extramod(other, 3));
            }
            if (other.transform.name == "pfeil")
            {
                StartCoroutine(extramod(other, 2));
            }
        }
    }

    /// <summary>
    /// With extramodusdauer1 at 20, the mode lasts the 1.1 s pickup effect plus 19 one-second
    /// ticks, and extratime counts 19 down to 1. The waits use scaled time, so pausing stretches
    /// them.
    /// </summary>
    public IEnumerator extramod(Collider other, int mod)
    {
        int run = extrarun;
        other.renderer.enabled = false;
        star.renderer.enabled = true;
        extramodus = mod;
        yield return new WaitForSeconds(0.1f);
        star.renderer.enabled = false;
        yield return new WaitForSeconds(1f);
        other.renderer.enabled = true;
        int remaining = extramodusdauer1 - 1;
        while (remaining > 0)
        {
            yield return new WaitForSeconds(1f);
            // Going back to the menu ends the power-up; its timer must not touch the next run.
            if (run != extrarun)
            {
                yield break;
            }
            extratime = remaining;
            remaining--;
        }
        // Modes 2 and 3 ignore death, so leaving them starts a 3 s grace period. Mode 1 gives no
        // protection, so none follows.
        if (extramodus != 1)
        {
            StartCoroutine(gradstart());
        }
        extramodus = 0;
    }

    /// <summary>
    /// The foreground starts 15 below the top and is progress*size.y minus 15 tall: 270 high at
    /// progress 0.5 gives 120.
    /// </summary>
    public void DrawProgress(Vector2 location, Vector2 size, float progress)
    {
        GUI.DrawTexture(new Rect(location.x, location.y, size.x, size.y), this.progressBackground);
        GUI.DrawTexture(new Rect(location.x, location.y + 15, size.x, (size.y * progress) - 15), this.progressForground);
    }

    public void DrawProgressH(Vector2 location, Vector2 size, float progress)
    {
        // Inset width: 170 wide at progress 0.35 gives 39.5. Below about 0.118 the width drops to
        // the 0.01 floor.
        float num = (size.x * progress) - 20;
        if (num < 0)
        {
            num = 0.01f;
        }
        GUI.DrawTexture(new Rect(location.x, location.y, size.x, size.y), this.progressBackgroundH);
        GUI.DrawTexture(new Rect(location.x + 10, location.y + 2, num, size.y - 4), this.progressForgroundH);
    }

    /// <summary>
    /// A button changes mainmenu, and a later block in the same call already sees the new state.
    /// Leaving through the pause menu therefore draws the home menu and resets the time scale in
    /// the same pass.
    /// </summary>
    public void OnGUI()
    {
        GUI.depth = 1;
        if (mainmenu == 0)
        {
            transform.collider.enabled = true;
            fps = 1f / Time.deltaTime;
            // OnGUI runs for every event; the repaint pass comes once a frame.
            if (Event.current.type == EventType.Repaint)
            {
                // Counting only on repaint adds each frame's time once.
                punkte += Time.deltaTime;
            }
            bgsound.audio.pitch = 1f;
            // The bar is hidden at the last tick, when extratime is 1.
            if (extratime > 1)
            {
                DrawProgress(new Vector2(Screen.width - 55, Screen.height - Screen.height / 1.5f), new Vector2(120f, 270f), extratime * 1f / extramodusdauer1);
            }
            GUI.Label(new Rect(Screen.width - 180, 10f, 195f, 45f), " " + Mathf.Round(punkte).ToString() + " Points", labelStyle);
            // Updated every pass, so it holds the final score when the state changes.
            lastscore = (int)Mathf.Round(punkte);
            GUI.Label(new Rect(Screen.width - 125, 60f, 195f, 45f), new GUIContent(" " + coins.ToString(), icon), labelStyle);
            string pauseLabel = pausebutton.ToString();
            if (pausebutton == 0)
            {
                pauseLabel = "ll";
            }
            if (pausebutton == 5)
            {
                RenderSettings.fogDensity = 1.1f;
                pauseLabel = "Play";
                if (GUI.Button(new Rect(Screen.width / 3 / 2, 250f, Screen.width / 1.5f, 90f), "Main Menu", customGuiStyle2))
                {
                    mainmenu = 1;
                    punkte = 0;
                    PlayerPrefs.SetInt("gamecoins", PlayerPrefs.GetInt("gamecoins") + coins);
                    gamecoins = PlayerPrefs.GetInt("gamecoins");
                    coins = 0;
                }
            }
            if (GUI.Button(new Rect(13f, 13f, 110f, 70f), pauseLabel, customGuiStyle))
            {
                // Pressing while running pauses, and pressing while paused starts the resume
                // countdown. During the countdown timeScale is 0.0001, which matches neither
                // branch, so presses are ignored.
                if (Time.timeScale >= 1)
                {
                    pausebutton = 5;
                    Time.timeScale = 0f;
                }
                else if (Time.timeScale == 0)
                {
                    StartCoroutine(PauseWaitResume(5));
                }
            }
        }
        if (mainmenu == 1)
        {
            // This block runs on every GUI event while on the menu, so these resets repeat.
            // lastscore is added to the level total only once because it is then zeroed.
            extramodus = 0;
            extratime = 0;
            extrarun++;
            if (lastscore > 0)
            {
                PlayerPrefs.SetInt("scoresumme_level", PlayerPrefs.GetInt("scoresumme_level") + lastscore);
                scoresumme_level = PlayerPrefs.GetInt("scoresumme_level");
                lastscore = 0;
            }
            bgsound.audio.pitch = 0.5f;
            bgsound.audio.volume = 1f;
            transform.collider.enabled = false;
            Time.timeScale = 1f;
            cam2menu.enabled = true;
            cam1play.enabled = false;
            RenderSettings.fogDensity = 0.13f;
            GUI.Label(new Rect(Screen.width - Screen.width / 2 - 179, 20f, 350f, 250f), new GUIContent(string.Empty, logo), GUI.skin.label);
            GUI.Label(new Rect(-Screen.width / 2, 200f, Screen.width + Screen.width, 85f), new GUIContent("Highscore\n" + gamehighscore.ToString()), realhighscoreStyle);
            if (GUI.Button(new Rect(Screen.width - Screen.width / 2 - 170, 200f, 85f, 85f), new GUIContent(string.Empty, twitter), GUI.skin.label))
            {
                Application.OpenURL(twitterurl);
            }
            if (GUI.Button(new Rect(Screen.width - Screen.width / 2 + 175 - 85, 200f, 85f, 85f), new GUIContent(string.Empty, fb), GUI.skin.label))
            {
                Application.OpenURL(facebookurl);
            }
            // A level spans 10000 points: a total of 23500 draws the bar at 0.35 and shows "Level
            // 3".
            level = 10000;
            DrawProgressH(new Vector2(Screen.width - Screen.width / 2 - 175, 300f), new Vector2(170f, 55f), scoresumme_level % level / level);
            GUI.Label(new Rect(Screen.width - Screen.width / 2 - 175, 300f, 170f, 55f), new GUIContent("Level " + (int)(scoresumme_level / level + 1f)), highscoreStyle);
            GUI.Label(new Rect(Screen.width - Screen.width / 2 + 5, 300f, 170f, 55f), new GUIContent(" " + gamecoins.ToString(), icon), labelStyle);
            if (GUI.Button(new Rect(Screen.width / 3 / 2, 400f, Screen.width / 1.5f, 90f), "PLAY", customGuiStyle2))
            {
                pausebutton = 0;
                mainmenu = 0;
                cam2menu.enabled = false;
                cam1play.enabled = true;
                RenderSettings.fogDensity = 0.03f;
                punkte = 0;
                coins = 0;
                // Every run starts with the three-second grace period.
                StartCoroutine(gradstart());
            }
        }
        if (mainmenu == 2)
        {
            bgsound.audio.pitch = 0.5f;
            transform.collider.enabled = false;
            cam2menu.enabled = true;
            cam1play.enabled = false;
            RenderSettings.fogDensity = 0.13f;
            string title;
            // After the first pass, gamehighscore equals lastscore, so the title stays for the
            // later passes and the same record is written again.
            if (lastscore >= gamehighscore)
            {
                title = "Highscore!";
                PlayerPrefs.SetInt("gamehighscore", lastscore);
                gamehighscore = lastscore;
            }
            else
            {
                title = "Score";
            }
            GUI.Label(new Rect(-Screen.width / 2, 100f, Screen.width + Screen.width, 85f), new GUIContent(title + "\n" + lastscore.ToString()), realhighscoreStyle);
            if (GUI.Button(new Rect(Screen.width - Screen.width / 2 - 170, 100f, 85f, 85f), new GUIContent(string.Empty, twitter), GUI.skin.label))
            {
                Application.OpenURL(twitterurl);
            }
            if (GUI.Button(new Rect(Screen.width - Screen.width / 2 + 175 - 85, 100f, 85f, 85f), new GUIContent(string.Empty, fb), GUI.skin.label))
            {
                Application.OpenURL(facebookurl);
            }
            // Coins are banked on the first pass; later passes find coins at 0.
            if (coins > 0)
            {
                PlayerPrefs.SetInt("gamecoins", PlayerPrefs.GetInt("gamecoins") + coins);
                gamecoins = PlayerPrefs.GetInt("gamecoins");
                coins = 0;
            }
            GUI.Label(new Rect(Screen.width - Screen.width / 2 - 85, 200f, 170f, 55f), new GUIContent(" " + gamecoins.ToString(), icon), labelStyle);
            if (GUI.Button(new Rect(Screen.width / 3 / 2, 400f, Screen.width / 1.5f, 90f), "Home", customGuiStyle2))
            {
                mainmenu = 1;
                punkte = 0;
                coins = 0;
            }
            // Continues the same run with punkte kept and a new grace period. Short of coins, 3200
            // stored gives "1800 COINS needed".
            if (GUI.Button(new Rect(Screen.width / 3 / 2, 280f, Screen.width / 1.5f, 90f), "Save me !", customGuiStyle2))
            {
                if (gamecoins >= 5000)
                {
                    gamecoins -= 5000;
                    PlayerPrefs.SetInt("gamecoins", gamecoins);
                    pausebutton = 0;
                    mainmenu = 0;
                    cam2menu.enabled = false;
                    cam1play.enabled = true;
                    RenderSettings.fogDensity = 0.03f;
                    StartCoroutine(gradstart());
                }
                else
                {
                    cointext = (5000 - gamecoins) + " COINS needed";
                }
            }
            GUI.Label(new Rect(Screen.width - Screen.width / 2 - 125, 360f, 250f, 55f), new GUIContent(cointext), highscoreStyle);
        }
    }

    /// <summary>
    /// Also resets the save-offer text, so an old shortage message is gone by the next game over.
    /// </summary>
    public IEnumerator gradstart()
    {
        geradegestarten = 1;
        cointext = "for 5000 COINS";
        yield return new WaitForSeconds(3f);
        geradegestarten = 0;
    }

    /// <summary>
    /// WaitForSeconds uses scaled time, so a wait of 1*0.0001 at timeScale 0.0001 lasts about one
    /// real second. From pausebutton 5 and fog 1.1, five steps show 4 to 0 and thin the fog to
    /// about 0.1 before play resumes.
    /// </summary>
    public IEnumerator PauseWaitResume(int pauseDelay)
    {
        Time.timeScale = 0.0001f;
        int i = 0;
        while (i < pauseDelay)
        {
            pausebutton--;
            RenderSettings.fogDensity -= 0.2f;
            yield return new WaitForSeconds(1 * Time.timeScale);
            i++;
        }
        Time.timeScale = 1f;
        RenderSettings.fogDensity = 0.03f;
    }
}
