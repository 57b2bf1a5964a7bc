/// <summary>
/// Designer piece with the fixed and texture 4 marks, which ControlFijo dresses; no water inlets.
/// </summary>
public class ControlPiezaC : ControlFijo
{
}
