/*
 * Drives one cross-promotion slot. Each time the slot is enabled, it checks network access, then
 * loads an image according to adsType and shows it. ICON and MOREGAME slots use the id, URL and
 * link set on them from outside, while INTERESTITIAL and BANNER slots copy theirs from the shared
 * lists at the shared indexes. OpenURL reports a click and opens the slot's link. With no network
 * the slot hides itself.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace ZALDATO
{

    public class GameItem : MonoBehaviour
    {
        /// <summary>
        /// Set in Start, so with several slots this holds whichever one started last.
        /// </summary>
        public static GameItem Instance;

        public int id;
        public ZALDATOCrossAds.ADS_TYPE adsType;

        public string title;
        public string uri;
        public string imageUrl;
        public int duration;

        public int indexIcon;

        int indexID;
        int max;
        /// <summary>
        /// The texture of the image this slot loaded last; the next load destroys it.
        /// </summary>
        Texture2D loadedTexture;
        /// <summary>
        /// Each branch below is a separate if, so only the one matching adsType runs. A type not
        /// listed loads nothing.
        /// </summary>
        IEnumerator InitSpriteImage()
        {
            WWW www = new WWW("https://www.google.com");
            // Any error on this request deactivates the slot before any image is fetched. Enabling
            // the slot again repeats the check.
            yield return www;
            if (!string.IsNullOrEmpty(www.error))
            {
                Debug.LogError("Cannot connect to Server, pls try again");
                gameObject.SetActive(false);
            }
            else
            {
                if (adsType == ZALDATOCrossAds.ADS_TYPE.ICON)
                {
                    System.Random ran = new System.Random();
                    List<int> randomNumbers = Enumerable.Range(0, ZALDATOData.lstIcon.Count).OrderBy(x => ran.Next()).Take(ZALDATOData.totalIcon + 1 > ZALDATOData.lstIcon.Count ? ZALDATOData.lstIcon.Count : ZALDATOData.totalIcon + 1).ToList();

                    WWW www1 = new WWW(imageUrl);
                    yield return www1;
                    Destroy(loadedTexture);
                    loadedTexture = www1.texture;
                    www1.Dispose();
                    // A texture of 8 pixels or fewer on either side is treated as no image, and
                    // the slot is hidden instead of showing it.
                    if (loadedTexture.width > 8 && loadedTexture.height > 8)
                    {
                        Sprite sp = Sprite.Create(loadedTexture, new Rect(0, 0, loadedTexture.width, loadedTexture.height), new Vector2(.5f, .5f), 100);
                        gameObject.GetComponent<Image>().sprite = sp;
                        // Only the alpha changes, to fully opaque, so the tint keeps its colour
                        // while the new sprite becomes visible.
                        Color color = gameObject.GetComponent<Image>().color;
                        gameObject.GetComponent<Image>().color = new Color(color.r, color.g, color.b, 1);
                    }
                    else
                    {
                        gameObject.SetActive(false);
                    }
                }

                if (adsType == ZALDATOCrossAds.ADS_TYPE.INTERESTITIAL)
                {
                    max = ZALDATOData.lstInter.Count;

                    // ZALDATOData.indexInter must be a valid index into lstInter. The slot reads
                    // that entry but does not advance the index.
                    imageUrl = ZALDATOData.lstInter[ZALDATOData.indexInter].imageUrl;
                    id = ZALDATOData.lstInter[ZALDATOData.indexInter].id;
                    uri = ZALDATOData.lstInter[ZALDATOData.indexInter].uri;
                    duration = ZALDATOData.lstInter[ZALDATOData.indexInter].duration;
                    ZALDATOData.timeInterstitialDelay = duration;
                    WWW www1 = new WWW(imageUrl);
                    yield return www1;
                    Destroy(loadedTexture);
                    loadedTexture = www1.texture;
                    www1.Dispose();
                    Sprite sp = Sprite.Create(loadedTexture, new Rect(0, 0, loadedTexture.width, loadedTexture.height), new Vector2(.5f, .5f), 100);
                    gameObject.GetComponent<Image>().sprite = sp;
                }

                if (adsType == ZALDATOCrossAds.ADS_TYPE.BANNER)
                {
                    max = ZALDATOData.lstBanner.Count - 1;

                    // As with interstitials, indexBanner must be a valid index into lstBanner, and
                    // it is read but not advanced.
                    imageUrl = ZALDATOData.lstBanner[ZALDATOData.indexBanner].imageUrl;
                    uri = ZALDATOData.lstBanner[ZALDATOData.indexBanner].uri;
                    id = ZALDATOData.lstBanner[ZALDATOData.indexBanner].id;
                    duration = ZALDATOData.lstBanner[ZALDATOData.indexBanner].duration;
                    WWW www1 = new WWW(imageUrl);
                    yield return www1;
                    Destroy(loadedTexture);
                    loadedTexture = www1.texture;
                    www1.Dispose();
                    Sprite sp = Sprite.Create(loadedTexture, new Rect(0, 0, loadedTexture.width, loadedTexture.height), new Vector2(.5f, .5f));
                    gameObject.GetComponent<Image>().sprite = sp;

                }

                if (adsType == ZALDATOCrossAds.ADS_TYPE.MOREGAME)
                {
                    // Expects child 2 to hold a Text for the title and child 0 an Image for the
                    // picture. The title shows before the download finishes.
                    transform.GetChild(2).gameObject.GetComponent<Text>().text = title;
                    WWW www1 = new WWW(imageUrl);
                    yield return www1;
                    Destroy(loadedTexture);
                    loadedTexture = www1.texture;
                    www1.Dispose();
                    Sprite sp = Sprite.Create(loadedTexture, new Rect(0, 0, loadedTexture.width, loadedTexture.height), new Vector2(.5f, .5f), 100);
                    transform.GetChild(0).gameObject.GetComponent<Image>().sprite = sp;
                    // The id is added each time this branch completes, so enabling the item again
                    // adds it again. MoreGameController reports this list as impressions.
                    ZALDATOData.lstMoreGameID.Add(id);
                }
            }
        }

        /// <summary>
        /// Runs on every enable, not only the first, so each activation repeats the check and the
        /// download.
        /// </summary>
        private void OnEnable()
        {
            StartCoroutine(InitSpriteImage());
        }

        void Start()
        {
            Instance = this;
        }
        private void THIS_OnGalriTraDelegate()
        {
            Debug.LogError("------------");
        }

        /// <summary>
        /// The click report is started first but not awaited, and the link opens in the same call.
        /// </summary>
        public void OpenURL()
        {
            StartCoroutine(ActionClick());
            Application.OpenURL(uri);
        }
        IEnumerator ActionClick()
        {
            Dictionary<string, string> dicHeader = new Dictionary<string, string>();

            dicHeader.Add("pn", ZALDATOData.GamePackage);
            dicHeader.Add("d", ZALDATOData.deviceID);
            dicHeader.Add("Content-Type", "application/json");


            // Each report carries a one-element list holding this slot's id.
            DataParse dp_ = new DataParse();

            dp_.adIds = new List<int>();
            dp_.adIds.Add(id);

            byte[] pData = System.Text.ASCIIEncoding.ASCII.GetBytes(JsonUtility.ToJson(dp_).ToCharArray());

            // Posted to the action base URL plus "click". Both outcomes are only logged.
            WWW www = new WWW(ZALDATOData.zaldatoPostAction + "click", pData, dicHeader);
            yield return www;
            if (www.error != null)
            {


                Debug.LogError("Fail: " + www.error);
            }
            else
            {

                Debug.LogError("Success: " + www.text);
            }
        }
        /// <summary>
        /// The same request as ActionClick, but sent with the "impression" suffix.
        /// </summary>
        IEnumerator ActionImpresstion()
        {
            Dictionary<string, string> dicHeader = new Dictionary<string, string>();

            dicHeader.Add("pn", ZALDATOData.GamePackage);
            dicHeader.Add("d", ZALDATOData.deviceID);
            dicHeader.Add("Content-Type", "application/json");


            DataParse dp_ = new DataParse();

            dp_.adIds = new List<int>();
            dp_.adIds.Add(id);

            byte[] pData = System.Text.ASCIIEncoding.ASCII.GetBytes(JsonUtility.ToJson(dp_).ToCharArray());

            WWW www = new WWW(ZALDATOData.zaldatoPostAction + "impression", pData, dicHeader);
            yield return www;
            if (www.error != null)
            {


                Debug.LogError("Fail: " + www.error);
            }
            else
            {

                Debug.LogError("Success: " + www.text);
            }
        }
    }
}
