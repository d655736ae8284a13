/*
 * Each frame that has touches, casts a 2D ray from each touch's screen position through the main
 * camera. Objects hit whose collider is tagged InTouch receive a message for the touch phase:
 * OnTouchDown on Began, OnTouchStay on Moved or Stationary, OnTouchUp on Ended and OnTouchExit on
 * Canceled. The previous frame's hit list is kept so an object no longer under any touch gets
 * OnTouchExit once.
 */
using System.Collections.Generic;
using UnityEngine;

public class TouchController : MonoBehaviour  {

  
    public LayerMask touchInputMask;
    /// <summary>
    /// Objects hit this frame. Rebuilt only on frames with at least one touch.
    /// </summary>
    private List<GameObject> touchList = new List<GameObject>();
    private GameObject[] touchesOld;
    private RaycastHit hit;

    void Update()
    {
        if (Input.touchCount > 0)
        {
            // Snapshot of last frame's hits, taken before the list is cleared and rebuilt.
            touchesOld = new GameObject[touchList.Count];
            touchList.CopyTo(touchesOld);
            touchList.Clear();
            foreach (Touch touch in Input.touches)
            {
                {
                    print("==========" + 3);
                    Ray ray = Camera.main.ScreenPointToRay(touch.position);
                  
                        RaycastHit2D rayCast= Physics2D.Raycast(ray.origin, ray.direction);
                        // Untagged or missed hits are ignored: they neither get messages nor enter
                        // the list.
                        if (rayCast.collider != null && rayCast.collider.tag.Equals("InTouch"))
                        {
                             print("==========" + 4);
                        GameObject recipient = rayCast.transform.gameObject;
                            touchList.Add(recipient);
                            if (touch.phase == TouchPhase.Began)
                            {
                                // DontRequireReceiver lets objects without a matching handler be
                                // hit without an error.
                                recipient.SendMessage("OnTouchDown", rayCast.point, SendMessageOptions.DontRequireReceiver);
                            }
                            if (touch.phase == TouchPhase.Ended)
                            {
                                recipient.SendMessage("OnTouchUp", rayCast.point, SendMessageOptions.DontRequireReceiver);
                            }
                            if (touch.phase == TouchPhase.Stationary || touch.phase == TouchPhase.Moved)
                            {
                                recipient.SendMessage("OnTouchStay", rayCast.point, SendMessageOptions.DontRequireReceiver);
                            }
                            if (touch.phase == TouchPhase.Canceled)
                            {
                                recipient.SendMessage("OnTouchExit", rayCast.point, SendMessageOptions.DontRequireReceiver);
                            }
                        }


                }

            }
            // An object in the snapshot but absent now gets OnTouchExit. When touchCount drops to
            // zero this block does not run, so those exits wait for the next frame with a touch.
            foreach (GameObject gameObject in touchesOld)
            {
                if(!touchList.Contains(gameObject))
                {
                    gameObject.SendMessage("OnTouchExit", hit.point, SendMessageOptions.DontRequireReceiver);
                }
            }
        }
    }
}
