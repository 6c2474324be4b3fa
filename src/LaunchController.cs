/*
 * Creates the app's lasting service objects once per run, and sets the frame rate and screen
 * sleep.
 */
using UnityEngine;

public class LaunchController : MonoBehaviour {

    public bool useAds;
    /// <summary>
    /// Static, so it survives scene reloads. A later LaunchController, for example after the launch
    /// scene loads again, skips the setup and makes no duplicates.
    /// </summary>
    static bool init = false;

	// Use this for initialization
	void Awake () {
        if(!init)
        {
            // GameAttribute and PlayerDataManager share one object, and DontDestroyOnLoad keeps it
            // across scene changes.
            GameObject attrObj = new GameObject("GameAttribute");
            attrObj.AddComponent<GameAttribute>();
            attrObj.AddComponent<PlayerDataManager>();
            DontDestroyOnLoad(attrObj);

            GameObject javaEventLitenerObj = new GameObject("JavaEventListener");
            javaEventLitenerObj.AddComponent<JavaEventListener>();
            DontDestroyOnLoad(javaEventLitenerObj);

            init = true;
        }
	}

    // Use this for initialization
    void Start()
    {
        // Caps the frame rate at 30 and keeps the screen from dimming while the game runs.
        Application.targetFrameRate = 30;
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
    }


    /// <summary>
    /// Loads an ad prefab for iOS or Android from Resources and instantiates it under the name
    /// "DomobAds". On other platforms, or when the load returns null, nothing is created.
    /// </summary>
    void LoadDomobAds()
    {
        GameObject domobObj = null;

        if(Application.platform == RuntimePlatform.IPhonePlayer)
        {
            domobObj = Resources.Load<GameObject>("GamePrefabs/Ad/DomobAdsIos");
        }
        else if (Application.platform == RuntimePlatform.Android)
        {
            domobObj = Resources.Load<GameObject>("GamePrefabs/Ad/DomobAdsAndroid");
        }

        if (null != domobObj)
        {
            GameObject domobInitObj = Instantiate(domobObj);
            domobInitObj.name = "DomobAds";
        }
    }
}
