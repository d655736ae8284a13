/*
 * Holds a start-up stub that builds a DataParse with ids 1, 2 and 3, and a helper that pulls a
 * value out of key=value lines.
 */
using UnityEngine;
using SimpleJSON;
using SimpleJSON;

public class ZALDATOJson : MonoBehaviour
{
    string subject = "WORD-O-MAZE";
    string body = "PLAY THIS AWESOME. GET IT ON THE PLAYSTORE";

    //Test Json
    void Start()
    {
        var json = "{\"adIds\":[1]}";
        DataParse p = new DataParse();
        p.adIds = new int[]{
            1,
            2,
            3,
        };
    }

    /// <summary>
    /// Returns the text after the first '=' in the last line containing compare, so "a=b=c" yields
    /// "b=c". If nothing matches, it returns an empty string.
    /// </summary>
    private string GetStringFromText(string[] input, string compare)
    {
        string result = string.Empty;
        for (int i = 0; i < input.Length; i++)
        {
            if (input[i].Contains(compare))
            {
                result = input[i].Split(new char[] { '=' }, 2)[1];
            }
        }
        return result;
    }

    void Update()
    {

    }

    public class DataParse
    {
        public int[] adIds;
    }
}
