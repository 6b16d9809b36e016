/*
 * Keeps a grid of fields on which pieces are placed. Each cell is either filled whole by one piece
 * or split along a diagonal into two triangle halves held by two pieces. InitializeWithSize must
 * run first, since Width, Height and every lookup read the Fields array. CanPlacePieceAt asks
 * CanPlaceAt about every cell the rotated piece would cover; PlacePiece then writes the piece into
 * those fields and adds it to Pieces, and RemovePiece undoes both. The player-aware overloads are
 * hooks that subclasses narrow with their own rules.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class Board : MonoBehaviour
{
    /// <summary>
    /// FILLED is a whole cell; the other four name a triangle half by the corner it holds, and
    /// GamePieceRotation pairs each with the opposite half that completes the cell.
    /// </summary>
    public enum Area
    {
        FILLED,
        TOP_LEFT,
        TOP_RIGHT,
        BOTTOM_RIGHT,
        BOTTOM_LEFT
    }

    /// <summary>
    /// Grid cell with value equality, so it can be compared and used as a hash key; + adds
    /// component-wise to translate by an offset.
    /// </summary>
    public class Coordinate
    {
        public readonly int X;
        public readonly int Y;

        public Coordinate(int x, int y)
        {
            X = x;
            Y = y;
        }

        protected bool Equals(Coordinate other)
        {
            return X == other.X && Y == other.Y;
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            if (obj.GetType() != GetType()) return false;
            return Equals((Coordinate)obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                return (X*397) ^ Y;
            }
        }

        public static Coordinate operator +(Coordinate a, Coordinate b)
        {
            return new Coordinate(a.X + b.X, a.Y + b.Y);
        }
    }

    /// <summary>
    /// A cell plus the part of it meant; two positions are equal only when both coordinate and area
    /// match.
    /// </summary>
    public class Position
    {
        public readonly Area Area;
        public readonly Coordinate Coordinate;

        public Position(Coordinate coord, Area area)
        {
            this.Coordinate = coord;
            this.Area = area;
        }

        public Position(int x, int y, Area area)
        {
            Coordinate = new Coordinate(x, y);
            Area = area;
        }

        protected bool Equals(Position other)
        {
            return Area == other.Area && object.Equals(Coordinate, other.Coordinate);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            if (obj.GetType() != GetType()) return false;
            return Equals((Position)obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                return ((int)Area*397) ^ (Coordinate != null ? Coordinate.GetHashCode() : 0);
            }
        }

        public static Position operator +(Position a, Coordinate b)
        {
            return new Position(a.Coordinate + b, a.Area);
        }
    }

    /// <summary>
    /// Piece1 holds Area1, which is the whole cell or one half; Piece2 can only hold the half
    /// opposite Area1. An empty field keeps Area1 at its default, FILLED.
    /// </summary>
    public class Field
    {
        public Area Area1;
        public GamePiece Piece1;
        public GamePiece Piece2;
    }

    protected Field[,] Fields;
    protected List<GamePiece> Pieces = new List<GamePiece>();

    public int Width
    {
        get { return Fields.GetLength(0); }
    }

    public int Height
    {
        get { return Fields.GetLength(1); }
    }

    public virtual void Start ()
    {
        
    }
	
    // Update is called once per frame
	public virtual void Update ()
	{
	}

    /// <summary>
    /// Replaces any existing grid with empty fields; sizeX becomes Width and sizeY becomes Height.
    /// </summary>
    public virtual void InitializeWithSize(int sizeX, int sizeY)
    {
        Fields = new Field[sizeX, sizeY];

        for (int x = 0; x < sizeX; x++)
            for (int y = 0; y < sizeY; y++)
            {
                Fields[x, y] = new Field();
            }
    }

    /// <summary>
    /// This version ignores the player, and subclasses override it to add turn rules. The
    /// two-argument form stays the raw occupancy check.
    /// </summary>
    public virtual bool CanPlacePieceAt(GamePiece piece, Coordinate coord, Player player)
    {
        return CanPlacePieceAt(piece, coord);
    }

    public virtual bool CanPlacePieceAt(GamePiece piece, Coordinate coord)
    {
        // Cells the piece would cover once rotated and moved to coord; one blocked cell rejects
        // the whole placement.
        Position[] positions = piece.CurrentPositions(coord);
        foreach (Position position in positions)
        {
            if (!CanPlaceAt(position)) return false;
        }
        return true;
    }

    public virtual bool PlaceInitialPiece(GamePiece piece, Coordinate coord)
    {
        var placed = PlacePiece(piece, coord);
        if (placed) piece.TeleportToDestination();
        return placed;
    }

    public virtual bool PlacePiece(GamePiece piece, Coordinate coord)
    {
        // Every cell is checked before any is written, so a rejected placement leaves no field
        // partly filled.
        if (!CanPlacePieceAt(piece, coord)) return false;

        Position[] positions = piece.CurrentPositions(coord);
        foreach (Position position in positions)
        {
            Field field = Fields[position.Coordinate.X, position.Coordinate.Y];
            if (field.Piece1 == null)
            {
                field.Piece1 = piece;
                field.Area1 = position.Area;
            }
            else if (field.Area1 != Area.FILLED && GamePieceRotation.GetOppositeArea(field.Area1) == position.Area)
            {
                field.Piece2 = piece;
            }
            else
            {
                throw new UnityException("Internal error when placing piece");
            }
        }

        // Lets the piece find its board and anchor when it computes its world position and when it
        // is later lifted.
        piece.Board = this;
        piece.BoardCoordinate = coord;

        Pieces.Add(piece);

        return true;
    }

    /// <summary>
    /// Returns the middle of the cells' bounding box in cell units, where cell (x, y) spans x..x+1.
    /// For example, cells (0,0) and (1,0) give ((1+0+1)/2, (0+0+1)/2) = (1, 0.5). Needs at least
    /// one position.
    /// </summary>
    public Vector2 GetCenter(Position[] positions)
    {
        Coordinate coordinate = positions[0].Coordinate;
        int minx = coordinate.X;
        int miny = coordinate.Y;
        int maxx = coordinate.X;
        int maxy = coordinate.Y;

        foreach (Position pos in positions)
        {
            minx = Math.Min(minx, pos.Coordinate.X);
            maxx = Math.Max(maxx, pos.Coordinate.X);
            miny = Math.Min(miny, pos.Coordinate.Y);
            maxy = Math.Max(maxy, pos.Coordinate.Y);
        }

        return new Vector2(((float)maxx + minx + 1)/2, ((float)maxy + miny + 1)/2);
    }

    /// <summary>
    /// Scans the whole grid to clear the piece from every field it occupies and drops it from
    /// Pieces; returns whether any field held it.
    /// </summary>
    public virtual bool RemovePiece(GamePiece piece)
    {
        bool removed = false;

        for (int x = 0; x < Width; x++)
        {
            for (int y = 0; y < Height; y++)
            {
                Field field = Fields[x, y];
                if (field.Piece1 == piece)
                {
                    removed = true;
                    // The other half, if held, moves up so that Area1 keeps recording Piece1's area.
                    field.Piece1 = field.Piece2;
                    field.Area1 = GamePieceRotation.GetOppositeArea(field.Area1);
                    field.Piece2 = null;
                }
                if (field.Piece2 == piece)
                {
                    removed = true;
                    field.Piece2 = null;
                }
            }
        }

        Pieces.Remove(piece);

        return removed;
    }

    public virtual bool CanRemovePiece(GamePiece piece, Player player)
    {
        return true;
    }

    /// <summary>
    /// Accepts a position inside the grid when the field is empty, or holds one half whose opposite
    /// is the requested half. A FILLED occupant or a FILLED request never shares a cell.
    /// </summary>
    public virtual bool CanPlaceAt(Position position)
    {
        if (!CoordValid(position.Coordinate)) return false;
        Field field = GetField(position.Coordinate);
        if (field.Piece1 == null)
        {
            return true;
        }
        else if (field.Piece2 == null && field.Area1 != Area.FILLED && GamePieceRotation.GetOppositeArea(field.Area1) == position.Area)
        {
            return true;
        }
        return false;
    }

    public virtual Field GetField(Coordinate coordinate)
    {
        if (!CoordValid(coordinate)) return null;
        return Fields[coordinate.X, coordinate.Y];
    }

    /// <summary>
    /// Area1 returns Piece1, its opposite returns Piece2, and any other area returns null; on an
    /// empty field a FILLED request yields the empty Piece1.
    /// </summary>
    public virtual GamePiece GetPiece(Position position)
    {
        if (!CoordValid(position.Coordinate)) return null;
        Field field = Fields[position.Coordinate.X, position.Coordinate.Y];
        if (field.Area1 == position.Area) return field.Piece1;
        if (GamePieceRotation.GetOppositeArea(field.Area1) == position.Area) return field.Piece2;
        return null;
    }

    public virtual bool CoordValid(Coordinate coordinate)
    {
        return coordinate.X >= 0 && coordinate.X < Fields.GetLength(0) &&
               coordinate.Y >= 0 && coordinate.Y < Fields.GetLength(1);
    }

    /// <summary>
    /// Expects a point measured from the board's minimum corner in world X and Z and scales each
    /// axis to cells. For example, on an 8-unit-wide board with Width 8, x = 3.7 gives
    /// floor(3.7/8*8) = 3. Results may fall outside the grid, where CanPlaceAt rejects them.
    /// </summary>
    public virtual Position SelectedPosition(Vector2 position)
    {
        Bounds bounds = gameObject.collider.bounds;
        int x = Mathf.FloorToInt(position.x/bounds.size.x*Width);
        int y = Mathf.FloorToInt(position.y/bounds.size.z*Height);
        return new Position(x,y,Area.FILLED);
    }
}
