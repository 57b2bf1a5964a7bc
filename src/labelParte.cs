/*
 * Reads the part index chosen on the selection screen once at start and writes the matching
 * difficulty label into all six Text fields.
 */
using UnityEngine;
using UnityEngine.UI;

public class labelParte : MonoBehaviour
{
    public Text label1;

    public Text label2;

    public Text label3;

    public Text label4;

    public Text label5;

    public Text label6;

    private string texto;

    private void Start()
    {
        // Each value from 1 to 11 selects one label; a value outside that range matches no branch
        // and leaves texto null.
        if (UIManagerSelScript0.parte == 1)
        {
            texto = "简单";
        }
        if (UIManagerSelScript0.parte == 2)
        {
            texto = "困难";
        }
        if (UIManagerSelScript0.parte == 3)
        {
            texto = "大师";
        }
        if (UIManagerSelScript0.parte == 4)
        {
            texto = "天才";
        }
        if (UIManagerSelScript0.parte == 5)
        {
            texto = "NUEVOS";
        }
        if (UIManagerSelScript0.parte == 6)
        {
            texto = "混合";
        }
        if (UIManagerSelScript0.parte == 7)
        {
            texto = "MIXnew";
        }
        if (UIManagerSelScript0.parte == 8)
        {
            texto = "疯子";
        }
        if (UIManagerSelScript0.parte == 9)
        {
            texto = "基础";
        }
        if (UIManagerSelScript0.parte == 10)
        {
            texto = "水池";
        }
        if (UIManagerSelScript0.parte == 11)
        {
            texto = "水池 6x6";
        }
        // The same string goes to every label, so all six always agree.
        label1.text = texto;
        label2.text = texto;
        label3.text = texto;
        label4.text = texto;
        label5.text = texto;
        label6.text = texto;
    }
}
