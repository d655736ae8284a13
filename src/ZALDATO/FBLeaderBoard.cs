/*
 * Builds a friends leaderboard under this object from FBLogin.FriendHightScore.lstPlayerScore.
 * Start is a coroutine that, for each entry in order, clones gInstance, fills in the name and
 * score, picks a rank background and waits for the avatar download. Only then does it show the row
 * and parent it, so rows appear one at a time. InitLeaderBoardView repeats these steps but puts
 * the avatar on a SpriteRenderer, and ConvertAvartaToSprite turns one URL into a sprite that it
 * appends to lstSprite.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace ZALDATO{
	public class FBLeaderBoard : MonoBehaviour{
		public ScrollRect scrollRect;
		public Image imgAvatar;
		public Text txtPlayerName;
		public Text txtPlayerScore;

		public GameObject gInstance;
		/// <summary>
		/// spr1 to spr3 are the backgrounds for the first three rows, and spr4 is used for every
		/// row after them.
		/// </summary>
		public Sprite spr1,spr2,spr3,spr4;

		public Text txtIndex;
		List<Sprite> lstSprite;

		IEnumerator Start ()
		{
			lstSprite = new List<Sprite>();
			// The rank shown is the position in the list, so the list has to be in rank order
			// already; an empty list builds no rows and only resets the scroll.
			for (int i = 0; i < FBLogin.FriendHightScore.lstPlayerScore.Count; i++) {
				GameObject gFB = Instantiate(gInstance);
				gFB.name = FBLogin.FriendHightScore.lstPlayerScore [i].name; 
				// The template must have an avatar Image at child 0, Text for name and score at
				// children 1 and 2, and a rank Text at child 3.
				gFB.transform.GetChild (1).GetComponent<Text> ().text = FBLogin.FriendHightScore.lstPlayerScore [i].name;
				gFB.transform.GetChild (2).GetComponent<Text> ().text = FBLogin.FriendHightScore.lstPlayerScore [i].score.ToString();

				switch (i) {
				case 0:
					gFB.GetComponent<Image> ().sprite = spr1;
					gFB.transform.GetChild (3).gameObject.SetActive (false);
					break;
				case 1:
					gFB.GetComponent<Image> ().sprite = spr2;
					gFB.transform.GetChild (3).gameObject.SetActive (false);
					break;
				case 2:
					gFB.GetComponent<Image> ().sprite = spr3;
					gFB.transform.GetChild (3).gameObject.SetActive (false);
					break;
				default:
					gFB.transform.GetChild (3).gameObject.SetActive (true);
					gFB.GetComponent<Image> ().sprite = spr4;
					// From the fourth row on, the rank is shown 1-based: i = 3 shows 4.
					gFB.transform.GetChild (3).GetComponent<Text>().text = string.Empty + (i+1);
					break;
				}

				WWW www_ = new WWW (FBLogin.FriendHightScore.lstPlayerScore [i].url);
				// Each download is awaited before the next row begins, so n friends means n
				// requests made one after another.
				yield return www_;

				// The whole avatar, whatever its size; a failed download gives the 8x8 placeholder.
				Texture2D tex = www_.texture;
				// The texture is taken out before Dispose, because the WWW object cannot be read
				// after it is disposed.
				www_.Dispose ();
				// A pivot of (0.5, 0.5) centres the sprite, and at 100 pixels per unit a 200x200
				// avatar becomes a 2 by 2 unit sprite.
				Sprite spr = Sprite.Create (tex, new Rect (0f, 0f, tex.width, tex.height), new Vector2 (0.5f, 0.5f), 100f);
				gFB.transform.GetChild(0).GetComponent<Image>().sprite = spr;

				gFB.SetActive (true);
				// With worldPositionStays set to false, the row takes its layout from the parent
				// instead of keeping the clone's world position.
				gFB.transform.SetParent (gameObject.transform, false);
			}
		

			// A value of 1 scrolls to the top, where the first-ranked row is.
			scrollRect.verticalNormalizedPosition = 1f;
		}

		void Update(){

		}

		IEnumerator InitLeaderBoardView(){
			lstSprite = new List<Sprite>();
			for (int i = 0; i < FBLogin.FriendHightScore.lstPlayerScore.Count; i++) {
				GameObject gFB = Instantiate(gInstance);
				gFB.name = FBLogin.FriendHightScore.lstPlayerScore [i].name; 
				gFB.transform.GetChild (1).GetComponent<Text> ().text = FBLogin.FriendHightScore.lstPlayerScore [i].name;
				gFB.transform.GetChild (2).GetComponent<Text> ().text = FBLogin.FriendHightScore.lstPlayerScore [i].score.ToString();

				switch (i) {
				case 0:
					gFB.GetComponent<Image> ().sprite = spr1;
					gFB.transform.GetChild (3).gameObject.SetActive (false);
					break;
				case 1:
					gFB.GetComponent<Image> ().sprite = spr2;
					gFB.transform.GetChild (3).gameObject.SetActive (false);
					break;
				case 2:
					gFB.GetComponent<Image> ().sprite = spr3;
					gFB.transform.GetChild (3).gameObject.SetActive (false);
					break;
				default:
					gFB.transform.GetChild (3).gameObject.SetActive (true);
					gFB.GetComponent<Image> ().sprite = spr4;
					gFB.transform.GetChild (3).GetComponent<Text>().text = string.Empty + (i+1);
					break;
				}

				WWW www_ = new WWW (FBLogin.FriendHightScore.lstPlayerScore [i].url);
				yield return www_;
				Texture2D tex = www_.texture;
				www_.Dispose ();
				Debug.LogError ("WIDTH: " + tex.width + ", HEIGHT: "+tex.height);
				Sprite spr = Sprite.Create (tex, new Rect (0f, 0f, tex.width, tex.height), new Vector2 (0.5f, 0.5f), 100f);
				// Unlike Start, this version sets a SpriteRenderer on child 0, so its template
				// needs that component there.
				gFB.transform.GetChild(0).GetComponent<SpriteRenderer>().sprite = spr;

				gFB.SetActive (true);
				gFB.transform.SetParent (gameObject.transform, false);
			}
			scrollRect.verticalNormalizedPosition = 1f;
		}

		/// <summary>
		/// Downloads one image and appends its sprite to lstSprite, which Start or
		/// InitLeaderBoardView must have created first.
		/// </summary>
		IEnumerator ConvertAvartaToSprite(string url_){
			WWW www_ = new WWW (url_);
			yield return www_;

			Sprite spr = Sprite.Create (www_.texture, new Rect (0f, 0f, www_.texture.width, www_.texture.height), new Vector2 (0.5f, 0.5f), 100f);

			lstSprite.Add (spr);
		}
	}
}
