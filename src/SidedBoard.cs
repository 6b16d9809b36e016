/*
 * The 8×8 table on which pieces are played. Pieces placed here stay. A new piece must touch its
 * player's wall row or share an outline vertex with one of that player's pieces already here, and
 * points grow with distance from the wall.
 */
using System;
using System.Linq;
using UnityEngine;

public class SidedBoard : Board
{

    public override void Start()
    {
        base.Start();
        InitializeWithSize(8, 8);
    }

    public override bool CanRemovePiece(GamePiece piece, Player player)
    {
        return false;
    }

    public override bool CanPlacePieceAt(GamePiece piece, Coordinate coord, Player player)
    {
        if (!base.CanPlacePieceAt(piece, coord, player))
        {
            return false;
        }
        // LEFT's wall is row 0, and RIGHT's is the last row.
        var wallY = (player == Player.LEFT ? 0 : Height - 1);
        if (piece.CurrentPositions(coord).Any(position => position.Coordinate.Y == wallY))
        {
            return true;
        }
        if (piece.CurrentCorners(coord).Any(corner => Pieces.Any(other => other.Player == player &&
            other.CurrentCorners(other.BoardCoordinate).Contains(corner))))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Each piece scores BasePoints times one more than the distance from its nearest cell to its
    /// wall. For example, a LEFT piece with BasePoints 2 whose nearest cell is in row 3 scores
    /// (3+1)*2 = 8.
    /// </summary>
    public virtual int CalculatePoints(Player player)
    {
        int points = 0;

        foreach (var piece in Pieces)
        {
            if (piece.Player == player)
            {
                var wallY = (player == Player.LEFT ? 0 : Height - 1);
                var distance =
                    piece.CurrentPositions(piece.BoardCoordinate)
                        .Min(position => Math.Abs(position.Coordinate.Y - wallY));
                points += (distance + 1)*piece.BasePoints;
            }
        }

        return points;
    }
}
