// Stand-in for the game's real server: one match between two connections. The clients keep the
// board; the server tells who is black, relays what one player does to the other and scores the end.
using System.Collections.Generic;
using Protocol.Dto.AccountDto;

public class Game
{
    private readonly Session[] sessions;
    private readonly User[] users;
    private readonly int black;
    private readonly bool jinShow;

    public Game(Session a, Session b, int black, bool jinShow)
    {
        sessions = new Session[] { a, b };
        users = new User[] { a.user, b.user };
        this.black = black;
        this.jinShow = jinShow;
    }

    public void Handle(Session s, int sub, object value)
    {
        int me = sessions[0] == s ? 0 : 1;
        Session other = sessions[1 - me];
        switch (sub)
        {
            case Fight.GetFightChessUserId:
                {
                    UserListDataDto list = new UserListDataDto();
                    list.blackId = users[black].data.id;
                    list.users = new List<UserDataDto> { users[0].data, users[1].data };
                    s.Send(MainPack.Fight, Fight.JinShow, jinShow);
                    s.Send(MainPack.Fight, Fight.GetFightChessUserId, list);
                    break;
                }
            case Fight.ProgressChessInfo:
            case Fight.NullChessInfo:
            case Fight.HuiQi:
            case Fight.HuiQiAnswer:
            case Fight.QiuHe:
            case Fight.Chat:
                other.Send(MainPack.Fight, sub, value);
                break;
            case Fight.QiuHeAnswer:
                other.Send(MainPack.Fight, sub, value);
                if ((bool)value)
                {
                    End();
                    SendBoth(Fight.GameOver, 0);
                }
                break;
            case Fight.GameOver:
                {
                    // The winning colour: 1 black, 2 white.
                    int colour = (int)value;
                    End();
                    Score(colour == 1 ? black : 1 - black);
                    SendBoth(Fight.GameOver, colour);
                    break;
                }
            case Fight.GAME_LEAVE:
                Leave(s);
                break;
        }
    }

    /// <summary>
    /// The player leaves a running game (by GAME_LEAVE, going offline or closing): a loss.
    /// </summary>
    public void Leave(Session s)
    {
        int me = sessions[0] == s ? 0 : 1;
        End();
        Score(1 - me);
        sessions[1 - me].Send(MainPack.Fight, Fight.GAME_LEAVE, null);
    }

    private void End()
    {
        sessions[0].game = null;
        sessions[1].game = null;
    }

    private void Score(int winner)
    {
        users[winner].data.scord += 25;
        users[winner].data.goldOne += 100;
        users[1 - winner].data.scord -= 25;
        for (int i = 0; i < 2; i++)
        {
            sessions[i].Send(MainPack.Rank, Rank.GetUserData, users[i].data);
        }
    }

    private void SendBoth(int sub, object value)
    {
        sessions[0].Send(MainPack.Fight, sub, value);
        sessions[1].Send(MainPack.Fight, sub, value);
    }
}
