/*
 * A canvas that survives scene loads. Each time it is enabled it sets its reference resolution
 * from ZALDATOData.isPortrait, and its two close methods both hide children 1 to 3 and then the
 * canvas itself.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ZALDATO{
	public class CanvasMoreGame : MonoBehaviour {
		float scaleX;
		float scaleY;

		void Awake(){
			DontDestroyOnLoad(this);
		}

		void OnEnable(){
			// Portrait gives 800 by 1280 and landscape 1280 by 800. The orientation is read only
			// on enable, so a change applies the next time the canvas is shown.
			scaleX = (ZALDATOData.isPortrait) ? 800 : 1280;
			scaleY = (ZALDATOData.isPortrait) ? 1280: 800;
			GetComponent<CanvasScaler>().referenceResolution = new Vector2(scaleX,scaleY);
		}

		public void CloseMoreGame(){
			// The canvas needs at least four children; child 0 is left as it is.
			transform.GetChild (1).gameObject.SetActive (false);
			transform.GetChild (2).gameObject.SetActive (false);
			transform.GetChild (3).gameObject.SetActive (false);
			gameObject.SetActive (false);
		}

		public void CloseInterstitial(){
			transform.GetChild (1).gameObject.SetActive (false);
			transform.GetChild (2).gameObject.SetActive (false);
			transform.GetChild (3).gameObject.SetActive (false);
			gameObject.SetActive (false);
		}
	}
}
