using UnityEngine;

/// <summary>
/// Exits the game when this object's collider is clicked.
/// </summary>
public class BtnExit : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

	}
    void OnMouseUp() {
        GameController.gc.CloseGame();
    }

}
