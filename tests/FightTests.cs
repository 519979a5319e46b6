/*
 * Runs fight scenarios end to end, with a server process and two player processes. FightPair
 * starts the server, quick-starts both players and reads each one's UserID. Unless told otherwise,
 * it also puts both into ranked matching and reads the colour lines. Tests drive the players with
 * typed commands, read their screens with show and check the server's printed lines after a Mark,
 * so only lines printed since then count. Move is the usual step: it waits for the mover's own
 * clock, taps a point twice and waits for the server's relay line for the mover's id.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Threading;
using Xunit;

/// <summary>
/// Two logged-in players on one server stand-in, matched by btnRank unless told not to;
/// the colour line tells who is black.
/// </summary>
public sealed class FightPair : IDisposable
{
    public readonly GameProcess Server, A, B;
    /// <summary>
    /// Black, White and their ids are only set by Meet; after FightPair(match: false) they stay
    /// null until a test calls it.
    /// </summary>
    public GameProcess Black, White;
    public string IdA, IdB, BlackId, WhiteId;

    public FightPair(string serverArgs = "", bool match = true)
    {
        int port = GameProcess.FreePort();
        Server = GameProcess.Server(port, serverArgs);
        // If any start, login or match step throws, the processes already started are disposed
        // before the exception goes on, because a half-built pair never reaches a using block's
        // Dispose.
        try
        {
            A = GameProcess.Player(GameProcess.NewDataDir(port));
            B = GameProcess.Player(GameProcess.NewDataDir(port));
            // Both players get their commands before either is awaited, so the two start up side
            // by side.
            foreach (GameProcess p in new[] { A, B })
            {
                p.Send("wait 4");
                p.Send("click btnFastStart");
            }
            foreach (GameProcess p in new[] { A, B })
            {
                p.Expect("UserID:", 40);
                p.ExpectShown("WZQHomePanel");
            }
            // The id is the digits after the first UserID: in each player's output, for example
            // UserID:10001 gives 10001.
            IdA = Regex.Match(A.Output, @"UserID:(\d+)").Groups[1].Value;
            IdB = Regex.Match(B.Output, @"UserID:(\d+)").Groups[1].Value;
            if (match)
            {
                A.Send("click btnRank");
                B.Send("click btnRank");
                Meet();
            }
        }
        catch
        {
            Dispose();
            throw;
        }
    }

    public void Meet()
    {
        // Both colour lines are awaited; a is checked for the black text, and b must then show the
        // opposite one, so two players shown the same colour fail here.
        string a = A.ExpectShown("fight_user_blackTx = 您执"), b = B.ExpectShown("fight_user_blackTx = 您执");
        bool aBlack = a.Contains("您执黑棋,先手");
        Assert.Contains(aBlack ? "您执白棋,后手" : "您执黑棋,先手", b);
        Black = aBlack ? A : B;
        White = aBlack ? B : A;
        BlackId = aBlack ? IdA : IdB;
        WhiteId = aBlack ? IdB : IdA;
    }

    // Waits for p's turn (its clock shows), taps point (i, j) twice and waits until the server relays the move.
    public void Move(GameProcess p, int i, int j)
    {
        // The mark is taken before the clock wait, so a relay line printed for an earlier move is
        // never matched.
        int mark = Server.Mark();
        Shown(p, @"fight_1_timeTx = \d");
        Tap(p, i, j);
        Server.Expect((p == Black ? BlackId : WhiteId) + " -> 3/2", 10, mark);
    }

    public static void Tap(GameProcess p, int i, int j)
    {
        // InvariantCulture keeps a dot as the decimal separator; point (2, 3) gives "tap -1.1
        // -0.9", with 0.2 between points starting from -1.5.
        string tap = string.Format(CultureInfo.InvariantCulture, "tap {0:0.0} {1:0.0}", -1.5 + 0.2 * i, -1.5 + 0.2 * j);
        p.Send(tap);
        p.Send(tap);
    }

    public static string Shown(GameProcess p, string pattern)
    {
        var clock = Stopwatch.StartNew();
        // Polls show every 300 ms and returns group 1 of the match, or an empty string when the
        // pattern has no group; after 15 s the assert fails with the player's whole output.
        for (; ; Thread.Sleep(300))
        {
            var m = Regex.Match(p.Show(), pattern);
            if (m.Success)
                return m.Groups[1].Value;
            Assert.True(clock.Elapsed.TotalSeconds < 15, "Never shown " + pattern + " in:\n" + p.Output);
        }
    }

    public string Since(int mark) => Server.Output.Substring(mark);

    /// <summary>
    /// Only the two players' outputs are checked, not the server's.
    /// </summary>
    public void NoExceptions() => Assert.DoesNotContain("[Exception]", A.Output + B.Output);

    public void Dispose()
    {
        // The players may be null when the constructor failed before starting them, while the
        // server is set before the try block.
        A?.Dispose();
        B?.Dispose();
        Server.Dispose();
    }
}

public class FightTests
{
    [Fact]
    public void MatchingBringsBothToTheFightWithEachOthersNamesAndOppositeColours()
    {
        using var two = new FightPair();
        two.Server.Expect(two.IdA + " -> 1/1");
        two.Server.Expect(two.IdB + " -> 1/1");
        // Each player must name itself as fight_1 and the opponent as fight_2 and show_B, with the
        // home panel gone.
        foreach (var (me, my, its) in new[] { (two.A, two.IdA, two.IdB), (two.B, two.IdB, two.IdA) })
        {
            string shown = me.Show();
            Assert.DoesNotContain("WZQHomePanel", shown);
            Assert.Contains("fight_1_nameTx = 棋手" + my, shown);
            Assert.Contains("fight_2_nameTx = 棋手" + its, shown);
            Assert.Contains("show_B_NameTx = 棋手" + its, shown);
        }
        two.NoExceptions();
    }

    [Fact]
    public void BlackMovesFirstFiveInARowWinsAndScoresAndTheResultClosesHome()
    {
        using var two = new FightPair();
        GameProcess black = two.Black, white = two.White;
        int mark = two.Server.Mark();
        // White taps before its turn; the show after it waits for white's reply to those taps, and
        // the assert below finds no white relay line since the mark.
        FightPair.Tap(white, 3, 9);
        white.Show();
        two.Move(black, 2, 3);
        Assert.DoesNotContain(two.WhiteId + " -> 3/2", two.Since(mark));
        // After black's move the turn passes: white's own clock runs and black's fight_1_timeTx is
        // empty.
        FightPair.Shown(white, @"fight_1_timeTx = \d");
        Assert.Matches(@"fight_1_timeTx = \r?\n", black.Show());

        // Black ends with column 2, rows 3 to 7, and white with row 9, columns 3 to 6; black's
        // fifth stone comes in the last pass, before white can reach five.
        for (int i = 3; i < 7; i++)
        {
            two.Move(white, i, 9);
            two.Move(black, 2, i + 1);
        }
        foreach (var (p, title, scord, gold, over) in new[] { (black, "胜利", 1025, 100, "您获胜了"), (white, "失败", 975, 0, "您输了") })
        {
            string shown = p.ExpectShown("over_txBiaoYu = " + title);
            Assert.Contains("over_txScord = " + scord, shown);
            Assert.Contains("over_txGold = " + gold, shown);
            Assert.Contains("gameOverTx = 游戏结束," + over, shown);
        }
        black.Send("click btnWinPanelClose");
        Assert.DoesNotContain("WZQFightPanel", black.ExpectShown("WZQHomePanel"));
        two.NoExceptions();
    }
}

public class FightClockTests
{
    [Fact]
    public void ThirtySecondsWithoutAMovePassTheTurn()
    {
        using var two = new FightPair();
        var clock = Stopwatch.StartNew();
        int mark = two.Server.Mark();
        // The black clock is read once and must already be between 15 and 30.
        int left = int.Parse(FightPair.Shown(two.Black, @"fight_1_timeTx = (\d+)"));
        Assert.InRange(left, 15, 30);
        FightPair.Shown(two.White, @"fight_2_timeTx = \d");

        // Black's 3/3 server line must come within 40 s of the mark and fit the count read: with
        // left 25 it must come 20 to 35 s after the stopwatch started.
        two.Server.Expect(two.BlackId + " -> 3/3", 40, mark);
        Assert.InRange(clock.Elapsed.TotalSeconds, left - 5, left + 10);
        two.White.ExpectShown("时间到,对手放弃了这一步,请开始您的回合。");
        // White's own clock restarts at 20 to 30 and white can then move, so the turn really
        // passed.
        FightPair.Shown(two.White, @"fight_1_timeTx = (2\d|30)");
        two.Move(two.White, 4, 5);
        two.NoExceptions();
    }
}

public class FightRequestTests
{
    [Fact]
    public void UndoAndDrawAreAskedRefusedAndGranted()
    {
        using var two = new FightPair();
        GameProcess black = two.Black, white = two.White;
        two.Move(black, 3, 5);
        black.Send("click btn_Fight_HuiQi");
        white.ExpectShown("huiQiPanelObj");
        white.Send("click btn_HuiQi_no");
        black.ExpectShown("对方拒绝了您的悔棋请求。");
        // A refusal closes the request panel on the asked side.
        Assert.DoesNotContain("huiQiPanelObj", white.Show());

        black.Send("click btn_Fight_HuiQi");
        white.ExpectShown("huiQiPanelObj");
        white.Send("click btn_HuiQi_Yes");
        // Black's stone is taken back on both boards: black, still black, moves again on that point.
        FightPair.Shown(black, @"fight_1_timeTx = \d");
        FightPair.Shown(white, @"fight_2_timeTx = \d");
        Assert.Contains("您执黑棋,先手", black.Show());
        Assert.Contains("您执白棋,后手", white.Show());
        two.Move(black, 3, 5);
        two.Move(white, 7, 7);

        // The draw is asked by white, refused once, then granted; both results keep the score at
        // 1000.
        white.Send("click btn_Fight_QiuHe");
        black.ExpectShown("heQiPanel");
        black.Send("click btn_heqi_no");
        white.ExpectShown("对方拒绝了您的和棋请求。");
        white.Send("click btn_Fight_QiuHe");
        black.ExpectShown("heQiPanel");
        black.Send("click btn_heqi_yes");
        foreach (GameProcess p in new[] { black, white })
        {
            string shown = p.ExpectShown("over_txBiaoYu = 平局");
            Assert.Contains("gameOverTx = 游戏结束,双方和棋", shown);
            Assert.Contains("over_txScord = 1000", shown);
        }
        two.NoExceptions();
    }

    [Fact]
    public void ChatGoesBothWaysAndQuittingGivesTheOtherTheWin()
    {
        using var two = new FightPair();
        two.A.Send("type chatField 你好");
        two.A.Send("click btnSendMsg");
        // The receiver shows the text inside chatObj, and the sender's chatField is emptied after
        // sending.
        Assert.Contains("chatObj", two.B.ExpectShown("chatTx = 你好"));
        Assert.Matches(@"chatField = \r?\n", two.A.Show());
        two.B.Send("type chatField 收到");
        two.B.Send("click btnSendMsg");
        two.A.ExpectShown("chatTx = 收到");
        // From the mark on, A sends with an empty field and then quits; the server must print A's
        // 3/12 line and no 3/9 line at all.
        int mark = two.Server.Mark();
        two.A.Send("click btnSendMsg");
        two.A.Send("click btn_Fight_Quit");
        two.Server.Expect(two.IdA + " -> 3/12", 10, mark);
        Assert.DoesNotContain("-> 3/9", two.Since(mark));

        // The one who stayed gets the same result as a five in a row, 1025 and 100 gold, and the
        // one who quit lands on home.
        string shown = two.B.ExpectShown("gameOverTx = 对手已离开,您获胜了");
        Assert.Contains("over_txBiaoYu = 胜利", shown);
        Assert.Contains("over_txScord = 1025", shown);
        Assert.Contains("over_txGold = 100", shown);
        Assert.DoesNotContain("WZQFightPanel", two.A.ExpectShown("WZQHomePanel"));
        two.NoExceptions();
    }
}

public class FightRoomTests
{
    [Fact]
    public void ForbiddenMovesShowAndBlackSixInARowDoesNotWin()
    {
        using var two = new FightPair("--jinshou");
        Assert.Contains("jingShowTx = 禁手:开", two.Black.Show());
        Assert.Contains("jingShowTx = 禁手:开", two.White.Show());
        int mark = two.Server.Mark();
        // Black plays row 5 at 3, 4, 5, 7, 8 and then 6, so its only run of five or more is the
        // six from 3 to 8; white stops at four, 3 to 6, then plays 9 and 10.
        int[] blacks = { 3, 4, 5, 7, 8, 6 }, whites = { 3, 4, 5, 6, 9, 10 };
        for (int k = 0; k < 6; k++)
        {
            two.Move(two.Black, blacks[k], 5);
            two.Move(two.White, whites[k], 9);
        }
        // No 3/4 line since the mark and no win panel, while white's move after black's sixth
        // stone was still relayed, so the game went on.
        Assert.DoesNotContain("-> 3/4", two.Since(mark));
        Assert.DoesNotContain("uiWinPanel", two.Black.Show());
        two.NoExceptions();
    }

    [Fact]
    public void RoomKeyJoinsTheOtherPlayerShortKeySendsNothingAndClosingReleasesTheKey()
    {
        using var two = new FightPair("", false);
        two.A.Send("click btnKaiFangRank");
        two.A.Send("click btnCreateRoom");
        // The key is read as exactly six digits; closing the room gives A's 1/5 server line.
        string released = FightPair.Shown(two.A, @"open_KeyTx = (\d{6})\r?\n");
        two.A.Send("click btnClose");
        two.Server.Expect(two.IdA + " -> 1/5");

        // 12345 is not sent; the released key is, and finds no room.
        int mark = two.Server.Mark();
        two.B.Send("click btnKaiFangRank");
        two.B.Send("click btnJoinRoom");
        two.B.Send("type inputKey 12345");
        two.B.Send("click btnYesJoin");
        two.B.Send("type inputKey " + released);
        two.B.Send("click btnYesJoin");
        // Exactly one 1/6 line from B after the mark shows the five-digit key was not sent.
        two.Server.Expect(two.IdB + " -> 1/6", 10, mark);
        Assert.Single(Regex.Matches(two.Since(mark), "-> 1/6"));
        two.B.Send("wait 0.5");
        // The key input is still shown half a second later, since the released key found no room.
        Assert.Contains("inputKey", two.B.Show());

        two.A.Send("click btnKaiFangRank");
        two.A.Send("click btnCreateRoom");
        two.B.Send("type inputKey " + FightPair.Shown(two.A, @"open_KeyTx = (\d{6})\r?\n"));
        two.B.Send("click btnYesJoin");
        two.Meet();
        two.NoExceptions();
    }
}
