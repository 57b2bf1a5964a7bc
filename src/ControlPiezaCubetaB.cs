public class ControlPiezaCubetaB : ControlPieza
{
}
