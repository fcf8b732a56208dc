// Stand-in for the ad plugin's Demo component: no ads are shown, it only keeps whether they would be.
using UnityEngine;

public class Demo : MonoBehaviour
{
    public bool adsShown = true;

    public void ShowAds()
    {
        adsShown = true;
    }

    public void HideAds()
    {
        adsShown = false;
    }
}
