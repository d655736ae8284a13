/*
 * Keeps one persistent ads object that shows rewarded videos and pays a bonus when one is watched
 * to the end. The first instance becomes THIS and survives scene loads, and later ones destroy
 * their GameObject. Start initializes the SDK with adsKey, and ShowVideo passes HandleShowResult
 * as the callback.
 */
using UnityEngine;
using UnityEngine.Advertisements;

namespace ZALDATO
{
    public class ZALDATOUnityAds : MonoBehaviour
    {

        public static ZALDATOUnityAds THIS;
        public string adsKey;
        void Awake()
        {
            if (THIS == null)
            {
                THIS = this;
                DontDestroyOnLoad(this);
            }
            else
            {
                if (THIS != this)
                {
                    Destroy(gameObject);
                }
            }
        }

        // Use this for initialization
        void Start()
        {
            Advertisement.Initialize(adsKey);
        }

        // Update is called once per frame
        void Update()
        {

        }
        public void ShowVideo()
        {
            // If the placement is not ready yet, nothing is shown and only an error is logged.
            if (Advertisement.IsReady("rewardedVideo"))
            {
                var options = new ShowOptions { resultCallback = HandleShowResult };
                Advertisement.Show("rewardedVideo", options);
            }
            else
            {
                Debug.LogError("----------");
            }
        }
        void HandleShowResult(ShowResult result)
        {
            switch (result)
            {
                case ShowResult.Finished:
                    Debug.LogError("Add Bonus Here");
                    // Only a finished video pays, while skipped and failed results do nothing.
                    ZALDATOScripts.THIS.PayBonus();
                    break;
                case ShowResult.Skipped:

                    break;
                case ShowResult.Failed:

                    break;
            }
        }
    }

}
