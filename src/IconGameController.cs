/*
 * Fills a fixed set of icon slots from the kit's icon list, then reports them as one impression.
 * Start waits for the list and gives each slot an index that wraps around the list. It copies that
 * entry's id, image URL and link into the slot's GameItem and collects the ids in dp_.
 * ActionImpresstion then serializes dp_ and posts it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using ZALDATO;
using System.Linq;
public class IconGameController : MonoBehaviour {

    public GameObject[] icons;
    DataParse dp_ = new DataParse();
    IEnumerator ActionImpresstion()
    {
        Dictionary<string, string> dicHeader = new Dictionary<string, string>();

        dicHeader.Add("pn", ZALDATOData.GamePackage);
        dicHeader.Add("d", ZALDATOData.deviceID);
        dicHeader.Add("Content-Type", "application/json");



        // The body is dp_ as JSON, encoded as ASCII. Giving WWW a body makes the request a POST,
        // sent with the pn, d and content-type headers above.
        byte[] pData = System.Text.ASCIIEncoding.ASCII.GetBytes(JsonUtility.ToJson(dp_).ToCharArray());

        WWW www = new WWW(ZALDATOData.zaldatoPostAction + "impression", pData, dicHeader);
        yield return www;
        if (www.error != null)
        {


            Debug.LogError("Fail: " + www.error);
        }
        else
        {

            // Both outcomes are only logged, and nothing is retried.
            Debug.LogError("Success: " + www.text);
        }
    }
	IEnumerator Start () {
        // Waits, a frame at a time, until the kit has loaded the icon list.
        while (ZALDATOData.lstIcon == null || ZALDATOData.lstIcon.Count == 0) yield return null;

        dp_.adIds = dp_.adIds??new List<int>();
        // Slots beyond the list length wrap around, any number of times; for example, with 2
        // icons, slot 3 uses index 1 and slot 6 uses index 0.
        for (int i = 0; i < icons.Length; i++)
        {
            if (i <= ZALDATOData.lstIcon.Count - 1)
            {
                icons[i].GetComponent<ZALDATO.GameItem>().indexIcon = i;
            }
            else
            {
                if (i - ZALDATOData.lstIcon.Count <= ZALDATOData.lstIcon.Count - 1)
                {
                    icons[i].GetComponent<ZALDATO.GameItem>().indexIcon = i - ZALDATOData.lstIcon.Count;
                }
                else
                {
                    // All three branches amount to i modulo the list length. The waiting loop in
                    // Start ensures that length is not zero here.
                    icons[i].GetComponent<ZALDATO.GameItem>().indexIcon = i % ZALDATOData.lstIcon.Count;
                }
            }
            // Activating the slot starts GameItem's image load. That load waits on a network
            // request before it reads imageUrl, so the fields set below are in place by then.
            icons[i].SetActive(true);
            icons[i].GetComponent<ZALDATO.GameItem>().id = ZALDATOData.lstIcon[icons[i].GetComponent<ZALDATO.GameItem>().indexIcon].id;
            icons[i].GetComponent<ZALDATO.GameItem>().imageUrl = ZALDATOData.lstIcon[icons[i].GetComponent<ZALDATO.GameItem>().indexIcon].imageUrl;
            icons[i].GetComponent<ZALDATO.GameItem>().uri = ZALDATOData.lstIcon[icons[i].GetComponent<ZALDATO.GameItem>().indexIcon].uri;


            dp_.adIds.Add(icons[i].GetComponent<ZALDATO.GameItem>().id);
        }

        StartCoroutine(ActionImpresstion());
	}

}
