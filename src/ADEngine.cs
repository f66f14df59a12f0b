/*
 * Starts the IronSource rewarded-video SDK once per app run and forwards pause events to it. The
 * static flag stops later copies of this object from initialising again. The first copy survives
 * scene loads through DontDestroyOnLoad.
 */
using UnityEngine;

public class ADEngine : MonoBehaviour
{
    public static GameObject IronSourcePrefab = null;
    public GameObject IronSourceCallbacksPrefab;

    // use this for initialization
    void Start()
    {
        // Every copy refreshes the static prefab reference, including copies that skip
        // initialisation.
        IronSourcePrefab = IronSourceCallbacksPrefab;
        if (!adInitializes) {
            //Keeps an instance of this object when moving across scenes
            DontDestroyOnLoad(gameObject);
            //Calls the init function
            Init();
            adInitializes = true;
        }
    }

    //Initialize the SDK
    private void Init()
    {
        IronSource.Agent.init("YOUR_IRONSOURCE_APP_KEY", new string[] { IronSourceAdUnits.REWARDED_VIDEO });

        // VALIDATE INTEGRATION
        IronSource.Agent.validateIntegration();
        //Instantiate the IronSourceCallbacks prefab
        Instantiate(IronSourceCallbacksPrefab);
    }

    //Forwards the application pause state to the SDK
    private void OnApplicationPause(bool isPaused)
    {
        if (IronSource.Agent != null)
        {
            IronSource.Agent.onApplicationPause(isPaused);
        }
    }

    static bool adInitializes = false;
}
