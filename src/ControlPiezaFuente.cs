/// <summary>
/// Designer fountain piece: ControlFijo dresses its fixed and texture marks; it has no water inlets.
/// </summary>
public class ControlPiezaFuente : ControlFijo
{
}
