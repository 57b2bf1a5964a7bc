/// <summary>
/// The mouse axis that Helper.GetMouseAxis reads.
/// </summary>
public enum MouseAxis
{
	x,
	y
}
