/// <summary>
/// The stone colour; sent on the wire as int, so Black = 1 and White = 2.
/// </summary>
public enum ChessPiecesType
{
    None,
    Black,
    White
}
