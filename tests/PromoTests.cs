/*
 * Checks the cross-promotion banner against the promo server held in Game.promo. Record writes a
 * record into a new temp file and points the server at it, and Launch then starts a Game that
 * shows or withholds the banner. Record must run before Launch, because the server reads its
 * record file again on every request. A banner counts as shown while an "X" is among the drawn
 * text.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// The cross-promotion banner, fed by the promo stand-in that the example starts.
public class PromoTests : Player
{
    const string Other = "https://store.example/apps/details?id=com.example.othergame";

    static void Record(string record)
    {
        // A fresh temp file for each call means no record is left over from an earlier test.
        Game.promo.recordFile = Path.GetTempFileName();
        File.WriteAllText(Game.promo.recordFile, record);
    }

    static bool BannerShown() { return Drawn().Contains("X"); }

    [Fact]
    public void TheBannerShowsAndATapOpensTheStoreLink()
    {
        Record("true," + Other + ",/banner.png,60,1");
        Launch();
        Do("wait 0.1");
        Assert.True(BannerShown());
        Assert.Contains(Engine.drawn, d => d.kind == "button" && d.image && d.rect.height == 640);
        Assert.False(game.car.GetComponent<Demo>().adsShown);
        // Tapping the banner opens the store link, sets cmintime to 86400 and removes the banner.
        Do("tap 360 800", "wait 0.1");
        Assert.Contains("OpenURL " + Other, output.ToString());
        Assert.Equal(86400, PlayerPrefs.GetInt("cmintime"));
        Assert.False(BannerShown());
    }

    [Fact]
    public void TheBannerStaysAwayWhenTheRecordSaysSoAndXClosesIt()
    {
        // Reads the private appname field of a new crosspromotion by reflection. The first record
        // below points its store link at that name.
        string appname = (string)typeof(crosspromotion).GetField("appname", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(new crosspromotion());
        // None of these three records shows a banner: the link with the game's own name, a last
        // field of 3, and "yes" in the first field.
        foreach (string record in new[] { "true,https://store.example/" + appname + ",/banner.png,60,1", "true," + Other + ",/banner.png,60,3", "yes," + Other + ",/banner.png,60,1" })
        {
            Record(record);
            Launch();
            Do("wait 0.1");
            Assert.False(BannerShown(), record);
        }

        Record("true," + Other + ",/banner.png,60,1");
        Launch();
        // The tap at 648 364 closes the banner and saves the record's mintime of 60 as cmintime.
        Do("wait 0.1", "tap 648 364", "wait 0.1");
        Assert.False(BannerShown());
        Assert.Equal(60, PlayerPrefs.GetInt("cmintime"));
        // Builds a new Game without Launch, so the saved cmintime and the server's record stay in
        // place.
        game = new Game(output);
        Do("wait 0.1");
        Assert.False(BannerShown(), "a second launch inside cmintime fetches nothing");
    }
}
