/*
 * Creates board pieces as instantiated resources and links each placement to the board record,
 * audio, the network and the win check. Pieces are instantiated under chessParentTF, which
 * SetChessParent supplies. Init subscribes to FightHandler.onJinShowHandler so the isJinshow flag
 * can be switched from outside, and that flag is passed to every win check; Close removes the
 * subscription. Each non-null loaded piece is kept in allChessList so ClearAllChessPieces can
 * release them all. The last one created is kept so ReturnChess can release just that one.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Value holder pairing a board position with a piece type.
/// </summary>
public class ChessPieces
{
    public Vector3 mChessPos;
    public ChessPiecesType mChessType;

    public ChessPieces(Vector3 mChessPos, ChessPiecesType mChessType)
    {
        this.mChessPos = mChessPos;
        this.mChessType = mChessType;
    }
}

public class ChessPiecesManager :Singleton<ChessPiecesManager>
{

    private List<GameObject> allChessList = new List<GameObject>();
    private Transform chessParentTF;
    private string abPath = Application.streamingAssetsPath + "/GameRes/chess";

    /// <summary>
    /// Most recent piece from CreateChessPieces, which ReturnChess releases.
    /// </summary>
    private GameObject returnChessObj;

    public void Init()
    {
        FightHandler.onJinShowHandler += OnJinShowCallBack;
    }

    /// <summary>
    /// Passed to CheckPlayerChessIsWin on each placement; false until SetJingShow or the
    /// FightHandler event sets it.
    /// </summary>
    private bool isJinshow = false;



    /// <summary>
    /// 禁手玩法
    /// </summary>
    /// <param name="value"></param>
    private void OnJinShowCallBack(object value)
    {
        // A null payload leaves the flag unchanged; any non-null payload is cast to bool, so a
        // non-bool value throws InvalidCastException.
        if (value!=null)
        {
            SetJingShow((bool)value);
        }
    }

    public void SetJingShow(bool isSet)
    {
        isJinshow = isSet;
    }
    public bool GetJinShowBool()
    {
        return isJinshow;
    }


    public void SetChessParent(Transform chessParentTF)
    {
        this.chessParentTF = chessParentTF;
    }

    /// <summary>
    /// 创建棋子对象
    /// </summary>
    public void CreateChessPieces(Vector3 chessPos , ChessPiecesType chessPiecesType,bool isSend)
    {
        GameObject obj = LoadChessPieces(chessPiecesType);
        // If loading fails, nothing is recorded, played, sent or checked.
        if (obj != null)
        {
            obj.transform.localPosition = chessPos;
            returnChessObj = obj;
            // Recording, sound and the optional send all happen before the win check, so a winning
            // move is still recorded, heard and sent.
            Singleton<CheckerboardManager>.Instance.RecordChessMsg(chessPos, chessPiecesType);
            MonoSingleton<AudioManager>.Instance.PlayChessDownFbx();
            // With isSend false the move is only shown locally and nothing is passed to
            // WQZControl.
            if (isSend)
            {
                WQZControl.Instance.SendChessMsg(chessPos);
            }
            if (Singleton<CheckerboardManager>.Instance.CheckPlayerChessIsWin(chessPos, chessPiecesType,isJinshow))
            {
                Singleton<WinManager>.Instance.WinGame(chessPiecesType);
            }
        }
      
     
    }


    /// <summary>
    /// 加载棋子图片
    /// </summary>
    /// <param name="chessPiecesType"></param>
    /// <returns></returns>
    private GameObject LoadChessPieces(ChessPiecesType chessPiecesType)
    {
        // Each type maps to its own prefab name under the same bundle path; any other type logs
        // and yields null, which CreateChessPieces ignores.
        if (chessPiecesType == ChessPiecesType.Black)//黑色棋子
        {
            GameObject blackObj = LoadChessPiecesByStr(abPath, "ChessBlack", chessParentTF);
            if (blackObj!=null)
            {
                allChessList.Add(blackObj);
            }
            return blackObj;
        }
        else if (chessPiecesType == ChessPiecesType.White)//白色棋子
        {
            GameObject whiteObj = LoadChessPiecesByStr(abPath, "ChessWhite", chessParentTF);
            if (whiteObj != null)
            {
                allChessList.Add(whiteObj);
            }
            return whiteObj;
        }
        else{
            Debug.Log("chess is null");
            return null;
        }

    }


    private GameObject LoadChessPiecesByStr(string abPath, string objName, Transform parenTF)
    {
      return   Singleton<ResManager>.Instance.ResLoadInstanceGameObjct(objName, abPath, true, parenTF);
    }


    /// <summary>
    /// 删除所有棋子
    /// </summary>
    public void ClearAllChessPieces()
    {
      // Null entries, including destroyed objects, are skipped.
      for (int i=0;i<allChessList.Count;i++)
        {
            if (allChessList[i]!=null)
            {
                Singleton<ResManager>.Instance.ReleaseInsGameObject(abPath, allChessList[i]);
            }
        }
    
    }


    public void ReturnChess()
    {
        if (returnChessObj!=null)
        {
            Singleton<ResManager>.Instance.ReleaseInsGameObject(abPath, returnChessObj);
        }
    }

    private void SendChessPiecesPosForServer(ChessPieces chessPieces)
    {
    }


    public void Close()
    {
        FightHandler.onJinShowHandler -= OnJinShowCallBack;
    }
}
