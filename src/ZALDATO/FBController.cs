/*
 * Starts the Facebook SDK in Awake unless it is already initialized. The init callback only logs,
 * and when a session already exists it calls OnLoginComplete, which logs and returns.
 */
using UnityEngine;

using Facebook.Unity;

namespace ZALDATO{
	public class FBController : MonoBehaviour{
		static InitDelegate ec;
		void Awake(){
			if (!FB.IsInitialized) {
				FB.Init(InitCallback, null);
			}
		}
		
		// Use this for initialization
		void Start () {
		}
		
		// Update is called once per frame
		void Update () {
		}

		private static void InitCallback (){
			Debug.Log("InitCallback");

			if (FB.IsLoggedIn) {
				Debug.Log("Already logged in");
				OnLoginComplete();
			}
		}

		static void OnLoginComplete(){
			Debug.Log("OnLoginComplete___________");
			if (!FB.IsLoggedIn) {
				return;
			}
		}	
	}
}
