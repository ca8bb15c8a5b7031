/*
 * Tests online scores against a ScoresServer.Server on a free port; since xUnit builds a new
 * instance per test, each test gets its own server, stopped in Dispose. The port goes to Play as
 * proxyPort, so the game's score requests can reach the server. Call seeds players and scores by
 * handing Answer a query dictionary directly, without HTTP, and Prefs writes a temporary
 * preferences file holding a saved name, id or record.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class OnlineTests : IDisposable
{
    readonly int port = Play.FreePort();
    readonly ScoresServer.Server server;

    public OnlineTests()
    {
        server = new ScoresServer.Server(port);
        _ = server.Serve();
    }

    public void Dispose() => server.Stop();

    static string Call(ScoresServer.Server on, string query) =>
        on.Answer(query.Split('&').Select(p => p.Split('=')).ToDictionary(p => p[0], p => p[1]));

    static string Prefs(params string[] lines)
    {
        string file = Path.GetTempFileName();
        File.WriteAllLines(file, lines);
        return file;
    }

    [Fact]
    public void PickingADifficultyDownloadsItsTopScoresAndTappingItAgainUnpicksIt()
    {
        // Players get ids in creation order, ann 1 and bob 2; bob's 200 seconds show as 3m20s and
        // ann's 65 as 1m05s, ranking ann first.
        Call(server, "mode=create&pseudo=ann");
        Call(server, "mode=create&pseudo=bob");
        Call(server, "mode=add&id=2&pseudo=bob&score=200&niveau=0");
        Call(server, "mode=add&id=1&pseudo=ann&score=65&niveau=0");
        Play play = new Play(prefs: Prefs("pseudo\tbob", "pId\t2"), proxyPort: port);
        play.Do("wait 2", "tap MenuHasa", "wait 2", "tap Debu");
        string screen = play.Show();
        Assert.Contains("Debu englishReserve[8]", screen);
        Assert.Contains("Avancer englishReserve[13]", screen);
        Assert.Contains("score0 \"1. 1m05s - ann\"", screen);
        Assert.Contains("score1 \"2. 3m20s - bob\"", screen);
        database db = play.zeGame.GetComponent<database>();
        // The saved pId of 2 makes bob's line, the second one, bold.
        Assert.Equal(FontStyle.Bold, db.sTextTrans1[1].GetComponent<TextMesh>().fontStyle);
        Assert.Equal(FontStyle.Normal, db.sTextTrans1[0].GetComponent<TextMesh>().fontStyle);
        // Tapping the picked difficulty again unpicks it, hiding the scores and the Avancer
        // button.
        play.Do("tap Debu");
        screen = play.Show();
        Assert.Contains("Debu englishReserve[3]", screen);
        Assert.DoesNotContain("score0", screen);
        Assert.DoesNotContain("Avancer", screen);
    }

    [Fact]
    public void AFinishedTimedGridShowsTheTimeTheKeptRecordAndTheOnlineRankAndTop3()
    {
        Call(server, "mode=create&pseudo=ann");
        Call(server, "mode=add&id=1&pseudo=ann&score=1&niveau=0");
        Call(server, "mode=create&pseudo=bob");
        // The saved record of 2 seconds is shown with rank 2 behind ann's 1 second and stays in
        // the file unchanged.
        Play play = new Play(prefs: Prefs("pseudo\tbob", "pId\t2", "record0\t2"), proxyPort: port).Grid(training: false);
        play.Solve();
        string screen = play.Show();
        int time = (int)play.Game.zeTime;
        Assert.Contains("objectFin S_interface.englishReserve[3]", screen);
        Assert.Contains($"finText0 \"0m{time}s\"", screen);
        Assert.Contains("finText1 \"0m2s (rang 2)\"", screen);
        Assert.Contains("finText2 \"1. 0m1s - ann\"", screen);
        Assert.Contains($"finText3 \"2. 0m{time}s - bob\"", screen);
        Assert.Contains("record0\t2", File.ReadAllLines(play.prefs));
    }

    [Fact]
    public void AFirstTimePlayerTypesANameThatIsCreatedOnTheServerWithTheTime()
    {
        Play play = new Play(proxyPort: port).Grid(training: false);
        play.Solve();
        Assert.Contains("objectPseudo S_interface.englishReserve[1]", play.Show());
        Assert.DoesNotContain("okSign", play.Show());
        // Typing "ann 7!" gives "ann7", so the space and the "!" are dropped; the ok sign appears
        // only once a name is typed.
        play.Do("tap pseudo_collider", "type ann 7!");
        Assert.Contains("pTextTrans \"ann7\"", play.Show());
        Assert.Contains("ok_collider okSign", play.Show());
        play.Do("tap ok_collider", "wait 0.1");
        string screen = play.Show();
        Assert.Contains("objectFin S_interface.englishReserve[3]", screen);
        Assert.Contains($"finText0 \"0m{(int)play.Game.zeTime}s (rang 1)\"", screen);
        Assert.Contains("pseudo\tann7", File.ReadAllLines(play.prefs));
        // The server's record for the new player ends with the finish time in whole seconds.
        Assert.Equal("1;1;ann7;1;" + (int)play.Game.zeTime, Call(server, "mode=get&niveau=0&id=1&pseudo=ann7"));
    }

    [Fact]
    public void ATakenNameShowsTheNamePanelInErrorAndNotNowSkips()
    {
        Call(server, "mode=create&pseudo=ann");
        Play play = new Play(proxyPort: port).Grid(training: false);
        play.Solve();
        // A name the server already has reopens the name panel with the error text, and notNow
        // skips to the end screen.
        play.Do("tap pseudo_collider", "type ann", "tap ok_collider", "wait 0.1");
        Assert.Contains("objectPseudo S_interface.englishReserve[2]", play.Show());
        play.Do("tap notNow_collider");
        Assert.Contains("objectFin S_interface.englishReserve[0]", play.Show());
    }

    [Fact]
    public void ANameConfirmedWhenTheServerIsGoneShowsTheNamePanelInError()
    {
        Play play = new Play(proxyPort: port).Grid(training: false);
        play.Solve();
        // Stopping the server before the name is confirmed makes the request fail, and no name is
        // saved.
        server.Stop();
        play.Do("tap pseudo_collider", "type ann", "tap ok_collider", "wait 0.1");
        Assert.Contains("objectPseudo S_interface.englishReserve[2]", play.Show());
        Assert.Equal("", PlayerPrefs.GetString("pseudo"));
    }

    [Fact]
    public void WithoutTheServerTheEndScreenOffersARetryThatWorksOnceItIsBack()
    {
        // The port is free when the grid ends, and the server only starts on it afterwards, so the
        // first end screen is offline and the retry reaches it.
        int laterPort = Play.FreePort();
        Play play = new Play(prefs: Prefs("pseudo\tann", "pId\t1"), proxyPort: laterPort).Grid(training: false);
        play.Solve();
        Assert.Contains("objectFin S_interface.englishReserve[0]", play.Show());
        ScoresServer.Server later = new ScoresServer.Server(laterPort);
        _ = later.Serve();
        Call(later, "mode=create&pseudo=ann");
        play.Do("tap retryCo", "wait 0.1");
        later.Stop();
        Assert.Contains("objectFin S_interface.englishReserve[3]", play.Show());
        Assert.Contains("finText2 \"1. ", play.Show());
    }

    [Fact]
    public void AnIdAndNameThatAreNotAPlayerOpenTheNamePanelAgain()
    {
        // An id and name unknown to the server bring back the name panel and leave the saved name
        // empty.
        Play play = new Play(prefs: Prefs("pseudo\tzed", "pId\t9"), proxyPort: port).Grid(training: false);
        play.Solve();
        Assert.Contains("objectPseudo S_interface.englishReserve[1]", play.Show());
        Assert.Equal("", PlayerPrefs.GetString("pseudo"));
    }
}
