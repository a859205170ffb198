using UnityEngine;
using UnityEngine.Advertisements;

public class AdsManager : MonoBehaviour {

    /// <summary>
    /// Each scene's AdsManager takes it over in Awake; null before any Awake.
    /// </summary>
    public static AdsManager Instance { set; get; }

    void Awake()
    {
        Instance = this;
    }

    public void showInterstatial()
    {
        //ADSUNLOCK is set once ads are bought away
        if (PlayerPrefs.GetInt("ADSUNLOCK") != 1)
        {
            Advertisement.Show();
        }
    }
}
