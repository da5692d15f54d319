/// <summary>
/// Mutable value-type pair of integer X and Y, copied on assignment.
/// </summary>
public struct Index2D
{
	public int X;
	public int Y;

	public Index2D(int x, int y)
	{
		X = x;
		Y = y;
	}
}
