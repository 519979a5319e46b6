/*
 * Starts player processes on fresh data folders and checks the first start and the agreement gate
 * from their output, the controls they show and the files they save.
 */
using System.IO;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>
/// The start and the agreement, driven as a new user does.
/// </summary>
public class StartTests
{
    [Fact]
    public void EmptyFolderWithNoServerStartsToTheLoginPanel()
    {
        // A port nothing listens on: a server of another run may hold the shipped one.
        string dir = GameProcess.NewDataDir(GameProcess.FreePort());
        using var player = GameProcess.Player(dir);
        player.Send("wait 1");
        // One second in, the loading panel's slider is still shown.
        Assert.Contains("[Show] WindRoot/Loading3sPanel(Clone)/mySlider (slider", player.Show());
        player.Send("wait 3");
        string shown = player.Show();
        foreach (string part in new[] { "nameInput = ", "passwordInput = ", "btnStart (button)", "btnFastStart (button)", "toggle (toggle off)" })
            Assert.Contains("WindRoot/WZQLoginPanel(Clone)/" + part, shown);
        // By four seconds the login panel has replaced the loading panel, with the agreement
        // toggle off.
        Assert.DoesNotContain("[Show] WindRoot/Loading3sPanel", shown);
        foreach (string file in new[] { "UserData.json", "RankingListData.json" })
            Assert.Equal(File.ReadAllText(Path.Combine(GameProcess.Root, "StreamingAssets", file)), File.ReadAllText(Path.Combine(dir, file)));
        // With no server, the connection failure is logged as an error, but nothing throws.
        Assert.Contains("[Error] 连接服务器失败", player.Output);
        Assert.DoesNotContain("[Exception]", player.Output);
    }

    [Fact]
    public void AgreementIsSavedAndAReturningPlayerMustAgreeFirst()
    {
        int port = GameProcess.FreePort();
        using var server = GameProcess.Server(port);
        // FirstLogin set to 1 makes this a returning player, who is stopped until the agreement is
        // accepted.
        string dir = GameProcess.NewDataDir(port, data => data["FirstLogin"] = 1);
        using var player = GameProcess.Player(dir);
        player.Send("wait 4");
        player.Send("click btnFastStart");
        player.ExpectShown("请同意协议后再进入游戏");
        player.Send("click btnYingSi");
        player.Expect("[OpenURL] http://privacy.example/");
        string file = Path.Combine(dir, "AllMsgData.json");
        foreach (string control in new[] { "btnTongYI", "toggle" })
        {
            // XieYi is reset to false before each click, so only the click under test can set it
            // again.
            File.WriteAllText(file, File.ReadAllText(file).Replace("\"XieYi\": true", "\"XieYi\": false"));
            player.Send("click " + control);
            player.Show();
            // The control name is passed as the assert message, so a failure tells which of the
            // two controls it was.
            Assert.True((bool)GameProcess.ReadJson(dir, "AllMsgData.json")["XieYi"], control);
        }
        // Agreed now, the start goes out: the blocked one before it had sent nothing.
        player.Send("click btnFastStart");
        server.Expect("-> 0/1");
        Assert.Single(Regex.Matches(server.Output, @"-> 0/[12]\b"));
        Assert.DoesNotContain("[Exception]", player.Output);
    }
}
