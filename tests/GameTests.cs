/*
 * Drives the example host end to end: each test starts a fresh "Game" scene through Program.Start,
 * types the same text lines a user would through Program.Feed, then inspects the Nok script, the
 * board fields and the GUI lines recorded in the last frame. Because each fed line is one input
 * frame followed by idle frames, the assertions see the state after pieces have slid home. Helpers
 * turn table and tray squares into pixel positions, and scene objects are looked up again on every
 * access because a restart replaces the whole scene. The last test bypasses the host and calls the
 * Board methods directly.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// Engine state is static.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Plays through the input lines that the example host reads, on a freshly loaded "Game" scene.
/// </summary>
public class GameTests
{
    /// <summary>
    /// LEFT's label at the start shows zero points in green, the colour these tests expect on the
    /// label of the player to move; after LEFT's move in the points test, green passes to RIGHT's
    /// label.
    /// </summary>
    private const string LeftMoves = "Label (10, 10, 400, 50) \"0 Points\" RGBA(0, 1, 0, 1)";

    /// <summary>
    /// xUnit builds a new instance for every test, so each test begins here; the load only takes
    /// effect at the end of the frame run by Start's empty Feed, and that load clears the previous
    /// test's scene.
    /// </summary>
    public GameTests()
    {
        Program.Start();
    }

    /// <summary>
    /// Not cached: a Restart or a new test clears the scene and builds a new Nok.
    /// </summary>
    private static Nok Nok
    {
        get { return GameObject.Find("Nok").GetComponent("Nok") as Nok; }
    }

    private static Board Table
    {
        get { return GameObject.Find("Table").GetComponent("Board") as Board; }
    }

    /// <summary>
    /// Asking for "Board" finds the component whether it is a SidedBoard or a Tray, because
    /// GetComponent also compares base type names.
    /// </summary>
    private static Board.Field Field(string board, int x, int y)
    {
        return (GameObject.Find(board).GetComponent("Board") as Board).GetField(new Board.Coordinate(x, y));
    }

    private static void Play(params string[] lines)
    {
        foreach (string line in lines)
        {
            Program.Feed(line);
        }
    }

    /// <summary>
    /// Pixel centres: table square (i, j), and LEFT's and RIGHT's tray squares below and above it.
    /// </summary>
    private static string OnTable(int i, int j, string click = "click")
    {
        // With 800 pixels showing 16 world units, 50 pixels make one unit and pixel 400 is world
        // 0; i = 0 gives 225, world -3.5, the centre of the first square of a table that spans -4
        // to 4.
        return click + " " + (225 + 50*i) + " " + (225 + 50*j);
    }

    private static string OnLeftTray(int i, int j)
    {
        // j = 0 gives pixel 25, world z -7.5, inside the left tray's span of -8 to -4.
        return OnTable(i, j - 4);
    }

    private static string OnRightTray(int i, int j)
    {
        // For j from 0 to 3 this lands on world z 4.5 to 7.5, inside the right tray's span of 4 to
        // 8.
        return OnTable(i, j + 8);
    }

    private static void AssertNewGame()
    {
        foreach (Player owner in new[] { Player.LEFT, Player.RIGHT })
        {
            var pieces = new HashSet<GamePiece>();
            for (int x = 0; x < 8; x++)
                for (int y = 0; y < 4; y++)
                {
                    Board.Field field = Field(owner == Player.LEFT ? "Tray Left" : "Tray Right", x, y);
                    Assert.Equal(owner, field.Piece1.Player);
                    pieces.Add(field.Piece1);
                    if (field.Area1 != Board.Area.FILLED)
                    {
                        Assert.Equal(owner, field.Piece2.Player);
                        pieces.Add(field.Piece2);
                    }
                }
            // A piece covers several squares, so the set counts each piece once before expecting
            // 12 per player.
            Assert.Equal(12, pieces.Count);
        }
        Assert.Equal(new[] { LeftMoves, "Label (390, 10, 400, 50) \"0 Points\" RGBA(1, 1, 1, 1)",
            "Button (250, 10, 300, 30) \"Restart\" RGBA(1, 1, 1, 1)" }, GUI.Drawn);
    }

    [Fact]
    public void StartFillsBothTraysWithZeroPointsAndLeftToMove()
    {
        AssertNewGame();
    }

    [Fact]
    public void PickUpOnlyFromYourOwnTray()
    {
        Play(OnLeftTray(0, 0));
        Assert.Same(Field("Tray Left", 0, 0).Piece1, Nok.SelectedPiece);

        // Escape first drops the held piece; with LEFT to move, a click on RIGHT's tray must then
        // pick nothing up.
        Play("key Escape", OnRightTray(0, 0));
        Assert.Null(Nok.SelectedPiece);
    }

    [Fact]
    public void HeldPieceTurnsAndEscapeRestoresItsRotation()
    {
        // The right click on the table turns the held piece once and RightArrow turns it a second
        // time.
        Play(OnLeftTray(2, 0), OnTable(4, 4, "rclick"), "key RightArrow");
        GamePiece piece = Nok.SelectedPiece;
        Assert.Equal(2, piece.Rotation.ClockwiseRotations);

        Play("key LeftArrow");
        Assert.Equal(1, piece.Rotation.ClockwiseRotations);

        Play("key Escape");
        Assert.Null(Nok.SelectedPiece);
        Assert.Equal(0, piece.Rotation.ClockwiseRotations);
    }

    [Fact]
    public void PlaceNeedsYourWallRowOrACornerOfYourOwnPiece()
    {
        // (3, 3) is neither in row 0 nor next to a LEFT piece, so the piece must stay in its tray
        // and stay held.
        Play(OnLeftTray(0, 0), OnTable(3, 3));
        GamePiece piece = Nok.SelectedPiece;
        Assert.NotNull(piece);
        Assert.Null(Field("Table", 3, 3).Piece1);
        Assert.Same(piece, Field("Tray Left", 0, 0).Piece1);

        Play(OnTable(0, 0));
        Assert.Same(piece, Field("Table", 0, 0).Piece1);
        Assert.Equal(Player.RIGHT, Nok.CurrentPlayer);

        // RIGHT's wall is row 7; LEFT may not build on a corner of RIGHT's piece.
        Play(OnRightTray(0, 0), OnTable(7, 7), OnLeftTray(1, 0), OnTable(6, 6));
        Assert.Null(Field("Table", 6, 6).Piece1);
        Play(OnTable(1, 1));
        Assert.NotNull(Field("Table", 1, 1).Piece1);

        // It is RIGHT's turn with nothing held, so clicking RIGHT's own piece on the table must
        // not pick it up.
        Play(OnTable(7, 7));
        Assert.Null(Nok.SelectedPiece);
    }

    [Fact]
    public void LabelsShowHalfOfBasePointsTimesOneMoreThanTheDistanceFromTheWall()
    {
        // LEFT, RIGHT, LEFT: after three placements RIGHT is to move, so green moves to RIGHT's
        // label.
        Play(OnLeftTray(2, 0), OnTable(0, 0), OnRightTray(0, 0), OnTable(7, 7), OnLeftTray(0, 0), OnTable(1, 2));
        Assert.Equal("Label (10, 10, 400, 50) \"5 Points\" RGBA(1, 1, 1, 1)", GUI.Drawn[0]);
        Assert.Equal("Label (390, 10, 400, 50) \"1 Points\" RGBA(0, 1, 0, 1)", GUI.Drawn[1]);
    }

    [Fact]
    public void RestartRebuildsTheScene()
    {
        // Pixel (400, 775) becomes GUI point (400, 25), with y counted from the top, which lies
        // inside the Restart button at (250, 10, 300, 30).
        Play(OnLeftTray(0, 0), OnTable(0, 0), "click 400 775");
        AssertNewGame();
        Assert.Equal(Player.LEFT, Nok.CurrentPlayer);
    }

    [Fact]
    public void RotatedPieceIsPlacedOnItsTurnedSquares()
    {
        // The piece from tray square (2, 0), turned once, is expected to cover (3, 0) and (4, 0)
        // but not (3, 1).
        Play(OnLeftTray(2, 0), OnTable(3, 0, "rclick"), OnTable(3, 0));
        GamePiece piece = Field("Table", 3, 0).Piece1;
        Assert.Same(piece, Field("Table", 4, 0).Piece1);
        Assert.Null(Field("Table", 3, 1).Piece1);
        Assert.Equal(1, piece.Rotation.ClockwiseRotations);
    }

    [Fact]
    public void TwoTrianglesShareASquareButAThirdIsRefused()
    {
        var moves = new[]
        {
            ("Pieces/1x2", GamePieceRotation.DEFAULT, 3, 0),
            ("Pieces/t-2x2", GamePieceRotation.DEFAULT, 3, 2),
            ("Pieces/t-2x2", GamePieceRotation.CW_180, 4, 3),
            ("Pieces/1x1", GamePieceRotation.DEFAULT, 4, 4)
        };
        // The Board is called directly, so no turn passes and every piece stays LEFT's; each move
        // must be allowed before it is placed.
        foreach (var (prefab, rotation, x, y) in moves)
        {
            GamePiece piece = GamePiece.InstantiatePiece(prefab, Player.LEFT, rotation);
            Assert.True(Table.CanPlacePieceAt(piece, new Board.Coordinate(x, y), Player.LEFT));
            Table.PlacePiece(piece, new Board.Coordinate(x, y));
        }
        // The two triangle pieces both touch (3, 3), so that square is expected to hold a second
        // piece.
        Assert.NotNull(Field("Table", 3, 3).Piece2);

        GamePiece third = GamePiece.InstantiatePiece("Pieces/t-2x2", Player.LEFT, GamePieceRotation.CW_180);
        Assert.False(Table.CanPlacePieceAt(third, new Board.Coordinate(3, 4), Player.LEFT));

        // Without the triangle stored first, (3, 3) still holds the other half.
        Table.RemovePiece(Field("Table", 3, 3).Piece1);
        GamePiece square = GamePiece.InstantiatePiece("Pieces/1x1", Player.LEFT, GamePieceRotation.DEFAULT);
        // The remaining half still fills (3, 3), so even a whole square piece is refused there.
        Assert.False(Table.CanPlacePieceAt(square, new Board.Coordinate(3, 3), Player.LEFT));
    }
}
