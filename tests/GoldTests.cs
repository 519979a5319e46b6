/*
 * Drives a player through the shop: its key count, the video that earns a key, and boxes that turn
 * keys into gold. Each test starts its own server on a free port, brings a new player to the home
 * screen, and checks shown panels and how often lines appear in the server's output.
 */
using System.Text.RegularExpressions;
using Xunit;

/// <summary>
/// Gold keys, boxes and the reward video, driven as a user does.
/// </summary>
public class GoldTests
{
    [Fact]
    public void ShopShowsNoKeysAndWantsAVideoFirst()
    {
        int port = GameProcess.FreePort();
        using var server = GameProcess.Server(port);
        using var player = HomeTests.AtHome(port, out _);
        player.Send("click btnShop");
        Assert.Contains("GoldVideoPanel(Clone)/geShuTx = 拥有:0个", player.Show());
        player.Send("click btnOpenBX");
        // With no keys, opening a box only shows the prompt within 5 s and opens no box panel.
        Assert.DoesNotContain("WindRoot/GoldBoxPanel", player.ExpectShown("请先看视频获取宝箱。", 5));
        Assert.DoesNotContain("[Exception]", player.Output);
    }

    [Fact]
    public void VideoLoadsThenShowsAndEarnsAKey()
    {
        int port = GameProcess.FreePort();
        using var server = GameProcess.Server(port);
        using var player = HomeTests.AtHome(port, out _);
        player.Send("click btnShop");
        player.Send("click btnVideo");
        // The first video click shows the retry message instead of the claim panel; the claim
        // panel only comes after the second click.
        Assert.DoesNotContain("WindRoot/GetBaoXiangPanel", player.ExpectShown("视频尝试重新刷新下载...", 5));

        player.Send("click btnVideo");
        player.Send("wait 2");
        Assert.Contains("GetBaoXiangPanel", player.Show());
        player.ExpectShown("geShuTx = 拥有:1个");
        player.Send("wait 1.5");
        // Within 3.5 s of the click the claim panel has closed again, and the server printed a
        // single 2/6 line for this player.
        Assert.DoesNotContain("WindRoot/GetBaoXiangPanel", player.Show());
        Assert.Equal(1, HomeTests.Count(server, "10001 -> 2/6"));
        Assert.DoesNotContain("[Exception]", player.Output);
    }

    [Fact]
    public void KeysOpenBoxesForGold()
    {
        int port = GameProcess.FreePort();
        using var server = GameProcess.Server(port);
        using var player = HomeTests.AtHome(port, out _);
        player.Send("click btnShop");
        // A key a video; the box-claim panel must close before the next one asks.
        for (int i = 0; i < 4; i++)
        {
            player.Send("click btnVideo");
            player.Send("click btnVideo");
            player.Send("wait 3.1");
        }
        player.ExpectShown("拥有:4个", 20);

        player.Send("click btnOpenBX");
        // Two quick btnOpen clicks give a single 2/4 line and spend one key, and the gold shown
        // lies between 10 and 100.
        player.Send("click btnOpen");
        player.Send("click btnOpen");
        string shown = player.ExpectShown("GoldShowPanel(Clone)/showTx = +");
        int gold = int.Parse(Regex.Match(shown, @"GoldShowPanel\(Clone\)/showTx = \+(\d+)\n").Groups[1].Value);
        Assert.InRange(gold, 10, 100);
        Assert.Contains("GoldBoxPanel(Clone)/geshuTx = 拥有:3个", shown);
        Assert.Equal(1, HomeTests.Count(server, "-> 2/4"));

        player.Send("wait 3.1");
        Assert.DoesNotContain("WindRoot/GoldShowPanel", player.Show());
        player.Send("click btnUser");
        // The trailing line end makes this an exact match on the gold value.
        Assert.Contains("UserCenterPanel(Clone)/goldTx = " + gold + "\n", player.Show());

        // Past its 3 s lock btnOpen works again; btnAllOpen spends the rest in one request.
        player.Send("click btnOpen");
        player.ExpectShown("geshuTx = 拥有:2个");
        player.Send("click btnAllOpen");
        player.ExpectShown("geshuTx = 拥有:0个");
        // Three 2/4 lines in all: the first open, the single open after the lock, and one for
        // btnAllOpen.
        Assert.Equal(3, HomeTests.Count(server, "-> 2/4"));
        Assert.DoesNotContain("[Exception]", player.Output);
    }
}
