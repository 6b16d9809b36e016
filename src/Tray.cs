/*
 * A player's 8×4 store of starting pieces. Start fills it with the default set, only the owner may
 * lift pieces out, and the player-aware check never lets a piece back in.
 */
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
    /// Mirroring starts from the far edge (7 in X, 3 in Y) and steps backward, so mirrorX maps
    /// column k to 7 - k. Pieces enter through PlaceInitialPiece, which uses the plain occupancy
    /// check and snaps each one into place at once.
    /// </summary>
    public void FillDefaultTray(Player player, bool mirrorX, bool mirrorY)
    {
        int stepX = mirrorX ? -1 : 1;
        int stepY = mirrorY ? -1 : 1;
        int startX = mirrorX ? 7 : 0;
        int startY = mirrorY ? 3 : 0;

        //1x1
        PlaceInitialPiece(GamePiece.InstantiatePiece("Pieces/1x1", player, GamePieceRotation.DEFAULT), new Coordinate(startX + 0*stepX, startY + 0*stepY));
		PlaceInitialPiece(GamePiece.InstantiatePiece("Pieces/1x1", player, GamePieceRotation.DEFAULT), new Coordinate(startX + 1*stepX, startY + 0*stepY));
		PlaceInitialPiece(GamePiece.InstantiatePiece("Pieces/1x1", player, GamePieceRotation.DEFAULT), new Coordinate(startX + 0*stepX, startY + 1*stepY));
		PlaceInitialPiece(GamePiece.InstantiatePiece("Pieces/1x1", player, GamePieceRotation.DEFAULT), new Coordinate(startX + 1*stepX, startY + 1*stepY));
		//1x2
        PlaceInitialPiece(GamePiece.InstantiatePiece("Pieces/1x2", player, GamePieceRotation.DEFAULT), new Coordinate(startX + 2*stepX, startY + 0*stepY));
        PlaceInitialPiece(GamePiece.InstantiatePiece("Pieces/1x2", player, GamePieceRotation.DEFAULT), new Coordinate(startX + 7*stepX, startY + 0*stepY));
		//4x2
        PlaceInitialPiece(GamePiece.InstantiatePiece("Pieces/4x2", player, GamePieceRotation.DEFAULT), new Coordinate(startX + 3*stepX, startY + 0*stepY));
       PlaceInitialPiece(GamePiece.InstantiatePiece("Pieces/4x2", player, GamePieceRotation.DEFAULT), new Coordinate(startX + 4*stepX, startY + 2*stepY));
		//2x2
		PlaceInitialPiece(GamePiece.InstantiatePiece("Pieces/t-2x2", player, GamePieceRotation.DEFAULT), new Coordinate(startX + 0*stepX, startY + 2*stepY));
		PlaceInitialPiece(GamePiece.InstantiatePiece("Pieces/t-2x2", player, GamePieceRotation.DEFAULT), new Coordinate(startX + 2*stepX, startY + 2*stepY));
		// These two use CW_180, so their cells are mirrored through the anchor as RotatePosition
		// does for two turns.
		PlaceInitialPiece(GamePiece.InstantiatePiece("Pieces/t-2x2", player, GamePieceRotation.CW_180), new Coordinate(startX + 1*stepX, startY + 3*stepY));
		PlaceInitialPiece(GamePiece.InstantiatePiece("Pieces/t-2x2", player, GamePieceRotation.CW_180), new Coordinate(startX + 3*stepX, startY + 3*stepY));
    }

	public override bool CanRemovePiece(GamePiece piece, Player player)
	{
		return this.Owner.Equals(player);
	}
	
	/// <summary>
	/// Always refusing means a lifted piece can never be dropped into a tray.
	/// </summary>
	public override bool CanPlacePieceAt (GamePiece piece, Coordinate coord, Player player)
	{
		return false;
	}
}
