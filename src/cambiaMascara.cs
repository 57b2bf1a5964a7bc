public class cambiaMascara : ControlPieza
{
}
