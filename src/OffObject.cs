/*
 * Hides its GameObject timerOff seconds of scaled time after every activation.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class OffObject : MonoBehaviour
{

    public float timerOff;



    void OnEnable()
    {
        // Restarted on each enable, so a reused object hides itself again every time.
        StartCoroutine(DelayOff());
    }
    IEnumerator DelayOff()
    {
        yield return new WaitForSeconds(timerOff);
        this.gameObject.SetActive(false);
    }

}
