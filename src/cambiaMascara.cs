/// <summary>
/// Designer lateral brick: ControlFijo dresses its fixed and texture marks.
/// </summary>
public class cambiaMascara : ControlFijo
{
}
