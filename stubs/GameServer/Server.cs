// Stand-in for the game's real server: accounts, online state, user data, ranking, matching,
// rooms and boxes. Every message is handled under one lock around this state.
using System;
using System.Collections.Generic;
using System.Linq;
using Protocol;
using Protocol.Dto.AccountDto;

/// <summary>
/// One registered account and its game data.
/// </summary>
public class User
{
    public string account;
    public string password;
    public UserDataDto data;
    /// <summary>
    /// The connection the account is online on, or null.
    /// </summary>
    public Session session;
}

public class Server
{
    private readonly object stateLock = new object();
    private readonly Random random = new Random();
    private readonly bool jinShow;
    private readonly Dictionary<string, User> users = new Dictionary<string, User>();
    private readonly List<Session> waiting = new List<Session>();
    private readonly Dictionary<int, Session> rooms = new Dictionary<int, Session>();
    private int nextId = 10001;

    public Server(bool jinShow)
    {
        this.jinShow = jinShow;
    }

    public void Handle(Session s, NetMessage msg)
    {
        lock (stateLock)
        {
            Console.WriteLine("[Server] " + s.Name + " -> " + msg.opCode + "/" + msg.subCode);
            switch (msg.opCode)
            {
                case MainPack.Login:
                    OnLogin(s, msg.subCode, msg.value);
                    break;
                case MainPack.Rank:
                    OnRank(s, msg.subCode);
                    break;
                case MainPack.Match:
                    OnMatch(s, msg.subCode, msg.value);
                    break;
                case MainPack.GameHall:
                    OnGameHall(s, msg.subCode, msg.value);
                    break;
                case MainPack.Fight:
                    if (s.game != null)
                    {
                        s.game.Handle(s, msg.subCode, msg.value);
                    }
                    break;
            }
        }
    }

    public void Closed(Session s)
    {
        lock (stateLock)
        {
            Console.WriteLine("[Server] " + s.Name + " closed");
            Leave(s);
        }
    }

    private void OnLogin(Session s, int sub, object value)
    {
        switch (sub)
        {
            case Login.CreateUser:
                {
                    User user = new User();
                    user.data = new UserDataDto();
                    user.data.id = nextId++;
                    user.data.name = "棋手" + user.data.id;
                    user.data.scord = 1000;
                    user.account = user.data.id.ToString();
                    user.password = random.Next(100000, 1000000).ToString();
                    users[user.account] = user;
                    Bind(s, user);
                    s.Send(MainPack.Login, AccountSubCode.SET_USER_COUNT_MSG_SC_ID,
                        new UserLoginDataDto(user.account, user.password));
                    break;
                }
            case Login.VerifyAccount:
                {
                    UserLoginDataDto dto = (UserLoginDataDto)value;
                    User user;
                    if (!users.TryGetValue(dto.account, out user) || user.password != dto.password)
                    {
                        s.Send(MainPack.Login, AccountSubCode.GET_USERNAME_FAIL, null);
                    }
                    else if (user.session != null && user.session != s)
                    {
                        s.Send(MainPack.Login, AccountSubCode.GET_ISONLINE, null);
                    }
                    else
                    {
                        Bind(s, user);
                        s.Send(MainPack.Login, AccountSubCode.GET_USERNAME_SUCCESS, null);
                    }
                    break;
                }
            case Login.UserIsOnLineQuit:
                {
                    User user;
                    if (users.TryGetValue((string)value, out user) && user.session != null)
                    {
                        Session holder = user.session;
                        holder.Send(MainPack.Login, AccountSubCode.SERVER_SET_CHARGE_FAIL_MSG, null);
                        Leave(holder);
                    }
                    break;
                }
            case Login.SEND_BEAT:
                s.Send(MainPack.Login, AccountSubCode.SERVER_HEARTBEAT_MSG, null);
                break;
            case Login.CONECT_SERVER:
                s.Send(MainPack.Login, AccountSubCode.SERVER_KEEP_IP, s.LocalAddress);
                s.Send(MainPack.Login, AccountSubCode.SERVER_HEARTBEAT_MSG, null);
                break;
            case Login.UpdateName:
                if (s.user != null && !string.IsNullOrEmpty(value as string))
                {
                    s.user.data.name = (string)value;
                    PushUser(s.user);
                    s.Send(MainPack.Login, AccountSubCode.ACCOUNT_SEND_UPDATENAME, null);
                }
                break;
            case Login.USER_OFFLINE:
                Leave(s);
                break;
        }
    }

