/// <summary>
/// Level-select state kept across scenes: designer mode, whether the solution is loaded instead of
/// the level, and the panel of levels in view (ventana, 1 to 5).
/// </summary>
public class UIManagerSelScript
{
	public static int var_design;

	public static int var_solucion;

	public static int ventana = 1;
}
