/*
 * Checks the board of a five-in-a-row game by passing tap positions to PlayerManager.PlayChess and
 * then reading the stones put under a board object, the place of the mark object biao, the five
 * win marks and the Fight messages recorded by the shared GameFixture. xUnit builds a new instance
 * for each test, so the constructor's Reset gives each test a fresh match, and tests that need
 * several matches call Reset again. Points are named by grid index through P, and Place taps one
 * point twice, as a stone needs. Being in the Game collection, these tests share one GameFixture,
 * and xUnit runs them one at a time with the collection's other classes.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Protocol;
using UnityEngine;
using Xunit;
using Dto = Protocol.Dto.CheckDto.CheckDto;

/// <summary>
/// The board rules, through PlayerManager.PlayChess as WQZControl.Update calls it and
/// ChessPiecesManager as the program joins them.
/// </summary>
[Collection("Game")]
public class BoardTests
{
    private const ChessPiecesType B = ChessPiecesType.Black, W = ChessPiecesType.White;
    private readonly GameFixture game;
    private GameObject board, biao;
    private List<GameObject> dians;

    public BoardTests(GameFixture game)
    {
        this.game = game;
        Reset();
    }

    // A new match: the board emptied, fresh marks and stone parent.
    private void Reset()
    {
        WQZControl.Instance.Close();
        // Removing before adding keeps exactly one Ignore subscribed however many times Reset
        // runs; removing a handler that is not subscribed does nothing.
        WQZControl.onFightValueChange -= Ignore;
        WQZControl.onFightValueChange += Ignore;
        board = new GameObject("board");
        biao = new GameObject("biao");
        dians = Enumerable.Range(0, 5).Select(i => new GameObject("dian" + i)).ToList();
        // The win marks start hidden so the win tests can see a five turn all of them on.
        dians.ForEach(d => d.SetActive(false));
        WQZControl.Instance.Start(board.transform, biao, new GameObject("dian"), dians);
        // Each match starts with forbidden moves off; JoinSix turns them on when asked, and
        // without this a test's setting would carry into the next match.
        Singleton<ChessPiecesManager>.Instance.SetJingShow(false);
        Singleton<PlayerManager>.Instance.Init();
        // The tests read game.Sent() as what was sent since its last read, so this read leaves
        // each match starting with nothing pending.
        game.Sent();
    }

    private static void Ignore(bool isFight)
    {
    }

    /// <summary>
    /// Grid index to board point, 0.2 apart from -1.5: P(0, 0) is (-1.5, -1.5), P(2, 4) is (-1.1,
    /// -0.7) and P(14, 14) is (1.3, 1.3).
    /// </summary>
    private static Vector3 P(int i, int j)
    {
        return new Vector3(-1.5f + 0.2f * i, -1.5f + 0.2f * j, 0);
    }

    private static void Tap(float x, float y, ChessPiecesType type)
    {
        Singleton<PlayerManager>.Instance.PlayChess(new Vector3(x, y, 0), type);
    }

    /// <summary>
    /// The first tap only moves the mark to the point; the second tap at the same point places the
    /// stone.
    /// </summary>
    private static void Place(int i, int j, ChessPiecesType type)
    {
        Tap(P(i, j).x, P(i, j).y, type);
        Tap(P(i, j).x, P(i, j).y, type);
    }

    private static int Can(Vector3 pos)
    {
        return Singleton<CheckerboardManager>.Instance.CheckNowPosIsCanDownChess(pos);
    }

    /// <summary>
    /// The value of each Fight.GameOver message sent since the last read, as an int; reading clears
    /// them.
    /// </summary>
    private List<int> GameOvers()
    {
        return game.Sent().Where(m => m.opCode == MainPack.Fight && m.subCode == Fight.GameOver).Select(m => (int)m.value).ToList();
    }

    [Fact]
    public void TapMapsToNearestPointAndSecondTapPlaces()
    {
        // 1.45 lies 14.75 steps from -1.5, so its nearest index is 15, past the last point 14;
        // -1.7 is a step below index 0. Neither tap moves the mark or places a stone.
        Tap(1.45f, 0, B);
        Tap(1.45f, 0, B);
        Tap(0, -1.7f, B);
        Assert.Equal(0, board.transform.childCount);
        Assert.Equal(new Vector3(0, 0, 0), biao.transform.localPosition);
        // (-1, -1, 0) is the off-board answer: -1.62 is 0.6 steps below index 0, so its nearest
        // index is -1.
        Assert.Equal(new Vector3(-1, -1, 0), Singleton<CheckerboardManager>.Instance.ComputeDownChessPiecesPos(new Vector3(-1.62f, 1.2f, 0)));

        // The indices are 0.25 and 14.3 steps, rounding to P(0, 14); the next tap is 14.45 and
        // -0.35 steps, giving P(14, 0).
        Tap(-1.45f, 1.36f, B);
        Assert.Equal(P(0, 14), biao.transform.localPosition);
        Tap(1.39f, -1.57f, B);
        Assert.Equal(P(14, 0), biao.transform.localPosition);
        Tap(P(2, 4).x + 0.06f, P(2, 4).y - 0.07f, B);
        Assert.Equal(P(2, 4), biao.transform.localPosition);
        Assert.Equal(0, board.transform.childCount);
        Assert.Empty(game.Sent());

        // This tap is away from the first one but nearest the same point, so a placement is
        // decided by the snapped point, not the raw position.
        Tap(P(2, 4).x - 0.05f, P(2, 4).y + 0.08f, B);
        Assert.Equal(1, board.transform.childCount);
        Transform stone = board.transform.GetChild(0);
        Assert.StartsWith("ChessBlack", stone.gameObject.name);
        Assert.Equal(P(2, 4), stone.localPosition);
        Dto sent = (Dto)game.Sent().Single(m => m.opCode == MainPack.Fight && m.subCode == Fight.ProgressChessInfo).value;
        // The move sent carries the grid point's coordinates, not the tapped ones.
        Assert.Equal(new[] { P(2, 4).x, P(2, 4).y }, new[] { sent.x, sent.y });

        Place(9, 3, W);
        Assert.StartsWith("ChessWhite", board.transform.GetChild(1).gameObject.name);
        Assert.Equal(P(9, 3), board.transform.GetChild(1).localPosition);
    }

    [Fact]
    public void PointIsFreeTakenOrNoPoint()
    {
        Place(7, 7, B);
        game.Sent();
        Assert.Equal(0, Can(P(7, 7)));
        Assert.Equal(1, Can(P(7, 8)));
        // The check takes exact grid coordinates: 0.05 off a free point gives -1, though a tap
        // there would snap to it.
        Assert.Equal(-1, Can(new Vector3(P(7, 8).x + 0.05f, P(7, 8).y, 0)));
        Assert.Equal(-1, Can(new Vector3(-1.7f, 0, 0)));
        // 1.5 is index 15, one past the last point.
        Assert.Equal(-1, Can(new Vector3(1.5f, 0, 0)));

        // The opponent's move comes back from the server with the same floats.
        byte[] frame = MessageCodec.Encode(MainPack.Fight, Fight.ProgressChessInfo, new Dto(2, P(7, 8).x, P(7, 8).y, 0));
        game.Server.Write(frame, 0, frame.Length);
        // Waits up to 250 × 20 ms, five seconds, for the opponent's stone, pumping
        // NetMsgCenter.OnFixedUpdate by hand each time.
        for (int k = 0; k < 250 && board.transform.childCount < 2; k++)
        {
            Thread.Sleep(20);
            MonoSingleton<NetMsgCenter>.Instance.OnFixedUpdate();
        }
        Assert.Equal(2, board.transform.childCount);
        Assert.Equal(0, Can(P(7, 8)));

        // Both points are taken, so the taps add no stone and send no move.
        Place(7, 8, B);
        Place(7, 7, W);
        Assert.Equal(2, board.transform.childCount);
        Assert.Empty(game.Sent());
    }

    [Fact]
    public void FiveInAnyDirectionWinsFourDoesNot()
    {
        int[,] dirs = { { 1, 0 }, { 0, 1 }, { 1, 1 }, { 1, -1 } };
        for (int d = 0; d < 4; d++)
        {
            Reset();
            ChessPiecesType type = d % 2 == 0 ? B : W;
            // Odd directions place the middle stone last, so the five is found from a stone inside
            // the line as well as from one at its end.
            int[] order = d % 2 == 0 ? new[] { 0, 1, 2, 3, 4 } : new[] { 0, 1, 3, 4, 2 };
            List<Vector3> line = order.Select(k => P(2 + k * dirs[d, 0], 4 + k * dirs[d, 1])).ToList();
            for (int k = 0; k < 4; k++)
            {
                Place(2 + order[k] * dirs[d, 0], 4 + order[k] * dirs[d, 1], type);
                // The opponent's four stones sit at (10..13, 0): four cannot make five, and none
                // touches a tested line; the anti-diagonal's line ends at (6, 0).
                Place(10 + k, 0, type == B ? W : B);
            }
            Assert.Empty(GameOvers());
            Assert.All(dians, m => Assert.False(m.activeSelf));

            Place(2 + order[4] * dirs[d, 0], 4 + order[4] * dirs[d, 1], type);
            Assert.Equal(new[] { (int)type }, GameOvers());
            Assert.All(dians, m => Assert.True(m.activeSelf));
            foreach (Vector3 p in line)
                Assert.Contains(dians, m => m.transform.position == new Vector3(p.x, p.y + 0.07f, 0));
        }
    }

    // Three and two stones on row 7 joined by a sixth at (6, 7); the answer is what GameOver sent.
    private List<int> JoinSix(ChessPiecesType type, bool jinshow)
    {
        Reset();
        Singleton<ChessPiecesManager>.Instance.SetJingShow(jinshow);
        // The gap at column 6 keeps these five stones from making five in a row; the stone at (6,
        // 7) then makes six, from column 3 to 8.
        foreach (int i in new[] { 3, 4, 5, 7, 8 })
            Place(i, 7, type);
        Assert.Empty(GameOvers());
        Place(6, 7, type);
        return GameOvers();
    }

    [Fact]
    public void ForbiddenMovesStopOnlyBlackLongerThanFive()
    {
        // White's six still wins with forbidden moves on, and a win mark lands on the joining
        // stone.
        Assert.Equal(new[] { 2 }, JoinSix(W, true));
        Assert.Contains(dians, m => m.transform.position == new Vector3(P(6, 7).x, P(6, 7).y + 0.07f, 0));
        Assert.Equal(new[] { 1 }, JoinSix(B, false));

        // Black's exactly five still wins with forbidden moves on.
        JoinSix(B, true);
        for (int j = 3; j < 7; j++)
            Place(12, j, B);
        Assert.Empty(GameOvers());
        // Rows 3 to 7 of column 12 make exactly five, and (12, 7) is three empty points from the
        // row-7 six, so a GameOver of 1 can only come from this five.
        Place(12, 7, B);
        Assert.Equal(new[] { 1 }, GameOvers());
    }
}
