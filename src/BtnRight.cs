/*
 * Moves the current shape right on a press and keeps moving it while held. OnTouchDown moves once
 * at once, and OnTouchStay counts timerCool down by the frame time and moves each time it is used
 * up. Release and exit restore the first delay and the released sprites.
 */
using UnityEngine;

public class BtnRight : MonoBehaviour {
    public Sprite spOn;
    public Sprite spOff;
    public Sprite spIcOn;
    public Sprite spIcOff;
    public UnityEngine.UI.Image imaIc;
    /// <summary>
    /// Counts down to the next repeated move: 0.2 seconds before the first repeat, then 0.03
    /// between later ones.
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
            Managers.Game.currentShape.movementController.MoveHorizontal(Vector2.right);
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
            print("<color=blue> RightArrow </color>");
            if (Managers.Game.currentShape != null)
            {
                Managers.Game.currentShape.movementController.MoveHorizontal(Vector2.right);
            }
            // For example, at 60 frames a second, about a dozen held frames pass before the first
            // repeat, then a move comes every third frame.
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
        // Leaving is handled like a release, so the next press starts from the full first delay.
        timerCool = 0.2f;
        gameObject.GetComponent<UnityEngine.UI.Image>().sprite = spOn;
        imaIc.sprite = spIcOn;
    }

}
