/*
 * Dispatches Fight messages that NetMsgCenter delivers on the main thread. Start-of-match data is
 * written straight into WQZData and WQZControl. The other sub codes go to static callbacks, and
 * each call is skipped when nothing is subscribed. Values are cast to the type their sub code
 * carries, so a value of another type throws InvalidCastException.
 */
using System;

public class FightHandler : BaseHandler
{
    //对方落子，value 是 CheckDto
    public static Action<object> sendChessPosHandler;
    //禁手玩法，value 是 bool
    public static Action<object> onJinShowHandler;
    //对方请求悔棋
    public static Action onHuiQiHandler;
    public static Action<bool> onHuiQiAnswerHandler;
    //对方请求和棋
    public static Action onQiuHeHandler;
    public static Action<bool> onQiuHeAnswerHandler;
    public static Action<string> onChatHandler;
    //获胜的颜色，0 为和棋
    public static Action<int> onGameOverHandler;
    //对方离开
    public static Action onGameLeaveHandler;

    public override void OnReceive(int subcode, object value)
    {
        switch (subcode)
        {
            case Fight.GetFightChessUserId:
                {
                    // The local user's id comes from WQZUserCenter, which RankHandler fills on
                    // Rank.GetUserData. All three values are stored before StartFight is called.
                    AccountDto.UserListDataDto dto = (AccountDto.UserListDataDto)value;
                    WQZData.Instance.SetBlackID(dto.blackId);
                    WQZData.Instance.SetUserID(WQZUserCenter.Instance.GetUserData().id);
                    WQZData.Instance.SetUserData(dto);
                    WQZControl.Instance.StartFight();
                    return;
                }
            case Fight.ProgressChessInfo:
                {
                    // The value is passed on uncast, and subscribers treat it as a CheckDto.
                    if (sendChessPosHandler != null)
                        sendChessPosHandler(value);
                    return;
                }
            case Fight.NullChessInfo:
                {
                    WQZControl.Instance.ProgressNullChessMsg();
                    return;
                }
            case Fight.GameOver:
                {
                    // This unboxes the int that MessageCodec rebuilds from the type name. For
                    // example, 1 is Black and 0 is a draw.
                    if (onGameOverHandler != null)
                        onGameOverHandler((int)value);
                    return;
                }
            case Fight.HuiQi:
                {
                    if (onHuiQiHandler != null)
                        onHuiQiHandler();
                    return;
                }
            case Fight.HuiQiAnswer:
                {
                    // The answer arrives as a boxed bool, rebuilt by MessageCodec from its type
                    // name.
                    if (onHuiQiAnswerHandler != null)
                        onHuiQiAnswerHandler((bool)value);
                    return;
                }
            case Fight.QiuHe:
                {
                    if (onQiuHeHandler != null)
                        onQiuHeHandler();
                    return;
                }
            case Fight.QiuHeAnswer:
                {
                    if (onQiuHeAnswerHandler != null)
                        onQiuHeAnswerHandler((bool)value);
                    return;
                }
            case Fight.Chat:
                {
                    if (onChatHandler != null)
                        onChatHandler((string)value);
                    return;
                }
            case Fight.JinShow:
                {
                    if (onJinShowHandler != null)
                        onJinShowHandler(value);
                    return;
                }
            case Fight.GAME_LEAVE:
                {
                    // The fight flag is changed before the callback runs, so subscribers already
                    // see the new state.
                    WQZControl.Instance.SetIsFight();
                    if (onGameLeaveHandler != null)
                        onGameLeaveHandler();
                    return;
                }
        }
    }
}
