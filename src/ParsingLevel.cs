/*
 * Builds static per-level tables from a JSON config each time this component is enabled. If
 * ZALDATOData.appConfig is empty or whitespace, the config is read from a Resources text asset and
 * copied into appConfig; otherwise the existing text is parsed. Both branches then fill dicTime
 * and dicScore from entries named level1, level2 and so on, and set isBannerUp.
 * GameController.CheckLevelUp reads dicScore thresholds 1 to 9.
 */
using System.Collections.Generic;
using UnityEngine;
using SimpleJSON;
using System.Globalization;

public class ParsingLevel : MonoBehaviour
{
     /// <summary>
     /// Level number, starting at 1, to a time value parsed as float.
     /// </summary>
     public static Dictionary<int, float> dicTime;
     /// <summary>
     /// Level number, starting at 1, to a score threshold, truncated to int.
     /// </summary>
     public static Dictionary<int, int> dicScore;
    /// <summary>
    /// True when the adsPos value's text contains "up".
    /// </summary>
    public static bool isBannerUp = false;
    void OnEnable()
    {
        // New tables on every enable, so re-enabling does not make Add throw on duplicate keys.
        dicTime = new Dictionary<int, float>();
        dicScore = new Dictionary<int, int>();
        // An empty or whitespace config takes the asset branch. The two branches then parse
        // identically.
        if (string.IsNullOrEmpty(ZALDATO.ZALDATOData.appConfig.Trim())  )
        {
            TextAsset targetFile = Resources.Load<TextAsset>("appconfig.json");
            Debug.LogError(targetFile.text);
            // Stored back so later enables take the else branch and reuse this text.
            ZALDATO.ZALDATOData.appConfig = targetFile.text;
            Debug.Log("VaHHHHHlue: " + ZALDATO.ZALDATOData.appConfig);

            JSONNode node = JSON.Parse(ZALDATO.ZALDATOData.appConfig);

            isBannerUp = node["adsPos"].ToString().Contains("up");
            // Count decides how many keys are read, so the entries must be named level1 to levelN
            // with no gaps, or a lookup fails.
            for (int i = 0; i < node["levels"]["time"].Count; i++)
            {
                SubLevel sublevel = new SubLevel();
                sublevel.level = (i + 1);
                // InvariantCulture makes "1.5" parse the same whatever the device locale.
                sublevel.value_ = float.Parse((string)node["levels"]["time"]["level" + (i + 1)], CultureInfo.InvariantCulture);
                dicTime.Add(sublevel.level, sublevel.value_);
            }
            for (int i = 0; i < node["levels"]["Score"].Count; i++)
            {
                SubLevel sublevel = new SubLevel();
                sublevel.level = (i + 1);
                sublevel.value_ = float.Parse((string)node["levels"]["Score"]["level" + (i + 1)], CultureInfo.InvariantCulture);
                // Truncation: a stored "250.9" becomes 250.
                dicScore.Add(sublevel.level, (int)sublevel.value_);
            }
            Debug.Log("Score lv1: " + dicScore[1] + " vs time lv5: " + dicTime[4] + "adsPos: " + isBannerUp);
  
        }
        else
        {
            JSONNode node = JSON.Parse(ZALDATO.ZALDATOData.appConfig);
            isBannerUp = node["adsPos"].ToString().Contains("up");

            for (int i = 0; i < node["levels"]["time"].Count; i++)
            {
                SubLevel sublevel = new SubLevel();
                sublevel.level = (i + 1);
                sublevel.value_ = float.Parse((string)node["levels"]["time"]["level" + (i + 1)], CultureInfo.InvariantCulture);
                dicTime.Add(sublevel.level, sublevel.value_);
            }
            for (int i = 0; i < node["levels"]["Score"].Count; i++)
            {
                SubLevel sublevel = new SubLevel();
                sublevel.level = (i + 1);
                sublevel.value_ = float.Parse((string)node["levels"]["Score"]["level" + (i + 1)], CultureInfo.InvariantCulture);
                dicScore.Add(sublevel.level, (int)sublevel.value_);
            }
            Debug.Log("Score lv1: " + dicScore[1] + " vs time lv5: " + dicTime[4] + "adsPos: " + isBannerUp);

        }

    }
    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
    /// <summary>
    /// Holds a level number and its value while one entry is parsed.
    /// </summary>
    public class SubLevel
    {
        public int level;
        public float value_;
    }
}
