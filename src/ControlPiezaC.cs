public class ControlPiezaC : ControlPieza
{
}
