/*
 * Runs a player process and a server process on a free port for each test, sends the player
 * scripted wait, click, type and quit commands, and checks four things: the player's output, what
 * it shows, the server's log, and the JSON files left in the player's data folder. LoggedIn is the
 * shared route past quick start. The tests build accounts with it and then reuse, retype,
 * duplicate or strand them.
 */
using System.IO;
using System.Threading;
using Xunit;

/// <summary>
/// Network, login and the server stand-in, driven as a user does.
/// </summary>
public class LoginTests
{
    /// <summary>Starts a player on a fresh folder, quick-starts it and waits for its user data.</summary>
    public static GameProcess LoggedIn(int port, out string dir)
    {
        dir = GameProcess.NewDataDir(port);
        var player = GameProcess.Player(dir);
        // Four seconds lets the loading panel give way to the login panel, as StartTests checks
        // after one plus three seconds.
        player.Send("wait 4");
        player.Send("click btnFastStart");
        player.Expect("UserID:", 30);
        return player;
    }

    [Fact]
    public void QuickStartCreatesAnAccountAndReturningPlayerLogsInWithIt()
    {
        int port = GameProcess.FreePort();
        using var server = GameProcess.Server(port);
        string dir;
        using (var player = LoggedIn(port, out dir))
        {
            player.ExpectShown("WZQHomePanel");
            server.Expect("#1 -> 0/1");
            player.Send("quit");
            Assert.True(player.WaitForExit(10));
        }
        // These files are read after the player has quit, so they hold what it saved: account
        // 10001, a six-digit password and FirstLogin set to 1.
        var saved = GameProcess.ReadJson(dir, "UserData.json");
        Assert.Equal("10001", (string)saved["UserName"]);
        Assert.Matches("^[0-9]{6}$", (string)saved["Password"]);
        Assert.Equal(1, (int)GameProcess.ReadJson(dir, "AllMsgData.json")["FirstLogin"]);

        using var again = GameProcess.Player(dir);
        again.Send("wait 4");
        // FirstLogin is 1 now, so the agreement toggle must be ticked before the start goes out,
        // as StartTests shows.
        again.Send("click toggle");
        again.Send("click btnFastStart");
        again.Expect("UserID:10001", 30);
        server.Expect("#2 -> 0/2");
        // No account 10002 appears in the server log, so the second start reused the saved account
        // rather than creating another.
        Assert.DoesNotContain("10002", server.Output);
    }

    [Fact]
    public void TypedAccountLogsInOnlyWithTheRightPassword()
    {
        int port = GameProcess.FreePort();
        using var server = GameProcess.Server(port);
        string first, dir;
        using (LoggedIn(port, out first))
        {
        }
        string password = (string)GameProcess.ReadJson(first, "UserData.json")["Password"];
        // Another player's saved account (10002): typing 10001's pair logs in as 10001.
        using (LoggedIn(port, out dir))
        {
        }
        // The file is kept as raw text so the failed attempt below can be shown not to rewrite it.
        string saved = File.ReadAllText(Path.Combine(dir, "UserData.json"));
        using var player = GameProcess.Player(dir);
        player.Send("wait 4");
        player.Send("click toggle");
        player.Send("type nameInput 10001");
        // The wrong password is chosen to differ from the real one: a real 000000 gets 111111, and
        // anything else gets 000000.
        player.Send("type passwordInput " + (password == "000000" ? "111111" : "000000"));
        // Both expects below search from this mark, so nothing logged before the typed login can
        // satisfy them.
        int mark = player.Mark();
        player.Send("click btnStart");
        player.Expect("登录失败...", 30, mark);
        player.Send("wait 1");
        Assert.Equal(saved, File.ReadAllText(Path.Combine(dir, "UserData.json")));

        player.Send("type passwordInput " + password);
        player.Send("click btnStart");
        player.Expect("UserID:10001", 30, mark);
        player.ExpectShown("WZQHomePanel");
        var now = GameProcess.ReadJson(dir, "UserData.json");
        Assert.Equal("10001", (string)now["UserName"]);
        Assert.Equal(password, (string)now["Password"]);
    }

    [Fact]
    public void AccountOnlineElsewhereIsKickedAndTheSecondStartSucceeds()
    {
        int port = GameProcess.FreePort();
        using var server = GameProcess.Server(port);
        string first;
        using var holder = LoggedIn(port, out first);
        string dir = GameProcess.NewDataDir(port);
        // Copying the first folder's account makes the second player start as 10001 while the
        // holder is still online.
        File.Copy(Path.Combine(first, "UserData.json"), Path.Combine(dir, "UserData.json"));
        using var second = GameProcess.Player(dir);
        second.Send("wait 4");
        second.Send("click btnFastStart");
        second.Expect("用户已经在线", 30);
        holder.ExpectShown("账号在别处登录", 10);
        Assert.True(holder.WaitForExit(10));

        second.Send("click btnFastStart");
        second.Expect("UserID:10001", 30);
    }

    [Fact]
    public void ReconnectCycleRetriesWarnsAndQuitsUnlessTheServerComesBack()
    {
        int lonelyPort = GameProcess.FreePort();
        using var lonely = GameProcess.Player(GameProcess.NewDataDir(lonelyPort));
        int latePort = GameProcess.FreePort();
        using var late = GameProcess.Player(GameProcess.NewDataDir(latePort));
        int dropPort = GameProcess.FreePort();
        // This server is not in a using because it is disposed by hand, which drops the logged-in
        // player.
        var dropServer = GameProcess.Server(dropPort);
        using var dropped = LoggedIn(dropPort, out _);
        dropServer.Dispose();

        // After 16 seconds the late player's server appears and the dropped player's server
        // returns on its old port, while the lonely player's port never gets a server.
        Thread.Sleep(16000);
        using var lateServer = GameProcess.Server(latePort);
        lateServer.Expect("-> 0/5", 10);
        using var backServer = GameProcess.Server(dropPort);
        backServer.Expect("-> 0/5", 10);

        // The notice comes at the 29th second without a reply, the quit at the 60th.
        lonely.ExpectShown("网络断开,尝试重连中", 25);
        Assert.False(lonely.WaitForExit(15));
        lonely.ExpectShown("重连失败", 35);
        Assert.True(lonely.WaitForExit(10));
        Assert.DoesNotContain("重连失败", late.Show());
        Assert.DoesNotContain("重连失败", dropped.Show());
    }

    [Fact]
    public void ServerAddressThatDoesNotMatchQuits()
    {
        int port = GameProcess.FreePort();
        string dir = GameProcess.NewDataDir(port, data => data["ServerIP"] = "localhost");
        using var player = GameProcess.Player(dir);
        player.Expect("连接服务器失败", 30);
        using var server = GameProcess.Server(port);
        // A server on the player's port logs an entry within 20 seconds, yet the player still
        // shows the failure notice and exits.
        server.Expect("-> 0/5", 20);
        // LostGame's notice replaces 服务器IP异常 in the same frame.
        player.ExpectShown("重连失败", 5);
        Assert.True(player.WaitForExit(10));
    }
}
