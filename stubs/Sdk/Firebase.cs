// Plain stand-in for the Firebase SDK: UIManagerScriptDesign only names the namespace.
namespace Firebase
{
}
