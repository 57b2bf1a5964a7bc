/// <summary>
/// Designer fountain stone: ControlFijo dresses its fixed and texture marks; it has no water inlets.
/// </summary>
public class ControlPiezaPfuente : ControlFijo
{
}
