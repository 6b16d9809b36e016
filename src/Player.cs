/// <summary>
/// The two sides; SidedBoard scores LEFT from row 0 and RIGHT from the last row.
/// </summary>
public enum Player
{
	LEFT,
	RIGHT
}
