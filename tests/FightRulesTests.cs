using System.Collections.Generic;
using System.Reflection;
using Protocol.Dto.AccountDto;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Dto = Protocol.Dto.CheckDto.CheckDto;

/// <summary>
/// WQZControl's pushed moves and undo, FightHandler's subcodes.
/// </summary>
[Collection("Game")]
public class FightRulesTests : System.IDisposable
{
    private const int Me = 10001, Other = 10002;
    private readonly GameFixture game;
    private readonly GameObject board = new GameObject("board"), dian = new GameObject("dian");
    private readonly List<string> seen = new List<string>();
    private readonly FightHandler handler = new FightHandler();

    public FightRulesTests(GameFixture game)
    {
        this.game = game;
        // DebugLog's panel, text and coroutine owner, which GameStartManager.Init sets in the player.
        if (GameStartManager.GoPanel == null)
        {
            GameStartManager.GoPanel = new GameObject("Gobug");
            BindingFlags flags = BindingFlags.NonPublic | BindingFlags.Static;
            typeof(GameStartManager).GetField("goTx", flags).SetValue(null, new GameObject("showTx").AddComponent<Text>());
            typeof(GameStartManager).GetField("mono", flags).SetValue(null, MonoSingleton<AudioManager>.Instance);
        }
    }

    // Leaves this client black, as BoardTests' pushed white move expects.
    public void Dispose()
    {
        WQZData.Instance.SetBlackID(WQZData.Instance.GetUserID());
        WQZControl.Instance.StartFight();
        WQZControl.playTownDown -= Town;
        WQZControl.onFightValueChange -= Value;
    }

    private void Town(int index) => seen.Add("town " + index);

    private void Value(bool isFight) => seen.Add("fight " + isFight);

    // A new match begun as the server begins it, this player black or white.
    private void Begin(bool black)
    {
        WQZControl.Instance.Close();
        seen.Clear();
        WQZControl.playTownDown -= Town;
        WQZControl.playTownDown += Town;
        WQZControl.onFightValueChange -= Value;
        WQZControl.onFightValueChange += Value;
        WQZControl.Instance.Start(board.transform, new GameObject("biao"), dian, new List<GameObject>());
        // Only this test listens: the fight window that Start opens would act on the events too.
        Singleton<UIManagerTools>.Instance.CloseWZQFightPanel();
        WQZUserCenter.Instance.Init(new UserDataDto { id = Me });
        var list = new UserListDataDto { blackId = black ? Me : Other };
        handler.OnReceive(Fight.GetFightChessUserId, list);
        Assert.Equal(new[] { "town " + (black ? 0 : 1) }, seen);
        Assert.Equal(black, WQZControl.Instance.GetIsFight());
        seen.Clear();
        game.Sent();
    }

    private static Vector3 P(int i, int j) => new Vector3(-1.5f + 0.2f * i, -1.5f + 0.2f * j, 0);

    private void Pushed(ChessPiecesType type, int i, int j) => handler.OnReceive(Fight.ProgressChessInfo, new Dto((int)type, P(i, j).x, P(i, j).y, 0));

    private static int Can(int i, int j) => Singleton<CheckerboardManager>.Instance.CheckNowPosIsCanDownChess(P(i, j));

    [Fact]
    public void UndoKeepsTheColourFlipsTheTurnAndTakesBackTheLastStone()
    {
        foreach (bool black in new[] { true, false })
        {
            // Stones at (4, 5) then (5, 6): black places first, white second.
            Begin(black);
            ChessPiecesType mine = black ? ChessPiecesType.Black : ChessPiecesType.White;
            if (!black)
                Pushed(ChessPiecesType.Black, 4, 5);
            Singleton<PlayerManager>.Instance.PlayChess(P(black ? 4 : 5, black ? 5 : 6), mine);
            Singleton<PlayerManager>.Instance.PlayChess(P(black ? 4 : 5, black ? 5 : 6), mine);
            if (black)
                Pushed(ChessPiecesType.White, 5, 6);
            Assert.Equal(black, WQZControl.Instance.GetIsFight());
            seen.Clear();

            // One undo in each branch: the turn flips, the colour stays, the last stone goes.
            WQZControl.Instance.ZhiXingHuiQi();
            Assert.Equal(!black, WQZControl.Instance.GetIsFight());
            Assert.Equal(1, Can(5, 6));
            Assert.Equal(0, Can(4, 5));
            WQZControl.Instance.ZhiXingHuiQi();
            Assert.Equal(black, WQZControl.Instance.GetIsFight());
            Assert.Equal(1, Can(4, 5));
            string town = "town " + (black ? 0 : 1);
            Assert.Equal(new[] { town, town }, seen);
        }
    }

    [Fact]
    public void FightHandlerSkipsAPushedMoveOfTheOwnColourAndPlacesTheOpponents()
    {
        Begin(false);
        Pushed(ChessPiecesType.White, 4, 5);
        Assert.Equal(0, board.transform.childCount);
        Assert.Equal(1, Can(4, 5));
        Assert.False(WQZControl.Instance.GetIsFight());

        // The opponent's move is placed with the red mark above it and passes the turn.
        Pushed(ChessPiecesType.Black, 4, 5);
        Assert.StartsWith("ChessBlack", board.transform.GetChild(0).gameObject.name);
        Assert.Equal(0, Can(4, 5));
        Assert.Equal(new Vector3(P(4, 5).x, P(4, 5).y + 0.07f, 0), dian.transform.position);
        Assert.True(WQZControl.Instance.GetIsFight());
        Assert.Equal(new[] { "fight True" }, seen);
    }
}
