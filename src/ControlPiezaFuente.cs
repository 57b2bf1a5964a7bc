public class ControlPiezaFuente : ControlPieza
{
}
