/*
 * Test hooks that, when AdsYomob.Instance exists, preload ads or show a real or test-view ad.
 * ShowAd and ShowTestAd use relive, the 1 variants use end and the 2 variants use earnDiamond.
 * Calls made before AdsYomob has run Awake do nothing.
 */
using UnityEngine;

public class TestAds : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
    }

    #region text

    /// <summary>
    /// Reassigns the SDK callbacks and starts another preload.
    /// </summary>
    public void LoadAds()
    {
        if (AdsYomob.Instance != null)
        {
            AdsYomob.Instance.PreloadAd();
        }
    }
    public void ShowAd()
    {
        if (AdsYomob.Instance != null)
        {
            AdsYomob.Instance.ShowAd(AdsType.relive);
        }
    }

    public void ShowTestAd()
    {
        if (AdsYomob.Instance != null)
        {
            AdsYomob.Instance.ShowTestView(AdsType.relive);
        }
    }
    
    public void ShowAd1()
    {
        if (AdsYomob.Instance != null)
        {
            AdsYomob.Instance.ShowAd(AdsType.end);
        }
    }

    public void ShowTestAd1()
    {
        if (AdsYomob.Instance != null)
        {
            AdsYomob.Instance.ShowTestView(AdsType.end);
        }
    }
    
    public void ShowAd2()
    {
        if (AdsYomob.Instance != null)
        {
            AdsYomob.Instance.ShowAd(AdsType.earnDiamond);
        }
    }

    public void ShowTestAd2()
    {
        if (AdsYomob.Instance != null)
        {
            AdsYomob.Instance.ShowTestView(AdsType.earnDiamond);
        }
    }

    #endregion

}