    private void OnRank(Session s, int sub)
    {
        if (s.user == null)
        {
            return;
        }
        if (sub == Rank.GetUserData)
        {
            PushUser(s.user);
        }
        else if (sub == Rank.RankList)
        {
            RankDataDic dic = new RankDataDic();
            dic.rankingUserDatas = users.Values.OrderByDescending(u => u.data.scord).Take(10)
                .Select(u => new RankData { id = u.data.id, scord = u.data.scord, name = u.data.name }).ToList();
            s.Send(MainPack.Rank, Rank.RankList, dic);
        }
    }

    private void OnMatch(Session s, int sub, object value)
    {
        if (s.user == null)
        {
            return;
        }
        switch (sub)
        {
            case Match.StartMatch:
                if (!waiting.Contains(s))
                {
                    waiting.Add(s);
                }
                if (waiting.Count >= 2)
                {
                    Session a = waiting[0];
                    Session b = waiting[1];
                    waiting.RemoveRange(0, 2);
                    Pair(a, b);
                }
                break;
            case Match.CancelMatch:
                waiting.Remove(s);
                break;
            case Match.CreateRoom:
                {
                    int key = random.Next(100000, 1000000);
                    while (rooms.ContainsKey(key))
                    {
                        key = random.Next(100000, 1000000);
                    }
                    rooms[key] = s;
                    s.Send(MainPack.Match, Match.RoomKey, key);
                    break;
                }
            case Match.JoinRoom:
                {
                    Session maker;
                    if (rooms.TryGetValue((int)value, out maker))
                    {
                        rooms.Remove((int)value);
                        Pair(maker, s);
                    }
                    break;
                }
            case Match.ReleaseRoom:
                rooms.Remove((int)value);
                break;
        }
    }

    private void OnGameHall(Session s, int sub, object value)
    {
        if (s.user == null)
        {
            return;
        }
        UserDataDto data = s.user.data;
        if (sub == GameHall.GetBox)
        {
            data.coinkey++;
            PushUser(s.user);
            s.Send(MainPack.GameHall, GameHall.GetBox, null);
        }
        else if (sub == GameHall.OpenBox && data.coinkey > 0)
        {
            // 0 opens one box, 1 opens all of them.
            int count = (int)value == 1 ? data.coinkey : 1;
            int gold = 0;
            for (int i = 0; i < count; i++)
            {
                gold += random.Next(10, 101);
            }
            data.coinkey -= count;
            data.goldOne += gold;
            PushUser(s.user);
            s.Send(MainPack.GameHall, GameHall.OpenBox, gold);
        }
    }

    private void Pair(Session a, Session b)
    {
        Game game = new Game(a, b, random.Next(2), jinShow);
        a.game = game;
        b.game = game;
        a.Send(MainPack.Match, Match.MatchSuccess, null);
        b.Send(MainPack.Match, Match.MatchSuccess, null);
    }

    private void Bind(Session s, User user)
    {
        if (s.user != null)
        {
            s.user.session = null;
        }
        s.user = user;
        user.session = s;
    }

    /// <summary>
    /// The connection leaves: no longer waiting, its rooms dropped, its game lost, its account free.
    /// </summary>
    private void Leave(Session s)
    {
        waiting.Remove(s);
        foreach (int key in rooms.Where(r => r.Value == s).Select(r => r.Key).ToList())
        {
            rooms.Remove(key);
        }
        if (s.game != null)
        {
            s.game.Leave(s);
        }
        if (s.user != null)
        {
            s.user.session = null;
            s.user = null;
        }
    }

    private void PushUser(User user)
    {
        if (user.session != null)
        {
            user.session.Send(MainPack.Rank, Rank.GetUserData, user.data);
        }
    }
}
