/*
 * Builds the more-games list and reports it as shown. Start makes one copy of the gItem template
 * for each entry in ZALDATOData.lstMoreGame, copies the entry's id, link, title and image URL into
 * its GameItem, and activates it, which starts its image load. OnEnable posts an impression for
 * the ids in lstMoreGameID, which those items fill as their images load.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

namespace ZALDATO
{
    [Serializable]
    public class MoreGame
    {
        public string gameName;
        public string gameLink;
        public string imageLink;
    }
    public class MoreGameController : MonoBehaviour
    {
        public GameObject gItem;
        public GameObject gMoreGameCanvas;
        // Use this for initialization
        void Start()
        {
            for (int i = 0; i < ZALDATOData.lstMoreGame.Count; i++)
            {
                GameObject go = Instantiate(gItem) as GameObject;
                go.GetComponent<GameItem>().id = ZALDATOData.lstMoreGame[i].id;
                go.GetComponent<GameItem>().uri = ZALDATOData.lstMoreGame[i].uri;
                go.GetComponent<GameItem>().title = ZALDATOData.lstMoreGame[i].title;
                go.GetComponent<GameItem>().imageUrl = ZALDATOData.lstMoreGame[i].imageUrl;
                // Passing false keeps the template's local layout under the new parent instead of
                // its world position.
                go.transform.SetParent(transform, false);
                // Activating only after the fields are set means the item's OnEnable load starts
                // with them already in place.
                go.SetActive(true);

            }

        }
        /// <summary>
        /// OnEnable runs before Start on the first enable, so the report covers only the ids
        /// already in lstMoreGameID at that moment.
        /// </summary>
        void OnEnable()
        {
            StartCoroutine(ActionImpresstion());
        }
        IEnumerator ActionImpresstion()
        {
            Dictionary<string, string> dicHeader = new Dictionary<string, string>();

            dicHeader.Add("pn", ZALDATOData.GamePackage);
            dicHeader.Add("d", ZALDATOData.deviceID);
            dicHeader.Add("Content-Type", "application/json");


            DataParse dp_ = new DataParse();

            dp_.adIds = new List<int>();

            // Every collected id is sent, in list order, including any repeats.
            for (int i = 0; i < ZALDATOData.lstMoreGameID.Count; i++)
            {
                dp_.adIds.Add(ZALDATOData.lstMoreGameID[i]);
            }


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
        // Update is called once per frame
        void Update()
        {

        }
        public void CloseMoreGameCanvas()
        {
            gMoreGameCanvas.SetActive(false);
        }
    }
}
