/*
 * Rotates the current shape once per press, with no repeat while the button is held. It also swaps
 * the button and icon sprites on press, release and exit.
 */
using UnityEngine;

public class BtnRotation : MonoBehaviour {
    public Sprite spOn;
    public Sprite spOff;
    public Sprite spIcOn;
    public Sprite spIcOff;
    public UnityEngine.UI.Image imaIc;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
    public void OnTouchDown()
    {
        gameObject.GetComponent<UnityEngine.UI.Image>().sprite = spOff;
        imaIc.sprite = spIcOff;
        // This is set on every press, before the shape check, so it happens even when no shape is
        // falling.
        Managers.Input.timerCool = 0.5f;
        // The current shape is null between pieces.
        if (Managers.Game.currentShape != null)
        {
            Managers.Game.currentShape.movementController.RotateClockWise(false);
        }
    }
    public void OnTouchUp()
    {
        gameObject.GetComponent<UnityEngine.UI.Image>().sprite = spOn;
        imaIc.sprite = spIcOn;
    }
    public void OnTouchExit()
    {
        gameObject.GetComponent<UnityEngine.UI.Image>().sprite = spOn;
        imaIc.sprite = spIcOn;
    }
    
}
