/*
 * Drives one quick-started player on a fresh server through the home screen's panels: user centre,
 * name change, rankings, settings, user book and matching. AtHome and Count are helpers that
 * GoldTests also uses. Tests check shown lines, lines the server printed and JSON files saved in
 * the player's data folder, and end by checking that no exception was printed.
 */
using System.Text.RegularExpressions;
using Xunit;

/// <summary>
/// The home screen and its screens, driven as a user does.
/// </summary>
public class HomeTests
{
    /// <summary>A new player quick-started and on the home screen.</summary>
    public static GameProcess AtHome(int port, out string dir)
    {
        // LoggedIn hands back the data folder; the home panel is awaited before returning.
        var player = LoginTests.LoggedIn(port, out dir);
        player.ExpectShown("WZQHomePanel");
        return player;
    }

    /// <summary>How many times text appears in what the process printed.</summary>
    public static int Count(GameProcess process, string text)
    {
        // Regex.Escape makes text literal, so slashes and arrows in server lines match as written;
        // matches do not overlap.
        return Regex.Matches(process.Output, Regex.Escape(text)).Count;
    }

    [Fact]
    public void UserCentreShowsTheNewPlayer()
    {
        int port = GameProcess.FreePort();
        using var server = GameProcess.Server(port);
        using var player = AtHome(port, out _);
        player.Send("click btnUser");
        string shown = player.Show();
        // Each value is matched up to its line end, so a value must not be just a prefix of the
        // shown one; a new player shows 1000 points and no gold or boxes.
        foreach (string line in new[] { "nameTx = 棋手10001", "bianHaoTx = 10001", "baoXiangTx = 0",
            "goldTx = 0", "duanWeiTx = 白银棋手", "duanWeiShowTx = 白银棋手", "duanWeiShowScordTx = 1000" })
            Assert.Contains("UserCenterPanel(Clone)/" + line + "\n", shown);
        // Each closing releases only the rank sprite of its own opening.
        player.Send("click UserCenterPanel(Clone)/btnClose");
        player.Send("click btnUser");
        player.Send("click UserCenterPanel(Clone)/btnClose");
        Assert.DoesNotContain("WindRoot/UserCenterPanel", player.Show());
        Assert.DoesNotContain("[Error]", player.Output);
        Assert.DoesNotContain("[Exception]", player.Output);
    }

    [Fact]
    public void ChangedNameShowsAndAnEmptyOneIsNotSent()
    {
        int port = GameProcess.FreePort();
        using var server = GameProcess.Server(port);
        using var player = AtHome(port, out _);
        player.Send("click btnUser");
        player.Send("click btnChangeName");
        Assert.Contains("UserCenterPanel(Clone)/changObj", player.Show());
        player.Send("type inputName 新名字");
        player.Send("click btnChangeYes");
        Assert.DoesNotContain("changObj", player.ExpectShown("nameTx = 新名字"));

        player.Send("click btnChangeName");
        // With an empty name the shown name stays, and the server's 0/7 count stays at one.
        player.Send("type inputName");
        player.Send("click btnChangeYes");
        player.Send("wait 1");
        Assert.Contains("nameTx = 新名字", player.Show());
        Assert.Equal(1, Count(server, "10001 -> 0/7"));
        Assert.DoesNotContain("[Exception]", player.Output);
    }

    [Fact]
    public void RankingsListBothPlayersAndClose()
    {
        int port = GameProcess.FreePort();
        using var server = GameProcess.Server(port);
        // A second player on the same server gives the ranking two entries.
        using var other = GameProcess.Player(GameProcess.NewDataDir(port));
        other.Send("wait 4");
        other.Send("click btnFastStart");
        string dir;
        using var player = AtHome(port, out dir);
        other.Expect("UserID:", 20);

        player.Send("click btnPHB");
        // Equal scores keep the order of registration.
        Assert.Matches(@"countTx = 1\n.*scordTx = 1000\n.*nameTx = 棋手10001\n.*countTx = 2\n.*scordTx = 1000\n.*nameTx = 棋手10002\n",
            player.ExpectShown("countTx = 2"));
        // The player's saved RankingListData.json holds the same two names in the same order.
        var saved = GameProcess.ReadJson(dir, "RankingListData.json")["rankingUserDatas"];
        Assert.Equal(new[] { "棋手10001", "棋手10002" }, new[] { (string)saved[0]["name"], (string)saved[1]["name"] });

        player.Send("click RankListPanel(Clone)/btnClose");
        Assert.DoesNotContain("WindRoot/RankListPanel", player.Show());
        Assert.DoesNotContain("[Exception]", player.Output);
    }

    [Fact]
    public void SettingsSaveVolumeAndCoordinatesAndQuitTellsTheServer()
    {
        int port = GameProcess.FreePort();
        using var server = GameProcess.Server(port);
        string dir;
        using var player = AtHome(port, out dir);
        player.Send("click btnSet");
        // The slider's 0.5 is saved as BgValue 50 in the player's own AllMsgData.json.
        player.Send("slide bgSlider 0.5");
        player.Send("click zuoBiaoTog");
        player.Send("click SetPanel(Clone)/btnClose");
        Assert.DoesNotContain("WindRoot/SetPanel", player.Show());
        Assert.Equal(50, (int)GameProcess.ReadJson(dir, "AllMsgData.json")["BgValue"]);

        // A reopened panel is a fresh copy: it shows what was saved.
        player.Send("click btnSet");
        string shown = player.Show();
        Assert.Contains("SetPanel(Clone)/bgSlider (slider 0.50)", shown);
        Assert.Contains("SetPanel(Clone)/zuoBiaoTog (toggle on)", shown);

        player.Send("click btnQuit");
        // The player process must exit within 10 s, and the server must then print closed.
        Assert.True(player.WaitForExit(10));
        server.Expect("closed", 10);
        // UserOffline's, then the one GameStartManager.OnDisable sends at every quit.
        Assert.Equal(2, Count(server, "-> 0/9"));
        Assert.DoesNotContain("[Exception]", player.Output);
    }

    [Fact]
    public void UserBookOpensAndCloses()
    {
        int port = GameProcess.FreePort();
        using var server = GameProcess.Server(port);
        using var player = AtHome(port, out _);
        player.Send("click btnUserBook");
        Assert.Contains("UserBookPanel(Clone)/btnClose", player.Show());
        player.Send("click UserBookPanel(Clone)/btnClose");
        Assert.DoesNotContain("WindRoot/UserBookPanel", player.Show());
        Assert.DoesNotContain("[Exception]", player.Output);
    }

    [Fact]
    public void MatchingShowsAndHidesTheWait()
    {
        int port = GameProcess.FreePort();
        using var server = GameProcess.Server(port);
        using var player = AtHome(port, out _);
        Assert.DoesNotContain("matchObj", player.Show());
        player.Send("click btnRank");
        // btnRank shows matchObj and gives the server's 1/1 line; the close button hides it and
        // gives the 1/2 line.
        Assert.Contains("WZQHomePanel(Clone)/matchObj\n", player.Show());
        server.Expect("10001 -> 1/1");
        player.Send("click btnMathcingClose");
        Assert.DoesNotContain("matchObj", player.Show());
        server.Expect("10001 -> 1/2");
        Assert.DoesNotContain("[Exception]", player.Output);
    }
}
