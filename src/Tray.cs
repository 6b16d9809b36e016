using System;
using UnityEngine;

public class Tray : Board
{
    public Player Owner;

    public override void Start()
    {
        base.Start();
        InitializeWithSize(8, 4);
        FillDefaultTray(Owner, false, false);
    }

    /// <summary>
    /// Mirroring flips offsets around the far edge (7 across, 3 down) of the 8x4 tray.
    /// </summary>
    public void FillDefaultTray(Player player, bool mirrorX, bool mirrorY)
    {
        int a = mirrorX ? -1 : 1;
        int b = mirrorY ? -1 : 1;
        int c = mirrorX ? 7 : 0;
        int d = mirrorY ? 3 : 0;

        //1x1
        PlaceInitialPiece(GamePiece.InstantiatePiece("Pieces/1x1", player, GamePieceRotation.DEFAULT), new Coordinate(c + 0*a, d + 0*b));
		PlaceInitialPiece(GamePiece.InstantiatePiece("Pieces/1x1", player, GamePieceRotation.DEFAULT), new Coordinate(c + 1*a, d + 0*b));
		PlaceInitialPiece(GamePiece.InstantiatePiece("Pieces/1x1", player, GamePieceRotation.DEFAULT), new Coordinate(c + 0*a, d + 1*b));
		PlaceInitialPiece(GamePiece.InstantiatePiece("Pieces/1x1", player, GamePieceRotation.DEFAULT), new Coordinate(c + 1*a, d + 1*b));
		//1x2
        PlaceInitialPiece(GamePiece.InstantiatePiece("Pieces/1x2", player, GamePieceRotation.DEFAULT), new Coordinate(c + 2*a, d + 0*b));
        PlaceInitialPiece(GamePiece.InstantiatePiece("Pieces/1x2", player, GamePieceRotation.DEFAULT), new Coordinate(c + 7*a, d + 0*b));
		//4x2
        PlaceInitialPiece(GamePiece.InstantiatePiece("Pieces/4x2", player, GamePieceRotation.DEFAULT), new Coordinate(c + 3*a, d + 0*b));
       PlaceInitialPiece(GamePiece.InstantiatePiece("Pieces/4x2", player, GamePieceRotation.DEFAULT), new Coordinate(c + 4*a, d + 2*b));
		//2x2
		PlaceInitialPiece(GamePiece.InstantiatePiece("Pieces/t-2x2", player, GamePieceRotation.DEFAULT), new Coordinate(c + 0*a, d + 2*b));
		PlaceInitialPiece(GamePiece.InstantiatePiece("Pieces/t-2x2", player, GamePieceRotation.DEFAULT), new Coordinate(c + 2*a, d + 2*b));
		PlaceInitialPiece(GamePiece.InstantiatePiece("Pieces/t-2x2", player, GamePieceRotation.CW_180), new Coordinate(c + 1*a, d + 3*b));
		PlaceInitialPiece(GamePiece.InstantiatePiece("Pieces/t-2x2", player, GamePieceRotation.CW_180), new Coordinate(c + 3*a, d + 3*b));
    }

	/// <summary>
	/// Only the owner may take pieces from the tray.
	/// </summary>
	public override bool CanRemovePiece(GamePiece piece, Player player)
	{
		return this.Owner.Equals(player);
	}
	
	/// <summary>
	/// Pieces can never be returned to a tray.
	/// </summary>
	public override bool CanPlacePieceAt (GamePiece piece, Coordinate coord, Player player)
	{
		return false;
	}
}
