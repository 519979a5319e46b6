using UnityEngine;

/// <summary>
/// Maps a winning color to the game-over message that WQZControl sends.
/// </summary>
public class WinManager : Singleton<WinManager>
{
    /// <summary>
    /// 当有获胜方时，触发的事件
    /// </summary>
    public void WinGame(ChessPiecesType chessPiecesType)
    {
        if (chessPiecesType == ChessPiecesType.White)
        {
            Debug.Log("白棋获胜了");
            // Each branch sends the winner's color to the server and closes the turn through
            // SendGameOverMsg.
            WQZControl.Instance.SendGameOverMsg(ChessPiecesType.White);
        }
        else if (chessPiecesType == ChessPiecesType.Black)
        {
            Debug.Log("黑棋胜利了");
            WQZControl.Instance.SendGameOverMsg(ChessPiecesType.Black);
        }
        else
        {
            // Any other color only logs an error; nothing is sent and the turn state is left
            // unchanged.
            Debug.LogError("gameover is error");
        }
    }
}
