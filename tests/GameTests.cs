/*
 * Plays the game by feeding it text commands (taps, tilts, touches, waits and the back key), then
 * checks saved prefs, drawn text and the public fields of the car and road objects. Player holds
 * the output writer and the current Game, and each test calls Launch before anything else, because
 * Launch writes the prefs file and builds the Game that Do, Car and WaitFor use. After each
 * command, Drawn, Named and Shown read what the static Engine holds. Every check follows from the
 * state left by the commands run before it, so the order of commands within a test matters.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// Plays the game through the example host's objects and commands, as a user would.
public abstract class Player
{
    /// <summary>
    /// Collects the lines the game writes, such as the OpenURL and Quit lines that the share, promo
    /// and back-key tests search for.
    /// </summary>
    protected readonly StringWriter output = new StringWriter();
    protected Game game;

    /// <summary>
    /// Car looks up Steuerung again on every access, so it always follows the car of the Game made
    /// by the latest Launch.
    /// </summary>
    protected Steuerung Car { get { return game.car.GetComponent<Steuerung>(); } }

    protected Player()
    {
        // The Guid name gives each Player instance its own prefs file, so saves from one test are
        // not seen by another; Launch then fills this file.
        PlayerPrefs.path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".prefs");
        // Fixes the seed of UnityEngine.Random so its draws repeat from run to run.
        UnityEngine.Random.seed = 7;
    }

    /// <summary>
    /// prefs is newline-separated key=value text; for example, "gamecoins=10\n" starts the game
    /// with 10 coins. The empty default gives a launch with no saves.
    /// </summary>
    protected void Launch(string prefs = "")
    {
        File.WriteAllText(PlayerPrefs.path, prefs);
        PlayerPrefs.path = PlayerPrefs.path; // reloads the file just written
        game = new Game(output);
    }

    protected void Do(params string[] commands) { foreach (string c in commands) game.Command(c); }
    protected static string[] Drawn() { return Engine.drawn.Select(d => d.text).ToArray(); }
    protected static GameObject[] Named(string name) { return Engine.Objects.Where(o => o.name == name).ToArray(); }
    /// <summary>
    /// Both checks are needed: an object that is still active but whose renderer is off, like a
    /// collected coin, does not count as shown.
    /// </summary>
    protected static bool Shown(GameObject o) { return o.activeInHierarchy && o.renderer.enabled; }

    // Plays on until an object of that name shows, at most a simulated hour.
    protected GameObject WaitFor(string name)
    {
        for (int i = 0; i < 36000 && !Named(name).Any(Shown); i++) Do("wait 0.1");
        // If nothing has appeared after the hour, First throws InvalidOperationException and the
        // test fails.
        return Named(name).First(Shown);
    }
}

public class GameTests : Player
{
    /// <summary>
    /// Play and Home are the same tap point, so which button it presses depends on the screen
    /// showing at that moment.
    /// </summary>
    const string Play = "tap 360 445", Pause = "tap 68 48", Home = "tap 360 445", SaveMe = "tap 360 325";

    [Fact]
    public void LaunchLoadsTheSavesCountsTheLaunchAndAddsAFinishedRunOnce()
    {
        Launch("gamehighscore=120\ngamecoins=7\nscoresumme_level=25000\ngamesplayed=4\n");
        Assert.Contains("Highscore\n120", Drawn());
        Assert.Contains("Level 3", Drawn());
        Assert.Contains(" 7", Drawn());
        Assert.Contains("PLAY", Drawn());
        Assert.Contains(Engine.drawn, d => d.kind == "texture" && d.rect.width == 65);
        // The car keeps the loaded count of 4, while the prefs already hold 5, so the launch is
        // counted only in the save.
        Assert.Equal(4, Car.gamesplayed);
        Assert.Equal(5, PlayerPrefs.GetInt("gamesplayed"));
        Assert.True(game.car.GetComponent<Demo>().adsShown);

        // One run of about 4 seconds, then Home and a further wait, moves scoresumme_level from
        // 25000 to 25004. The equal values in prefs and on the car show the run was added once,
        // not again during the extra second.
        Do(Play, "wait 4", "touch tot", Home, "wait 1");
        Assert.Equal(25004, PlayerPrefs.GetInt("scoresumme_level"));
        Assert.Equal(25004, Car.scoresumme_level);
    }

    [Fact]
    public void PlayCountsPointsSetsTheSpeedAndGivesGrace()
    {
        Launch();
        Do(Play);
        Assert.True(Car.cam1play.enabled && !Car.cam2menu.enabled);
        Assert.Equal(0.03f, RenderSettings.fogDensity);
        Assert.Equal(1, Car.geradegestarten);
        // After 5 seconds of play, the score reads 5, geradegestarten has dropped from 1 to 0 and
        // the road runs at speed 15.
        Do("wait 5");
        Assert.Contains(" 5 Points", Drawn());
        Assert.Equal(0, Car.geradegestarten);
        Assert.Equal(15, game.planex.strasse.geschwindigkeit);
        Assert.False(game.car.GetComponent<Demo>().adsShown);
        Assert.InRange(Car.nextActionTime - Time.time, 0, 4);
        Assert.InRange(Car.nextwarte, 2, 4);
    }

    [Fact]
    public void TiltSteersClampedAndFasterAtHigherSpeed()
    {
        Launch();
        Do(Play, "tilt 0.2", "wait 0.2");
        float slow = game.car.transform.position.x;
        // A tilt of 0.2 held for 0.2 s moves the car to between -1.3 and -1. Two more seconds pin
        // it at -3, with the shadow at -3 and the camera pointer at -2.5.
        Assert.InRange(slow, -1.3f, -1f);
        Do("wait 2");
        Assert.Equal(-3, game.car.transform.position.x);
        Assert.Equal(-3, Car.autoschatten.position.x);
        Assert.Equal(-2.5f, Car.camerapointer.position.x);
        Do("tilt -0.2", "wait 2");
        Assert.Equal(3, game.car.transform.position.x);

        // With punkte at 400, the same 0.2 s tilt must cover more than 1.8 times the slow
        // distance, measured from the right edge at 3.
        Car.punkte = 400;
        Do("tilt 0.2", "wait 0.2");
        Assert.True(3 - game.car.transform.position.x > 1.8f * -slow, "steering doubles at punktex 20");
    }

    [Fact]
    public void ATapJumpsOnceAndTheCarLands()
    {
        Launch();
        Do(Play, "wait 1", "tap 360 900", "wait 0.2");
        float height = game.car.transform.position.y;
        Assert.True(height > 1.5f);
        Do("tap 360 900", "wait 0.1");
        Assert.True(game.car.transform.position.y > height, "no second jump in the air");
        // After the jump the car settles back at y 1 and springsperre returns to 0.
        Do("wait 1.5");
        Assert.Equal(1, game.car.transform.position.y);
        Assert.Equal(0, Steuerung.springsperre);
    }

    [Fact]
    public void ACoinIsCountedAndShowsAgain()
    {
        Launch();
        Do(Play);
        GameObject coin = WaitFor("coincoin");
        Do("touch coincoin");
        Assert.False(coin.renderer.enabled);
        Assert.True(Car.star.renderer.enabled);
        Assert.Equal(1, Steuerung.coins);
        Assert.Equal(1, game.car.audio.oneShots);
        // The star stays lit for less than 0.1 s. The coin's renderer comes back on 1.12 s after
        // it was touched.
        Do("wait 0.1");
        Assert.False(Car.star.renderer.enabled);
        Do("wait 1.02");
        Assert.True(coin.renderer.enabled);
    }

    [Fact]
    public void SpringPowerUpJumpsHigherWithSirenAndFlaresAndEndsWithoutGrace()
    {
        Launch();
        Do(Play);
        WaitFor("feder");
        Do("touch feder", "wait 3");
        Assert.Equal(1, Steuerung.extramodus);
        Assert.Equal(1, Car.sirene.audio.volume);
        // Three seconds after the spring, extratime reads 19.
        Assert.Equal(19, Car.extratime);
        Assert.Contains(Engine.drawn, d => d.kind == "texture");
        Do("tap 360 900");
        Assert.Equal(11.5f, game.car.transform.rigidbody.velocity.y);
        float brightest = 0;
        // Samples the two flares every 0.05 s for one second and keeps the highest sum, which must
        // lie between 3 and 3.75.
        for (int i = 0; i < 20; i++) { Do("wait 0.05"); brightest = Math.Max(brightest, Car.flare.brightness + Car.flare2.brightness); }
        Assert.InRange(brightest, 3, 3.75f);
        // After 21 s in all, the mode is off, the siren is silent and geradegestarten is 0. The
        // wings test ends with it at 1.
        Do("wait 18");
        Assert.Equal(0, Steuerung.extramodus);
        Assert.Equal(0, Car.sirene.audio.volume);
        Assert.Equal(0, Car.geradegestarten);
    }

    [Fact]
    public void WingsFlyAndLiftTheCoinsAndEndWithGrace()
    {
        Launch();
        Do(Play);
        WaitFor("flugel");
        Do("touch flugel", "wait 2");
        Assert.Equal(3, Steuerung.extramodus);
        Assert.Equal(3.5f, game.car.transform.position.y);
        Assert.True(Car.autoflugl.renderer.enabled);
        // The coins are lifted to y 3.833561, compared to three decimals, while springs and arrows
        // are hidden during flight.
        Assert.All(Named("coincoin"), c => Assert.Equal(3.833561f, c.transform.position.y, 3));
        Assert.All(Named("feder").Concat(Named("pfeil")), x => Assert.False(x.renderer.enabled));
        Do("wait 18.5");
        Assert.Equal(0, Steuerung.extramodus);
        Assert.Equal(1, Car.geradegestarten);
    }

    [Fact]
    public void ArrowDrivesAt45AndPassesObstacles()
    {
        Launch();
        Do(Play);
        WaitFor("pfeil");
        // Touching an obstacle one second into the arrow mode leaves mainmenu at 0, so the run
        // goes on.
        Do("touch pfeil", "wait 1", "touch tot");
        Assert.Equal(2, Steuerung.extramodus);
        Assert.Equal(45, game.planex.strasse.geschwindigkeit);
        Assert.Equal(0, Steuerung.mainmenu);
    }

    [Fact]
    public void ACrashEndsTheRunSavesTheHighscoreAndBanksTheCoins()
    {
        Launch("gamecoins=10\n");
        // A crash in the first second does not end the run. The later crash, after a coin, does,
        // and it sets mainmenu to 2.
        Do(Play, "wait 1", "touch tot");
        Assert.Equal(0, Steuerung.mainmenu);
        WaitFor("coincoin");
        Do("touch coincoin", "wait 3", "touch tot");
        Assert.Equal(2, Steuerung.mainmenu);
        int score = Car.lastscore;
        Assert.Contains("Highscore!\n" + score, Drawn());
        Assert.Equal(score, PlayerPrefs.GetInt("gamehighscore"));
        // The saved coins go from 10 to 11 because of the one coin collected, and the road stops
        // at speed 0.
        Assert.Equal(11, PlayerPrefs.GetInt("gamecoins"));
        Assert.Equal(0, game.planex.strasse.geschwindigkeit);
        Do("wait 0.1");
        // The highscore text is still drawn a frame later, before Home sets mainmenu to 1.
        Assert.Contains("Highscore!\n" + score, Drawn());
        Do(Home);
        Assert.Equal(1, Steuerung.mainmenu);
    }

    [Fact]
    public void SaveMeCosts5000Coins()
    {
        Launch("gamecoins=4990\n");
        Do(Play, "wait 4", "touch tot", SaveMe, "wait 0.1");
        // 4990 coins falls short of 5000 by exactly the 10 shown, and the crash screen stays up.
        Assert.Contains("10 COINS needed", Drawn());
        Assert.Equal(2, Steuerung.mainmenu);
        Launch("gamecoins=5000\n");
        // With exactly 5000 coins, Save Me spends all of them, resumes the run and sets
        // geradegestarten to 1.
        Do(Play, "wait 4", "touch tot", SaveMe);
        Assert.Equal(0, Steuerung.mainmenu);
        Assert.Equal(0, PlayerPrefs.GetInt("gamecoins"));
        Assert.Equal(1, Car.geradegestarten);
    }

    [Fact]
    public void PauseStopsTimeAndResumesAfterACount()
    {
        Launch();
        Do(Play, "wait 2", Pause, "wait 1");
        Assert.Equal(0, Time.timeScale);
        Assert.Contains("Play", Drawn());
        Assert.Contains("Main Menu", Drawn());
        // The score is frozen at 2 through the paused second because timeScale is 0.
        Assert.Contains(" 2 Points", Drawn());
        Do(Pause, "wait 0.1");
        // Unpausing shows a countdown, 4 and then 3, before timeScale returns to 1 about 5 s
        // later.
        Assert.Contains("4", Drawn());
        Do("wait 1");
        Assert.Contains("3", Drawn());
        Do("wait 4");
        Assert.Contains("ll", Drawn());
        Assert.Equal(1, Time.timeScale);
        // A second pause followed by the tap at 360 295 goes to the main menu.
        Do(Pause, "tap 360 295");
        Assert.Equal(1, Steuerung.mainmenu);
    }

    [Fact]
    public void ShareButtonsOpenLinksWithTheHighscore()
    {
        Launch("gamehighscore=321\n");
        Do("tap 232 242", "tap 492 242");
        // Both share links carry the saved highscore, 321, in their text.
        Assert.Contains("OpenURL https://twitter.com/intent/tweet?status=I got 321 points", output.ToString());
        Assert.Contains("p[title]=I got 321 points", output.ToString());
    }

    [Fact]
    public void TheBackKeyQuits()
    {
        Launch();
        Do("back");
        Assert.True(Engine.quitRequested);
        Assert.Contains("Quit", output.ToString());
    }

    [Fact]
    public void AJumpingTileShufflesObstaclesAndCoins()
    {
        Launch();
        Do(Play);
        GameObject tile = Named("traffic")[0];
        // Waits until the tile's z stops decreasing, which is the frame it jumps to the front.
        // Before each wait, z is set to the tile's current position.
        for (float z = tile.transform.position.z; tile.transform.position.z <= z; Do("wait 0.02")) z = tile.transform.position.z;
        var coins = tile.GetComponent<coinmischen>();
        GameObject[] groups = { coins.car, coins.car2, coins.car3 };
        // Exactly the coin group whose index equals coinrandom is visible.
        for (int i = 0; i < 3; i++) Assert.Equal(Steuerung.coinrandom == i, groups[i].renderer.enabled);
        var shuffle = tile.GetComponent<mischen>();
        // Every obstacle under the tile sits at one of three lanes. In each a2/a2x and d2/d2x
        // pair, exactly one is active.
        Assert.All(Engine.Objects.Where(o => o.name == "tot" && o.transform.parent == tile.transform),
            o => Assert.Contains(o.transform.localPosition.x, new[] { -3.15f, -0.28f, 2.79f }));
        Assert.True(shuffle.a2.activeInHierarchy != shuffle.a2x.activeInHierarchy);
        Assert.True(shuffle.d2.activeInHierarchy != shuffle.d2x.activeInHierarchy);
        Assert.True(shuffle.a1.activeInHierarchy && shuffle.d3.activeInHierarchy);
    }

    [Fact]
    public void PickupsSpinTheBlueLightPulsesAndTheWorldRolls()
    {
        Launch();
        Do("wait 1");
        // After one second, each pickup has turned 160 degrees per second of game time about its
        // own axis.
        float turn = 160 * Time.time;
        Assert.Equal(turn, Named("coincoin")[0].transform.eulerAngles.y, 2);
        Assert.Equal(turn, Named("flugel")[0].transform.eulerAngles.x, 2);
        Assert.Equal(turn, Named("feder")[0].transform.eulerAngles.z, 2);
        Assert.Equal(turn, Named("pfeil")[0].transform.eulerAngles.x, 2);
        var flare = Named("bluelight")[0].GetComponent<LensFlare>();
        float min = 15, max = 0;
        // Samples the blue light for 1.4 s; its brightness must reach 0 and peak between 14 and
        // 15.
        for (int i = 0; i < 70; i++) { Do("wait 0.02"); min = Math.Min(min, flare.brightness); max = Math.Max(max, flare.brightness); }
        Assert.Equal(0, min);
        Assert.InRange(max, 14, 15);
        Material road = Named("world")[0].GetComponent<rollingworld>().Mats[0];
        Do("wait 2.58");
        // The road material's _QOffset reaches about (3, -2) after the further 2.58 s and x is
        // about 2 two seconds later.
        Assert.Equal(3, road.vectors["_QOffset"].x, 2);
        Assert.Equal(-2, road.vectors["_QOffset"].y);
        Do("wait 2");
        Assert.Equal(2, road.vectors["_QOffset"].x, 1);
    }

    [Fact]
    public void SpeedRulesFollowThePoints()
    {
        Launch();
        // On the menu, the road runs at 2 and the oncoming traffic at 10.
        Assert.Equal(2, game.planex.strasse.geschwindigkeit);
        Assert.Equal(10, game.planex.gegenverkehr.geschwindigkeit);
        Do(Play);
        // Each pair is a punkte value and the road speed expected one frame later: 100 gives 15,
        // 400 gives 20, 570 gives 28.5 and 800 gives 28.
        foreach (var c in new[] { new[] { 100f, 15 }, new[] { 400f, 20 }, new[] { 570f, 28.5f }, new[] { 800f, 28 } })
        {
            Car.punkte = c[0];
            Do("wait 0.02");
            Assert.Equal(c[1], game.planex.strasse.geschwindigkeit, 1);
        }
        Assert.Equal(42, game.planex.gegenverkehr.geschwindigkeit, 1);
    }
}
