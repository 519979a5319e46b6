/*
 * Calls the game's managers directly in this process with fixed inputs, and reads the outcomes
 * from return values, audio source volumes and the fixture's record of sent messages.
 */
using System.Linq;
using Protocol.Dto.AccountDto;
using UnityEngine;
using Xunit;

/// <summary>
/// The rank bands, the gold text and queue, and the saved volumes reaching the
/// sound. In the "Game" collection: DWManager reads the engine's paths, AudioManager is shared.
/// </summary>
[Collection("Game")]
public class RulesTests
{
    private readonly GameFixture game;

    public RulesTests(GameFixture game)
    {
        this.game = game;
    }

    [Fact]
    public void RankBandsChangeAtTheirEdges()
    {
        // Each band is checked at both edges: 1499 still gets the first name and 1500 the next,
        // with each band spanning 500 points up to 3500.
        var bands = new (int, string)[] { (0, "白银棋手"), (1499, "白银棋手"), (1500, "黄金棋手"), (1999, "黄金棋手"),
            (2000, "铂金棋手"), (2499, "铂金棋手"), (2500, "钻石棋手"), (2999, "钻石棋手"), (3000, "大师棋手"),
            (3499, "大师棋手"), (3500, "王者巅峰") };
        foreach (var (scord, name) in bands)
            Assert.Equal(name, DWManager.Instance.GetDWStr(scord));
    }

    [Fact]
    public void GoldTextShowsHundredMillionsAloneOrElseTheOnes()
    {
        var gold = new GoldManager();
        // Any hundred-millions count hides the ones: goldTwo 3 with goldOne 500 shows only 3亿.
        Assert.Equal("3亿", gold.GetGoldStrByUserData(new UserDataDto { goldOne = 500, goldTwo = 3 }));
        Assert.Equal("500", gold.GetGoldStrByUserData(new UserDataDto { goldOne = 500, goldTwo = 0 }));
    }

    [Fact]
    public void GoldQueueDropsNothingWonAndGivesFirstInFirstOut()
    {
        var gold = new GoldManager();
        foreach (int amount in new[] { 0, 30, -5, 70 })
            gold.AddGoldShowPanel(amount);
        // Zero and negative amounts are not queued, so 30 and 70 come out in order and the empty
        // queue then yields 0.
        Assert.Equal(new[] { 30, 70, 0 }, new[] { gold.GetGoldCount(), gold.GetGoldCount(), gold.GetGoldCount() });
    }

    [Fact]
    public void SavedVolumesReachMusicEffectAndButtonSources()
    {
        AllMsgData saved = AllGameMsgManager.Instance.Read();
        AllMsgData data = AllGameMsgManager.Instance.Read();
        data.BgValue = 50;
        data.FbxValue = 20;
        data.BtnValue = 0;
        // The changed settings are written only long enough for RefreshVolume to read them; the
        // saved settings go back before the sources are checked.
        AllGameMsgManager.Instance.Write(data);
        MonoSingleton<AudioManager>.Instance.RefreshVolume();
        AllGameMsgManager.Instance.Write(saved);

        var sources = MonoSingleton<AudioManager>.Instance.gameObject.components.OfType<AudioSource>().ToList();
        // Settings out of 100 become volumes: 50 gives 0.5, 20 gives 0.2, and 0 mutes the button
        // source.
        Assert.Equal(new[] { 0.5f, 0.2f, 0f }, sources.Select(s => s.volume));
        // This reapplies the restored settings, so later tests in the collection get the saved
        // volumes.
        MonoSingleton<AudioManager>.Instance.RefreshVolume();
    }

    [Fact]
    public void OfflineTellsTheServerWhichUserLeft()
    {
        Singleton<UserDataManager>.Instance.SetUserDataDto(new UserDataDto { id = 10001 });
        // The result is discarded, so the single message asserted below is the one UserOffline
        // sends.
        game.Sent();
        Singleton<UserDataManager>.Instance.UserOffline();
        Protocol.NetMessage sent = Assert.Single(game.Sent());
        Assert.Equal(10001, Assert.IsType<UserOfflineDataDto>(sent.value).id);
    }
}
