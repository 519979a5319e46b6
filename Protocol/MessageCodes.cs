/// <summary>
/// Op codes: the first number of every message; each picks the handler that reads the sub code.
/// </summary>
public class MainPack
{
    /// <summary>
    /// Each value is a key of NetMsgCenter's handler table, which passes the sub code and value to
    /// that handler. A message whose op code has no entry there is dropped.
    /// </summary>
    public const int Login = 0;
    public const int Match = 1;
    public const int GameHall = 2;
    public const int Fight = 3;
    public const int Chat = 4;
    public const int Rank = 6;
}

/// <summary>
/// Client to server under MainPack.Login.
/// </summary>
public class Login
{
    public const int CreateUser = 1;
    public const int VerifyAccount = 2;
    public const int UserIsOnLineQuit = 3;
    public const int SEND_BEAT = 4;
    public const int CONECT_SERVER = 5;
    public const int UpdateName = 7;
    public const int USER_OFFLINE = 9;
}

/// <summary>
/// Server to client under MainPack.Login.
/// </summary>
public class AccountSubCode
{
    /// <summary>
    /// These numbers overlap Login's sub codes, and only the direction tells them apart: 4 going up
    /// is SEND_BEAT, and 4 coming down is GET_ISONLINE.
    /// </summary>
    public const int SET_USER_COUNT_MSG_SC_ID = 1;
    public const int GET_USERNAME_SUCCESS = 2;
    public const int GET_USERNAME_FAIL = 3;
    public const int GET_ISONLINE = 4;
    public const int SERVER_SET_CHARGE_FAIL_MSG = 5;
    public const int ACHARGE_FAIL = 6;
    public const int ACCOUNT_SEND_UPDATENAME = 7;
    public const int SERVER_HEARTBEAT_MSG = 8;
    public const int SERVER_KEEP_IP = 10;
    public const int SEED_VERSION_ALL = 11;
}

public class Match
{
    public const int StartMatch = 1;
    public const int CancelMatch = 2;
    public const int CreateRoom = 3;
    /// <summary>
    /// RoomKey has the same value, 3, as CreateRoom, so the two can't be told apart by value.
    /// MatchHandler reads an incoming 3 as RoomKey.
    /// </summary>
    public const int RoomKey = 3;
    public const int MatchSuccess = 4;
    public const int ReleaseRoom = 5;
    public const int JoinRoom = 6;
}

public class GameHall
{
    public const int OpenBox = 4;
    public const int GetBox = 6;
}

/// <summary>
/// Both ways under MainPack.Fight: the server relays most of them to the opponent.
/// </summary>
public class Fight
{
    /// <summary>
    /// FightHandler casts each value by sub code: GetFightChessUserId carries a UserListDataDto,
    /// GameOver an int, HuiQiAnswer and QiuHeAnswer a bool, and Chat a string.
    /// </summary>
    public const int GetFightChessUserId = 1;
    public const int ProgressChessInfo = 2;
    public const int NullChessInfo = 3;
    public const int GameOver = 4;
    public const int HuiQi = 5;
    public const int HuiQiAnswer = 6;
    public const int QiuHe = 7;
    public const int QiuHeAnswer = 8;
    public const int Chat = 9;
    public const int JinShow = 10;
    public const int GAME_LEAVE = 12;
}

public class Rank
{
    /// <summary>
    /// RankHandler expects a RankDataDic under RankList and a UserDataDto under GetUserData.
    /// </summary>
    public const int RankList = 1;
    public const int GetUserData = 2;
}

public class NetMsgType
{
    /// <summary>
    /// These are aliases with the same numbers as Login (0) and Fight (3), so messages sent with
    /// either name reach the same handlers.
    /// </summary>
    public const int GAME_ROOM = MainPack.Login;
    public const int GAME_RUN = MainPack.Fight;
}

public class GameRoomProtocol
{
    public class GameRoomReq
    {
        /// <summary>
        /// These copy Login's sub codes as constants, so they follow any change to Login once the
        /// code is rebuilt.
        /// </summary>
        public const int CREATE_USER = Login.CreateUser;
        public const int VERIFY_ACCOUNT = Login.VerifyAccount;
        public const int SEND_BEAT = Login.SEND_BEAT;
        public const int CONECT_SERVER = Login.CONECT_SERVER;
        public const int USER_OFFLINE = Login.USER_OFFLINE;
    }
}

public class GameRunProtocol
{
    public class GameRunReq
    {
        public const int GAME_LEAVE = Fight.GAME_LEAVE;
    }
}
