/*
 * Defines a placeable shape whose cells are stored unrotated in NativePositions. CurrentPositions
 * rotates and shifts them to any anchor, and the board uses that to test and record placement.
 * CurrentCorners derives the grid vertices on the shape's outline from those cells, so contact
 * with other pieces can be checked. Each frame the object eases toward the world position and
 * rotation implied by its board anchor and rotation, or toward the pointer while it is selected;
 * TeleportToDestination snaps there at once.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GamePiece : MonoBehaviour
{
    /// <summary>
    /// A grid vertex, equal to another when their coordinates match, so the same vertex reached
    /// from neighbouring cells collapses into one entry in a HashSet.
    /// </summary>
    public class Corner
    {
        public Board.Coordinate Coordinate;

        public Corner(Board.Coordinate coordinate)
        {
            Coordinate = coordinate;
        }

        /// <summary>
        /// Names a cell's corner by one shared coordinate: top-left is the cell itself, right adds
        /// 1 to X, bottom subtracts 1 from Y. So the TOP_RIGHT of cell (2,3) is (3,3), the same
        /// vertex as the TOP_LEFT of cell (3,3).
        /// </summary>
        public static Corner NormalizedCorner(Board.Coordinate coordinate, Board.Area cornerArea)
        {
            switch (cornerArea)
            {
                case Board.Area.TOP_LEFT:
                    return new Corner(coordinate);
                case Board.Area.TOP_RIGHT:
                    return new Corner(coordinate + new Board.Coordinate(1, 0));
                case Board.Area.BOTTOM_LEFT:
                    return new Corner(coordinate + new Board.Coordinate(0, -1));
                case Board.Area.BOTTOM_RIGHT:
                    return new Corner(coordinate + new Board.Coordinate(1, -1));
                default:
                    throw new UnityException();
            }
        }

        public static List<Corner> Corners(Board.Position position)
        {
            Corner topLeft = NormalizedCorner(position.Coordinate, Board.Area.TOP_LEFT);
            Corner topRight = NormalizedCorner(position.Coordinate, Board.Area.TOP_RIGHT);
            Corner bottomLeft = NormalizedCorner(position.Coordinate, Board.Area.BOTTOM_LEFT);
            Corner bottomRight = NormalizedCorner(position.Coordinate, Board.Area.BOTTOM_RIGHT);
            // A whole cell touches four vertices, and a triangle half touches three, leaving out
            // the corner opposite the one it is named by.
            switch (position.Area)
            {
                case Board.Area.FILLED:
                    return new List<Corner>(new Corner[] { topLeft, topRight, bottomLeft, bottomRight });
                case Board.Area.TOP_LEFT:
                    return new List<Corner>(new Corner[] { topLeft, topRight, bottomLeft });
                case Board.Area.TOP_RIGHT:
                    return new List<Corner>(new Corner[] { topLeft, topRight, bottomRight });
                case Board.Area.BOTTOM_LEFT:
                    return new List<Corner>(new Corner[] { topLeft, bottomLeft, bottomRight });
                case Board.Area.BOTTOM_RIGHT:
                    return new List<Corner>(new Corner[] { topRight, bottomLeft, bottomRight });
                default:
                    throw new UnityException();
            }
        }

        protected bool Equals(Corner other)
        {
            return object.Equals(Coordinate, other.Coordinate);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            if (obj.GetType() != GetType()) return false;
            return Equals((Corner)obj);
        }

        public override int GetHashCode()
        {
            return Coordinate != null ? Coordinate.GetHashCode() : 0;
        }
    }

	public Player Player;
    public Board.Position[] NativePositions = new Board.Position[] { new Board.Position(new Board.Coordinate(0, 0), Board.Area.FILLED) };
    public GamePieceRotation Rotation = GamePieceRotation.DEFAULT;
    public int BasePoints;

    public Board Board;
    public Board.Coordinate BoardCoordinate;
	
	public Board.Area FilledArea;
    public int Width;
    public int Height;
	
    /// <summary>
    /// Rebuilds NativePositions from the inspector fields before anything reads them.
    /// </summary>
    private void Awake()
    {
        SetFromEditor();
    }

    public virtual void Update()
    {
        Vector3? wantedPosition = WantedPosition();
        if (wantedPosition != null)
        {
            // Moving a tenth of the remaining distance each frame gives an approach that slows
            // near the target.
            gameObject.transform.position = Vector3.Lerp(gameObject.transform.position, wantedPosition.Value, 0.1f);
        }

        gameObject.transform.rotation = Quaternion.Lerp(gameObject.transform.rotation, WantedRotation(), 0.1f);
    }

    public virtual void TeleportToDestination()
    {
        Vector3? wantedPosition = WantedPosition();
        if (wantedPosition != null)
        {
            gameObject.transform.position = wantedPosition.Value;
        }

        gameObject.transform.rotation = WantedRotation();
    }

    /// <summary>
    /// Returns null when the piece is on no board, or when the selected piece's pointer raycast
    /// misses, so Update leaves the position alone.
    /// </summary>
    public virtual Vector3? WantedPosition()
    {
        if (Board == null) return null;
        Vector2 center = Board.GetCenter(CurrentPositions(BoardCoordinate));
        Bounds bounds = Board.collider.bounds;

        Nok nok = GameObject.Find("Nok").GetComponent("Nok") as Nok;
        // While selected, the piece follows the pointer. The ray skips layer 8, the layer Nok
        // raycasts to pick pieces, and the result is raised 0.4 above the hit point.
        if (nok != null && nok.SelectedPiece == this)
        {
            Ray inputRay = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;
            // A missed raycast leaves the piece where it is.
            if (!Physics.Raycast(inputRay, out hit, 100, ~(1 << 8))) return null;

            return hit.point + new Vector3(0, 0.4f, 0);
        }

        // Maps the centre in cell units onto the board's bounds: X stays X, the second axis
        // becomes world Z, and the piece rests on the top face.
        return new Vector3(
                bounds.min.x + center.x * bounds.size.x / Board.Width,
                bounds.max.y,
                bounds.min.z + center.y * bounds.size.z / Board.Height);
    }

    public virtual Quaternion WantedRotation()
    {
        // Each quarter turn adds 90 degrees about the vertical axis, with a fixed 270 degrees
        // about X.
        return Quaternion.Euler(270, Rotation.ClockwiseRotations*90, 0);
    }

    /// <summary>
    /// With FilledArea FILLED the shape is a full Width by Height block. Otherwise it is a
    /// staircase of cells with x + y &lt; Width, and the cells on the diagonal x + y = Width - 1
    /// get only the FilledArea half. For example, Width 2, Height 2 and TOP_LEFT give (0,0) FILLED
    /// plus (0,1) and (1,0) as TOP_LEFT.
    /// </summary>
    public void SetFromEditor()
    {
        if (FilledArea == Board.Area.FILLED)
        {
            NativePositions = new Board.Position[Width*Height];
            for (int x = 0; x < Width; x++)
                for (int y = 0; y < Height; y++)
                {
                        NativePositions[x * Height + y] = new Board.Position(x,y,Board.Area.FILLED);
                }
        }
        else
        {
            List<Board.Position> positions = new List<Board.Position>();
            for (int x = 0; x < Width; x++)
                for (int y = 0; y < Height; y++)
                {
                    if(x+y < Width)
                    positions.Add(new Board.Position(x, y, x + y < Width-1 ? Board.Area.FILLED : FilledArea));
                }
            NativePositions = positions.ToArray();
        }
    }

    /// <summary>
    /// Creates the prefab at the origin and sets its owner, rotation and owner-specific material;
    /// the piece is on no board until placed.
    /// </summary>
    public static GamePiece InstantiatePiece(string prefabName, Player player, GamePieceRotation rotation)
    {
        GameObject gameObject = Instantiate(Resources.Load(prefabName), new Vector3(0,0,0), Quaternion.identity) as GameObject;

        GamePiece piece = gameObject.GetComponent("GamePiece") as GamePiece;
        piece.Player = player;
        piece.Rotation = rotation;

        gameObject.renderer.material = Resources.Load(player == Player.LEFT ? "Models/Materials/Piece Left" : "Models/Materials/Piece Right") as Material;

        return piece;
    }

    /// <summary>
    /// Rotates about the origin before adding coord, so coord marks where native cell (0,0) lands.
    /// </summary>
    public Board.Position[] CurrentPositions(Board.Coordinate coord)
    {
        Board.Position[] positions = new Board.Position[NativePositions.Length];

        for (int i = 0; i < positions.Length; i++)
        {
            positions[i] = Rotation.RotatePosition(NativePositions[i]) + coord;
        }

        return positions;
    }

    /// <summary>
    /// Keeps the vertices contributed by exactly one cell or half; a vertex seen twice is dropped
    /// and stays dropped. For example, filled cells (0,0) and (1,0) share (1,0) and (1,-1), leaving
    /// (0,0), (0,-1), (2,0) and (2,-1).
    /// </summary>
    public HashSet<Corner> CurrentCorners(Board.Coordinate coord)
    {
        HashSet<Corner> outerCorners = new HashSet<Corner>();
        HashSet<Corner> allCorners = new HashSet<Corner>();

        foreach (Board.Position position in CurrentPositions(coord))
        {
            foreach (Corner corner in Corner.Corners(position))
            {
                if (allCorners.Contains(corner))
                {
                    outerCorners.Remove(corner);
                }
                else
                {
                    outerCorners.Add(corner);
                    allCorners.Add(corner);
                }
            }
        }

        return outerCorners;
    }
}
