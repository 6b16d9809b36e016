/*
 * Represents a piece's orientation as a count of clockwise quarter turns and applies it to cells
 * and halves. Rotating a position turns its coordinate about the origin and moves its half to
 * match, so triangle edges stay aligned after a turn.
 */
using System;
using UnityEngine;

public class GamePieceRotation
{
    public readonly int ClockwiseRotations;

    public GamePieceRotation(int clockwiseRotations)
    {
        ClockwiseRotations = clockwiseRotations;
    }

    public static readonly GamePieceRotation DEFAULT = new GamePieceRotation(0);
    public static readonly GamePieceRotation CW_90 = new GamePieceRotation(1);
    public static readonly GamePieceRotation CW_180 = new GamePieceRotation(2);
    public static readonly GamePieceRotation CW_270 = new GamePieceRotation(3);

    /// <summary>
    /// Clockwise order of the halves; one index forward is one quarter turn.
    /// </summary>
    private static readonly Board.Area[] sortedAreaRotations =
    {
        Board.Area.TOP_LEFT,
        Board.Area.TOP_RIGHT,
        Board.Area.BOTTOM_RIGHT,
        Board.Area.BOTTOM_LEFT,
    };

    /// <summary>
    /// Returns a new rotation; three turns act as one anticlockwise turn.
    /// </summary>
    public GamePieceRotation RotateClockwise(int turns)
    {
        return new GamePieceRotation((ClockwiseRotations + turns)%4);
    }

    public Board.Area RotateArea(Board.Area area)
    {
        if (area == Board.Area.FILLED)
        {
            return Board.Area.FILLED;
        }

        int index = Array.IndexOf(sortedAreaRotations, area);
        return sortedAreaRotations[(index + ClockwiseRotations) % sortedAreaRotations.Length];
    }

    /// <summary>
    /// Pairs each half with the half that completes its cell; FILLED has no partner and maps to
    /// itself.
    /// </summary>
    public static Board.Area GetOppositeArea(Board.Area area)
    {
        switch (area)
        {
            case Board.Area.TOP_LEFT:
                return Board.Area.BOTTOM_RIGHT;
            case Board.Area.BOTTOM_RIGHT:
                return Board.Area.TOP_LEFT;
            case Board.Area.TOP_RIGHT:
                return Board.Area.BOTTOM_LEFT;
            case Board.Area.BOTTOM_LEFT:
                return Board.Area.TOP_RIGHT;
            default:
                return Board.Area.FILLED;
        }
    }

    /// <summary>
    /// One turn maps (x, y) to (y, -x) and advances the half, so (1,0) TOP_LEFT becomes (0,-1)
    /// TOP_RIGHT. Two turns negate both axes and flip the half. Three turns map (x, y) to (-y, x).
    /// </summary>
    public Board.Position RotatePosition(Board.Position p)
    {
        Board.Coordinate center = new Board.Coordinate(0,0);
        switch (ClockwiseRotations)
        {
            case 0:
                return p;
            case 1:
                int x = (p.Coordinate.X - center.X);
                int y = (p.Coordinate.Y - center.Y);
                return new Board.Position(center.X + y, center.Y - x, RotateArea(p.Area));
            case 2:
                return new Board.Position(2*center.X - p.Coordinate.X,2*center.Y - p.Coordinate.Y, GetOppositeArea(p.Area));
            case 3:
                int xx = (p.Coordinate.X - center.X);
                int yy = (p.Coordinate.Y - center.Y);
                return new Board.Position(center.X - yy, center.Y + xx, RotateArea(p.Area));
            default:
                throw new UnityException();
        }
    }
}
