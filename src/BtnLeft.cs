/*
 * Moves the current shape left on a press and keeps moving it while the button is held.
 * OnTouchDown moves once at once, and OnTouchStay counts timerCool down by the frame time and
 * moves each time it is used up. OnTouchUp and OnTouchExit restore the first delay and the
 * released sprites.
 */
using UnityEngine;

public class BtnLeft : MonoBehaviour {
    public Sprite spOn;
    public Sprite spOff;
    public Sprite spIcOn;
    public Sprite spIcOff;
    public UnityEngine.UI.Image imaIc;
    /// <summary>
    /// Seconds left before the next repeated move: 0.2 before the first repeat after a press, and
    /// 0.03 between later ones.
    /// </summary>
    float timerCool = 0.2f;
	// Use this for initialization
	void Start () {
	
	}
	
    void FixedUpdate()
    {
	    
	}
    public void OnTouchDown()
    {
        // The current shape is null between pieces.
        if (Managers.Game.currentShape != null)
        {
            Managers.Game.currentShape.movementController.MoveHorizontal(Vector2.left);
        }
        gameObject.GetComponent<UnityEngine.UI.Image>().sprite = spOff;
        imaIc.sprite = spIcOff;
    }
    public void OnTouchStay()
    {
        #region re-write
        if (timerCool > 0)
        {
            timerCool -= Time.deltaTime;
        }
        else
        {
            print("<color=blue> LeftArrow </color>");
            if (Managers.Game.currentShape != null)
            {
                Managers.Game.currentShape.movementController.MoveHorizontal(Vector2.left);
            }
            // At 60 frames a second, the first repeat comes after about a dozen held frames, then
            // one move every third frame.
            timerCool = 3E-02f;
        }
        #endregion re-write
        gameObject.GetComponent<UnityEngine.UI.Image>().sprite = spOff;
        imaIc.sprite = spIcOff;
    }
    public void OnTouchUp()
    {
        timerCool = 0.2f;
        gameObject.GetComponent<UnityEngine.UI.Image>().sprite = spOn;
        imaIc.sprite = spIcOn;
    }
    public void OnTouchExit()
    {
        print("Exit btn");
        // Exit resets the timer just as release does, so the next press waits the full first
        // delay.
        timerCool = 0.2f;
        gameObject.GetComponent<UnityEngine.UI.Image>().sprite = spOn;
        imaIc.sprite = spIcOn;
    }
}
