public class ControlPiezaPfuente : ControlPieza
{
}
