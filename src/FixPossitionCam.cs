/*
 * Puts the camera at one of two fixed positions, 2.2 units lower when the banner is shown at the
 * bottom. Start stores the instance and applies the position, and SetPosCam can be called again
 * later.
 */
using UnityEngine;

public class FixPossitionCam : MonoBehaviour {
    public static FixPossitionCam _instances;

     void Start () {
        _instances = this;
        SetPosCam();
	}
	public void SetPosCam ()
    {
        if (!ZALDATO.ZALDATOData.isShowBannerBottom)
        {
            transform.position = new Vector3(6.95f, 7.5f, -10);
        }
        else
        {
            transform.position = new Vector3(6.95f, 5.3f, -10);
        }
    }
	void OnEnable () {
    }
	// Update is called once per frame
	void Update () {
	}
}
