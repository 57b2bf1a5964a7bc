/// <summary>
/// Designer basin piece: ControlFijo dresses its fixed mark; the basin handles its own water.
/// </summary>
public class ControlPiezaCubetaB : ControlFijo
{
}
