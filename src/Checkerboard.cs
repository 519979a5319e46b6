/*
 * Holds the caller's own dictionary of pieces by board position, so changes made on either side
 * are shared.
 */
using System.Collections.Generic;
using UnityEngine;

public class Checkerboard {

    public Dictionary<Vector3, ChessPieces> mAllChessPiecesDic;

    public Checkerboard(Dictionary<Vector3, ChessPieces> mAllChessPiecesDic) {
        this.mAllChessPiecesDic = mAllChessPiecesDic;
    }
}
