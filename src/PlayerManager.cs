/*
 * Places a piece after two clicks on the same board point. The first click selects and highlights
 * the point. The second asks the board whether a piece can go there and creates one if so.
 */
using UnityEngine;

public class PlayerManager : Singleton<PlayerManager>
{
    private Vector3 currentChessPos;//当前的落子坐标
    private int clickCount = 0;//当前的点击次数
    
    public void Init() {
        clickCount = 0;
    }
    
    public void PlayChess(Vector3 cameraPos,ChessPiecesType chessPiecesType) {
        //计算落子的位置
        Vector3 chessPos = CheckerboardManager.Instance.ComputeDownChessPiecesPos(cameraPos);
        // (-1,-1,0) is the value treated as an invalid position, so nothing is selected or
        // counted.
        if (chessPos == new Vector3(-1,-1,0)){
            Debug.Log("无效位置信息");
            return;
        }
        
        if (chessPos != currentChessPos) {

            clickCount = 1;
            currentChessPos = chessPos;
            CheckerboardManager.Instance.ActiveSelectFarm(chessPos);
        }
        else {
            clickCount++;
        }
        // After a placement, clickCount returns to 0 but currentChessPos is kept, so two more
        // clicks on the same point call DownChess again.
        if (clickCount == 2) {
            //2次点击执行落子处理
            DownChess(chessPos, chessPiecesType);
            clickCount = 0;
        }
        

    }

    /// <summary>
    /// 落子执行
    /// </summary>
    public void DownChess(Vector3 chessPos,ChessPiecesType chessPiecesType) {
        if (chessPos.x != -1 && chessPos.y != -1) {
            //没有棋子
            int chessPiecesIndex = CheckerboardManager.Instance.CheckNowPosIsCanDownChess(chessPos);
            // Only a result of 1 creates a piece, and -1 logs an error; 0 or any other value does
            // nothing.
            if (chessPiecesIndex != 0) {
                if (chessPiecesIndex == 1) {
                    ChessPiecesManager.Instance.CreateChessPieces(chessPos, chessPiecesType,true);
                }
                else if (chessPiecesIndex == -1) {
                    Debug.LogError("chess is error");
                }
            }
        }
    }
}
