using UnityEngine;

/// <summary>
/// Toggles pause through the game controller when this object's collider is clicked.
/// </summary>
public class BtnPause : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
    void OnMouseUp() {
        GameController.gc.ButtonPause();
    }

}
