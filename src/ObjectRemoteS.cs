/*
 * Publishes the rewarded-ad interval set in the Inspector to PlayerPrefs under intervalRewarded at
 * start, and shows both the raw and the stored value.
 */
using UnityEngine;
using UnityEngine.UI;

public class ObjectRemoteS : MonoBehaviour
{
    public int intervalRewardedHelp;

    public Text textInterval;

    public Text textInterval1;

    public int intervalRewarded;

    private void Start()
    {
        textInterval1.text = " " + intervalRewardedHelp;
        // For example, 0 stores 1 and 3 stores 3; negative values are stored unchanged.
        if (intervalRewardedHelp != 0)
        {
            intervalRewarded = intervalRewardedHelp;
        }
        else
        {
            intervalRewarded = 1;
        }
        PlayerPrefs.SetInt("intervalRewarded", intervalRewarded);
        textInterval.text = " " + intervalRewarded;
    }
}
