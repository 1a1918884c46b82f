using UnityEngine;
using ChartboostSDK;

/// For working with chartboost SDK for integrating adverts

public class AdController : MonoBehaviour
{


    // Use this for initialization
    void Start()
    {
        // Cache early so the first show request can find an ad.
        Chartboost.cacheInterstitial(CBLocation.Default);
    }


    public void ShowInterstitialAd()
    {

        if (Chartboost.hasInterstitial(CBLocation.Default))
        {
            Chartboost.showInterstitial(CBLocation.Default);

            Debug.Log("AdUnitCalled");
        }
        else
        {
            // Nothing shows on this call; caching lets a later call find an ad ready.
            Chartboost.cacheInterstitial(CBLocation.Default);
        }

    }
}
