/// <summary>
/// 棋子类型; sent on the wire as int, so Black = 1 and White = 2.
/// </summary>
public enum ChessPiecesType
{
    None,
    Black,
    White
}
