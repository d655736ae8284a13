/*
 * Holding this button makes the current shape fall. OnTouchDown sets isCheckClick, Update calls
 * MoveVertical down once per frame while the flag is set, and OnTouchUp or OnTouchExit clear it.
 * Each handler also swaps the button and icon sprites.
 */
using UnityEngine;

public class BtnDown : MonoBehaviour {
    public bool isCheckClick;
    public static BtnDown _instance;
    public Sprite spOn;
    public Sprite spOff;
    public Sprite spIcOn;
    public Sprite spIcOff;
    public UnityEngine.UI.Image imaIc;
    
	// Use this for initialization
	void Start () {
        _instance = this;

	}
	
	// Update is called once per frame
	void Update () {
        // The shape check skips the frames between pieces while the button stays held.
        if (isCheckClick && Managers.Game.currentShape != null)
        {
            print("<color=blue> UptArrow </color>");
            Managers.Game.currentShape.movementController.MoveVertical(Vector2.down);
        }
	}
    public void OnTouchDown()
    {
        isCheckClick = true;
        gameObject.GetComponent<UnityEngine.UI.Image>().sprite = spOff;
        imaIc.sprite = spIcOff;
    }
    public void OnTouchUp()
    {
        isCheckClick = false;
        gameObject.GetComponent<UnityEngine.UI.Image>().sprite = spOn;
        imaIc.sprite = spIcOn;
    }
    public void OnTouchExit()
    {
        // Leaving the button counts as a release, so dragging off it stops the descent.
        isCheckClick = false;
        gameObject.GetComponent<UnityEngine.UI.Image>().sprite = spOn;
        imaIc.sprite = spIcOn;
    }
    
}
