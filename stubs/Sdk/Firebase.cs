// Plain stand-in for the Firebase SDK: UIManagerScriptDesign only names the namespace, which a
// compiled assembly holds only through a type in it.
namespace Firebase
{
    internal static class StandIn
    {
    }
}
