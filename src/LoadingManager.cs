/*
 * Loads the Menu scene in the background while a slider fills, holding activation until eight
 * seconds have passed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class LoadingManager : MonoBehaviour
{
    public Slider loadingSlider;


    // Use this for initialization


    void Start()
    {
        StartCoroutine(DelayLoadingGame());
    }
    
    // Update is called once per frame
    void Update()
    {
        // Grows by elapsed seconds each frame, so a slider with maximum 8 fills as the wait ends.
        loadingSlider.value += Time.deltaTime;
    }
    IEnumerator DelayLoadingGame()
    {
        AsyncOperation aop = Application.LoadLevelAsync("Menu");
        // Held back so the scene switches only after the fixed wait, however fast loading
        // finishes.
        aop.allowSceneActivation = false;

        yield return new WaitForSeconds(8f);
        aop.allowSceneActivation = true;

       

    }

}
