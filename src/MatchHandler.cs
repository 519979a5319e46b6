/*
 * Handles Match replies. The room key value goes uncast to onGetRoomKeyHandler. On a match
 * success, the callback runs before the fight scene load starts. Unsubscribed callbacks are
 * skipped, and other sub codes are ignored.
 */
using System;

public class MatchHandler : BaseHandler
{
    public static Action<object> onGetRoomKeyHandler;
    public static Action onMatchRightHandler;

    public override void OnReceive(int subcode, object value)
    {
        switch (subcode)
        {
            case Match.RoomKey:
                {
                    if (onGetRoomKeyHandler != null)
                        onGetRoomKeyHandler(value);
                    return;
                }
            case Match.MatchSuccess:
                {
                    //匹配成功，进入战斗场景
                    if (onMatchRightHandler != null)
                        onMatchRightHandler();
                    Singleton<GameSceneManager>.Instance.LoadScene("WZQFightScene");
                    return;
                }
        }
    }
}
