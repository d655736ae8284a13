/*
 * Loads cross-promotion ad data into shared static state and then keeps it rotating. Start copies
 * inspector settings and ad unit IDs into ZALDATOData and ZALDATOKeyID and fills
 * ZALDATOData.deviceID through GetAndroidID. After a connectivity check, it makes four ad-list
 * requests in turn and turns each JSON result array into GameItem lists on ZALDATOData. Update
 * then advances the shared interstitial and banner indexes on timers, wrapping to zero, so code
 * reading those indexes sees a rotating current item. ActionImpresstion posts dp_ as JSON with the
 * same pn and d headers that the list requests use.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ZALDATO
{
    public class ZALDATOInitAds : MonoBehaviour
    {
        public GameObject zaldato;
        public string admobBannerID;
        public string admobInterstitialID;
        public string admobVideoID;
        public string facebookBannerID;
        public string facebookInterstitialID;
        public string unityID;
        public GameObject gBanner;
        public string GameID;
        public string GamePackage;
        public bool isPortrait;
        public bool isShowBannerBottom;
        /// <summary>
        /// Start publishes this array's length minus one as ZALDATOData.totalIcon, so three icons
        /// give 2 and an empty array gives -1.
        /// </summary>
        public GameObject[] gIcons;
        /// <summary>
        /// Seconds since the interstitial index last moved; Update adds frame time and resets it to
        /// zero on each step.
        /// </summary>
        private float timeCounterIn;
        /// <summary>
        /// Seconds since the banner index last moved, handled the same way as timeCounterIn.
        /// </summary>
        private float timeCounterBanner;
        /// <summary>
        /// ActionImpresstion serializes this object as the impression request body, and Start gives
        /// it a new empty adIds list.
        /// </summary>
        DataParse dp_ = new DataParse();

        void Awake()
        {
            // Keeps this object alive across scene loads, so Update's rotation timers keep
            // running.
            DontDestroyOnLoad(this);
        }
        System.Collections.IEnumerator Start()
        {
            // The shared settings are assigned before zaldato is instantiated, so they are already
            // in place when the copy is created.
            ZALDATOData.isPortrait = isPortrait;
            ZALDATOData.isShowBannerBottom = isShowBannerBottom;
            ZALDATOData.gameID = GameID;
            ZALDATOData.GamePackage = GamePackage;
            Instantiate(zaldato);
            //Get Android ID
            this.GetAndroidID();
            //For Check Internet
            WWW www = new WWW("https://www.google.com");
            // If this reachability request fails, Start ends here, so no key IDs are assigned and
            // no ad lists are created or fetched.
            yield return www;
            if (!string.IsNullOrEmpty(www.error))
            {
                Debug.LogError("Cannot connect to Server, pls try again");
                yield break;
            }
            //APIS
            ZALDATOKeyID.admobBannerID = admobBannerID;
            ZALDATOKeyID.admobInterID = admobInterstitialID;
            ZALDATOKeyID.admobVideoID = admobVideoID;
            ZALDATOKeyID.fbBannerID = facebookBannerID;
            ZALDATOKeyID.fbInterID = facebookInterstitialID;
            ZALDATOKeyID.unityID = unityID;
            // Becomes -1 when gIcons is empty.
            ZALDATOData.totalIcon = gIcons.Length - 1;

            // The lists are replaced before any request returns, so the null checks in Update
            // start passing here even while the lists are still empty.
            ZALDATOData.lstBanner = new List<GameItem>();
            ZALDATOData.lstIcon = new List<GameItem>();
            ZALDATOData.lstInter = new List<GameItem>();
            ZALDATOData.lstMoreGame = new List<GameItem>();

            // Every list request sends the package name as pn and the device ID as d.
            Dictionary<string, string> dicHeader = new Dictionary<string, string>();
            dicHeader.Add("pn", ZALDATOData.GamePackage);
            // deviceID is filled only on Android with network access; on other platforms it keeps
            // whatever value ZALDATOData already held.
            dicHeader.Add("d", ZALDATOData.deviceID);
            // Each request yields until its response arrives, so the four fetches run one after
            // another: banner, interstitial, more-games, then icon.
            WWW wwBanner = new WWW(ZALDATOData.zaldatoGetAds + "?itemCount=10&type=2", null, dicHeader);
            yield return wwBanner;
            var jBannerRAW = SimpleJSON.JSON.Parse(wwBanner.text);
            // Each entry of the result array becomes one GameItem, and the loop bound is the
            // array's Count.
            for (int i = 0; i < jBannerRAW["result"].Count; i++)
            {
                var item = new GameItem();
                item.adsType = ZALDATOCrossAds.ADS_TYPE.BANNER;
                item.id = jBannerRAW["result"][i]["id"];
                item.duration = jBannerRAW["result"][i]["duration"];
                item.uri = jBannerRAW["result"][i]["uri"];
                item.imageUrl = jBannerRAW["result"][i]["imageUrl"];
                ZALDATOData.lstBanner.Add(item);
            }
            WWW wwInt = new WWW(ZALDATOData.zaldatoGetAds + "?itemCount=10&type=4", null, dicHeader);
            yield return wwInt;
            var jIntRAW = SimpleJSON.JSON.Parse(wwInt.text);
            for (int i = 0; i < jIntRAW["result"].Count; i++)
            {
                var item = new GameItem();
                item.id = jIntRAW["result"][i]["id"];
                item.adsType = ZALDATOCrossAds.ADS_TYPE.INTERESTITIAL;
                item.duration = jIntRAW["result"][i]["duration"];
                item.uri = jIntRAW["result"][i]["uri"];
                item.imageUrl = jIntRAW["result"][i]["imageUrl"];
                ZALDATOData.lstInter.Add(item);
            }
            // More-games items reuse the ICON ads type and, unlike banner and interstitial items,
            // also copy title.
            WWW wwMG = new WWW(ZALDATOData.zaldatoGetAds + "?itemCount=10&type=32", null, dicHeader);
            yield return wwMG;
            var jMG = SimpleJSON.JSON.Parse(wwMG.text);
            for (int i = 0; i < jMG["result"].Count; i++)
            {
                var item = new GameItem();
                item.adsType = ZALDATOCrossAds.ADS_TYPE.ICON;
                item.id = jMG["result"][i]["id"];
                item.title = jMG["result"][i]["title"];
                item.duration = jMG["result"][i]["duration"];
                item.uri = jMG["result"][i]["uri"];
                item.imageUrl = jMG["result"][i]["imageUrl"];
                ZALDATOData.lstMoreGame.Add(item);
            }
            WWW wwIcon = new WWW(ZALDATOData.zaldatoGetAds + "?itemCount=10&type=16", null, dicHeader);
            yield return wwIcon;
            var jICON = SimpleJSON.JSON.Parse(wwIcon.text);
            dp_.adIds = new List<int>();
            for (int i = 0; i < jICON["result"].Count; i++)
            {
                var item = new GameItem();
                item.adsType = ZALDATOCrossAds.ADS_TYPE.ICON;
                item.id = jICON["result"][i]["id"];
                item.title = jICON["result"][i]["title"];
                item.duration = jICON["result"][i]["duration"];
                item.uri = jICON["result"][i]["uri"];
                item.imageUrl = jICON["result"][i]["imageUrl"];
                ZALDATOData.lstIcon.Add(item);
            }
        }
        void GetAndroidID()
        {
            // Without network access the device lookup is skipped entirely.
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                return;
            }
            else if (Application.platform == RuntimePlatform.Android)
            {
                AndroidJavaClass cls = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                AndroidJavaObject context = cls.GetStatic<AndroidJavaObject>("currentActivity");
                AndroidJavaObject zaldatoHelper = new AndroidJavaObject("broadcast.zaldato.com.imobroadcast.MainActivity");
                // The helper receives the current activity before any of its queries are called.
                zaldatoHelper.Call("setContext", context);                
                int verCode = zaldatoHelper.Call<int>("zaldatoGetVersionCode");
                string preferencePayload = zaldatoHelper.Call<string>("zaldatoGetReferrer");
                string inforAppRAW = zaldatoHelper.Call<string>("phoneInfo");
                var inforApp = new ZALDATOAppInfo();
                // phoneInfo returns JSON; of its fields, only imei leaves this method, as
                // ZALDATOData.deviceID.
                var j = SimpleJSON.JSON.Parse(inforAppRAW);
                inforApp.appVersion = j["appVersion"];
                inforApp.imei = j["imei"];
                inforApp.manufacturer = j["manufacturer"];
                inforApp.model = j["model"];
                inforApp.phone = j["phone"];
                inforApp.sdk = j["sdk"];
                ZALDATOData.deviceID = inforApp.imei;
            }
            else if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
            }
        }

        /// <summary>
        /// Serializes dp_ with JsonUtility, encodes it as ASCII and sends it with a JSON content
        /// type. Passing a body makes WWW send a POST. Both success and failure are logged at error
        /// level.
        /// </summary>
        System.Collections.IEnumerator ActionImpresstion()
        {
            Dictionary<string, string> dicHeader = new Dictionary<string, string>();
            dicHeader.Add("pn", ZALDATOData.GamePackage);
            dicHeader.Add("d", ZALDATOData.deviceID);
            dicHeader.Add("Content-Type", "application/json");
            byte[] pData = System.Text.Encoding.ASCII.GetBytes(JsonUtility.ToJson(dp_).ToCharArray());
            // The action name is appended directly to the zaldatoPostAction base string.
            WWW ww = new WWW(ZALDATOData.zaldatoPostAction + "impression", pData, dicHeader);
            yield return ww;
            if (ww.error != null)
            {
                Debug.LogError("Fail: " + ww.error);
            }
            else
            {
                Debug.LogError("Success: " + ww.text);
            }
        }
        void Update()
        {
            // After timeInterstitialDelay seconds, indexInter moves forward one step and wraps to
            // 0 from the last item. With three items the sequence is 0, 1, 2, 0. With an empty
            // list, Count - 1 is -1, so the index is set back to 0 every period.
            if (ZALDATOData.lstInter != null)
            {
                timeCounterIn += Time.deltaTime;
                if (timeCounterIn >= ZALDATOData.timeInterstitialDelay)
                {
                    if (ZALDATOData.indexInter < ZALDATOData.lstInter.Count - 1)
                    {
                        ZALDATOData.indexInter += 1;
                        timeCounterIn = 0;
                    }
                    else if (ZALDATOData.indexInter >= ZALDATOData.lstInter.Count - 1)
                    {
                        ZALDATOData.indexInter = 0;
                        timeCounterIn = 0;
                    }
                }
            }
            // Banner rotation follows the same rule, using timeBannerDelay and indexBanner.
            if (ZALDATOData.lstBanner != null)
            {
                timeCounterBanner += Time.deltaTime;
                if (timeCounterBanner >= ZALDATOData.timeBannerDelay)
                {
                    if (ZALDATOData.indexBanner < ZALDATOData.lstBanner.Count - 1)
                    {
                        ZALDATOData.indexBanner += 1;
                        timeCounterBanner = 0;
                    }
                    else if (ZALDATOData.indexBanner >= ZALDATOData.lstBanner.Count - 1)
                    {
                        ZALDATOData.indexBanner = 0;
                        timeCounterBanner = 0;
                    }
                }
            }
        }
    }
}
