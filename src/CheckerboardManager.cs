using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Board logic: 15 x 15 points, point (i, j) at world (-1.5 + 0.2i, -1.5 + 0.2j, 0), from -1.5 to 1.3.
/// No point has x or y equal to -1 or lies at the origin, which PlayerManager and WQZControl take for no point.
/// </summary>
public class CheckerboardManager : Singleton<CheckerboardManager>
{
    private const int lineCount = 15;//每行的点数
    private const float startPos = -1.5f;//第一个点的坐标
    private const float step = 0.2f;//点的间距

    private Checkerboard checkerboard;
    private List<Vector3> downOrderList = new List<Vector3>();//落子顺序，悔棋用

    //四个方向：横、竖、两条斜线
    private static readonly int[,] dirs = { { 1, 0 }, { 0, 1 }, { 1, 1 }, { 1, -1 } };

    public void Init() {
        checkerboard = new Checkerboard(new Dictionary<Vector3, ChessPieces>());
        downOrderList.Clear();
    }

    public void Clear() {
        if (checkerboard != null) {
            checkerboard.mAllChessPiecesDic.Clear();
        }
        downOrderList.Clear();
    }

    /// <summary>
    /// The only place a point's position is computed, so dictionary keys always match exactly.
    /// </summary>
    private Vector3 GetPointPos(int i, int j) {
        return new Vector3(startPos + step * i, startPos + step * j, 0);
    }

    private int GetIndex(float value) {
        return (int)System.Math.Floor((value - startPos) / step + 0.5f);
    }

    private bool IsOnBoard(int i, int j) {
        return i >= 0 && i < lineCount && j >= 0 && j < lineCount;
    }

    /// <summary>
    /// The point to place a stone on: the nearest point, or (-1,-1,0) more than half a step outside the board.
    /// </summary>
    public Vector3 ComputeDownChessPiecesPos(Vector3 pos) {
        int i = GetIndex(pos.x);
        int j = GetIndex(pos.y);
        if (!IsOnBoard(i, j)) {
            return new Vector3(-1, -1, 0);
        }
        return GetPointPos(i, j);
    }

    /// <summary>
    /// 1 free point, 0 taken, -1 no point.
    /// </summary>
    public int CheckNowPosIsCanDownChess(Vector3 pos) {
        int i = GetIndex(pos.x);
        int j = GetIndex(pos.y);
        if (!IsOnBoard(i, j) || GetPointPos(i, j) != pos) {
            return -1;
        }
        if (checkerboard.mAllChessPiecesDic.ContainsKey(GetPointPos(i, j))) {
            return 0;
        }
        return 1;
    }

    /// <summary>
    /// 记录落子
    /// </summary>
    public void RecordChessMsg(Vector3 pos, ChessPiecesType type) {
        Vector3 key = ComputeDownChessPiecesPos(pos);
        checkerboard.mAllChessPiecesDic[key] = new ChessPieces(key, type);
        downOrderList.Add(key);
    }

    /// <summary>
    /// Undo: removes the last recorded stone.
    /// </summary>
    public void ReturnChess() {
        if (downOrderList.Count == 0) {
            return;
        }
        Vector3 key = downOrderList[downOrderList.Count - 1];
        downOrderList.RemoveAt(downOrderList.Count - 1);
        checkerboard.mAllChessPiecesDic.Remove(key);
    }

    private bool IsType(int i, int j, ChessPiecesType type) {
        ChessPieces chess;
        return IsOnBoard(i, j) && checkerboard.mAllChessPiecesDic.TryGetValue(GetPointPos(i, j), out chess) && chess.mChessType == type;
    }

    /// <summary>
    /// Five in a row through pos wins. With isJinshow, black wins only with exactly five.
    /// </summary>
    public bool CheckPlayerChessIsWin(Vector3 pos, ChessPiecesType type, bool isJinshow) {
        int i = GetIndex(pos.x);
        int j = GetIndex(pos.y);
        for (int d = 0; d < 4; d++) {
            int dx = dirs[d, 0];
            int dy = dirs[d, 1];
            //退到这条线的起点
            int si = i, sj = j;
            while (IsType(si - dx, sj - dy, type)) {
                si -= dx;
                sj -= dy;
            }
            List<Vector3> line = new List<Vector3>();
            int posIndex = 0;
            for (int ci = si, cj = sj; IsType(ci, cj, type); ci += dx, cj += dy) {
                if (ci == i && cj == j) {
                    posIndex = line.Count;
                }
                line.Add(GetPointPos(ci, cj));
            }
            if (line.Count < 5 || (line.Count > 5 && isJinshow && type == ChessPiecesType.Black)) {
                continue;
            }
            //取包含落子点的五个点
            int start = System.Math.Min(posIndex, line.Count - 5);
            WQZControl.Instance.SetWindDian(line.GetRange(start, 5));
            WQZControl.Instance.SetDianBool(true);
            return true;
        }
        return false;
    }

    /// <summary>
    /// 移动选中标志
    /// </summary>
    public void ActiveSelectFarm(Vector3 pos) {
        WQZControl.Instance.SetBiaoPos(pos);
    }
}
