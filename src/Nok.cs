/*
 * Runs turns and input. With no piece selected, a left click picks a piece that its board lets the
 * current player lift. With one selected, the keys and right click turn it, Escape cancels, and a
 * left click on a board tries to move it there. A successful move lifts the piece off its board,
 * places it on the target and passes the turn. OnGUI shows both players' scores from the table and
 * a restart button.
 */
using System;
using UnityEngine;

public class Nok : MonoBehaviour
{
    public Player CurrentPlayer;
    public GamePiece SelectedPiece;
    /// <summary>
    /// Rotation at the moment of selection, written back by DeselectPiece so turns made while
    /// choosing are undone on cancel.
    /// </summary>
    public GamePieceRotation SelectedRotation;

    void Start()
    {

    }

    void Update()
    {
        if (SelectedPiece != null)
        {
            if (Input.GetMouseButtonDown(1) || Input.GetKeyDown(KeyCode.RightArrow))
            {
                SelectedPiece.Rotation = SelectedPiece.Rotation.RotateClockwise(1);
            }

            if (Input.GetKeyDown(KeyCode.LeftArrow))
            {
                SelectedPiece.Rotation = SelectedPiece.Rotation.RotateClockwise(3);
            }

            if (Input.GetKeyDown(KeyCode.Escape))
            {
                DeselectPiece();
            }

            if (Input.GetMouseButtonDown(0))
            {
                Ray inputRay = Camera.main.ScreenPointToRay(Input.mousePosition);
                RaycastHit hit;
                // Only colliders on layer 9 are hit, and the object hit must carry a Board.
                Physics.Raycast(inputRay, out hit, 100, 1 << 9);

                if (hit.collider != null)
                {
                    Board board = hit.collider.gameObject.GetComponent("Board") as Board;

                    if (board != null)
                    {
                        var bounds = board.collider.bounds;

                        // Hit point relative to the board's minimum corner, with world X and Z as
                        // the board's two axes, as SelectedPosition expects.
                        var bpos = new Vector2(hit.point.x - bounds.min.x, hit.point.z - bounds.min.z);

                        // Shifts the hit point so the click lands on the piece's centre rather
                        // than its anchor square.
                        bpos -= board.GetCenter(SelectedPiece.CurrentPositions(new Board.Coordinate(0, 0))) - new Vector2(0.5f, 0.5f);
                            
                        var pos = board.SelectedPosition(bpos);
                        // The turn passes only on a successful move; after a rejected click the
                        // piece stays selected.
                        if (MoveSelectedPiece(board, pos.Coordinate))
                        {
                            EndTurn();
                        }
                    }
                }
            }
        }
        else
        {
            if (Input.GetMouseButtonDown(0))
            {
                Ray inputRay = Camera.main.ScreenPointToRay(Input.mousePosition);
                RaycastHit hit;
                Physics.Raycast(inputRay, out hit, 100, 1 << 8);

                if (hit.collider != null)
                {
                    GamePiece piece = hit.collider.gameObject.GetComponent("GamePiece") as GamePiece;

                    // The piece's own board must allow the current player to lift it, so pieces on
                    // the table or in the other player's tray cannot be picked.
                    if (piece.Board.CanRemovePiece(piece, CurrentPlayer))
                    {
                        SelectPiece(piece);
                    }
                }
            }
        }
    }

    void OnGUI()
    {
        SidedBoard board = GameObject.Find("Table").GetComponent("Board") as SidedBoard;

        if (board != null)
        {
            // Scores are shown at half of CalculatePoints.
            var leftPoints = board.CalculatePoints(Player.LEFT)*0.5f;
            var rightPoints = board.CalculatePoints(Player.RIGHT)*0.5f;
            GUIStyle leftPointsStyle = new GUIStyle();
            leftPointsStyle.alignment = TextAnchor.MiddleLeft;
            leftPointsStyle.fontSize = 30;
            leftPointsStyle.fontStyle = FontStyle.Bold;
            leftPointsStyle.normal.textColor = CurrentPlayer == Player.LEFT ? Color.green : Color.white;
            GUI.Label(new Rect(10, 10, 400, 50), leftPoints + " Points", leftPointsStyle);

            GUIStyle rightPointsStyle = new GUIStyle();
            rightPointsStyle.alignment = TextAnchor.MiddleRight;
            rightPointsStyle.fontSize = 30;
            rightPointsStyle.fontStyle = FontStyle.Bold;
            rightPointsStyle.normal.textColor = CurrentPlayer == Player.RIGHT ? Color.green : Color.white;
            GUI.Label(new Rect(Screen.width - 410, 10, 400, 50), rightPoints + " Points", rightPointsStyle);
        }

        if (GUI.Button(new Rect(Screen.width/2 - 150, 10, 300, 30), "Restart"))
        {
            Application.LoadLevel("Game");
        }
    }

    /// <summary>
    /// Deselecting first returns any previously selected piece to its saved rotation.
    /// </summary>
    public void SelectPiece(GamePiece piece)
    {
        DeselectPiece();

        SelectedPiece = piece;
        SelectedRotation = piece.Rotation;
    }

    public void DeselectPiece()
    {
        if (SelectedPiece != null)
        {
            SelectedPiece.Rotation = SelectedRotation;
        }
        SelectedPiece = null;
        SelectedRotation = null;
    }

    public void EndTurn()
    {
        CurrentPlayer = CurrentPlayer == Player.RIGHT ? Player.LEFT : Player.RIGHT;
        DeselectPiece();
    }

    /// <summary>
    /// Placement is checked while the piece still sits on its current board. SelectedRotation is
    /// set to the present rotation before deselecting, so the turn chosen is kept rather than
    /// reverted.
    /// </summary>
    public bool MoveSelectedPiece(Board board, Board.Coordinate position)
    {
        if (SelectedPiece != null && board.CanPlacePieceAt(SelectedPiece, position, CurrentPlayer))
        {
            var piece = LiftSelectedPiece();
            if (piece != null)
            {
                SelectedRotation = piece.Rotation;
                DeselectPiece();
                board.PlacePiece(piece, position);
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Returns null and leaves the piece in place when its board refuses removal.
    /// </summary>
    public GamePiece LiftSelectedPiece()
    {
        if (SelectedPiece != null && SelectedPiece.Board.CanRemovePiece(SelectedPiece, CurrentPlayer))
        {
            SelectedPiece.Board.RemovePiece(SelectedPiece);
            return SelectedPiece;
        }
        return null;
    }
}
