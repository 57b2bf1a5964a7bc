/// <summary>
/// Choices of the first menu screens kept across scenes: the pack being played (parte, counted
/// from 1), the scene that opened the store (callingScene) and whether the designer is on.
/// </summary>
public class UIManagerSelScript0
{
	public static int parte = 1;

	public static int callingScene;

	public static int var_design;
}
