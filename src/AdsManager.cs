using UnityEngine;

/// <summary>
/// Shows the ads. One object serves the whole game: it is kept across scene loads, and the copy
/// that each later scene holds removes itself.
/// </summary>
public class AdsManager : MonoBehaviour
{
    public static AdsManager Instance;
    // Set by PlayUI's next-level button; LevelManager reads it once to open the level panel.
    public static bool IsNextLevelClicked;

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
    }

    public void ShowUnityAd()
    {
        AdNetwork.Show("Unity video");
    }

    public void ShowHeyzapAd()
    {
        AdNetwork.Show("Heyzap");
    }

    public void ShowInterstitial()
    {
        AdNetwork.Show("interstitial");
    }
}
