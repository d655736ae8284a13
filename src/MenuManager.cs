/*
 * Runs the menu scene. Start resets state to menu, applies saved volumes, hides the settings and
 * rate panels, starts music and shows the banner. The state field records which panel is open so
 * Escape can back out of it. Buttons log analytics events named after the loaded scene, open or
 * close panels, change scene or quit. The sound and music toggles persist 0 or 1 ints that
 * CheckSoundandMusic here and in GameController turn back into volumes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using ZALDATO;
using Firebase.Analytics;
using Facebook.Unity;
public enum StatesMenu { menu, setting, rate }
public class MenuManager : MonoBehaviour {
    public GameObject settingPanel, ratePanel;
    /// <summary>
    /// Kept in step with the open panel by each panel button. Update reads it so Escape closes the
    /// open panel or, from the main menu, quits.
    /// </summary>
    public StatesMenu state;


    // Use this for initialization
    void Start () {
        state = StatesMenu.menu;
        CheckSoundandMusic();
        settingPanel.SetActive(false);
        ratePanel.SetActive(false);
        Managers.Audio.PlayGameMusic();
        if (ZALDATO.ZALDATOScripts.THIS != null)
        {
            ZALDATO.ZALDATOScripts.THIS.ShowBanner();
        }
          


    }
    /// <summary>
    /// Same restore as GameController.CheckSoundandMusic, so toggles saved here apply in both
    /// scenes.
    /// </summary>
    public void CheckSoundandMusic()
    {
        if(PlayerPrefs.HasKey("soundSource"))
        {
            Managers.Audio.soundSource.volume = (float)PlayerPrefs.GetInt("soundSource");
            Managers.Audio.soundSource2.volume = (float)PlayerPrefs.GetInt("soundSource");
        }
        if (PlayerPrefs.HasKey("musicSource"))
        {
            Managers.Audio.musicSource.volume = (float)PlayerPrefs.GetInt("musicSource");
        }

    }
    // Update is called once per frame
    void Update() {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // From settings or rate, Escape returns to the menu; from the menu, it starts the
            // delayed quit.
            switch (state)
            {
                case StatesMenu.menu:
                    {
                        ButtonExitGame();
                        break;
                    }
                case StatesMenu.setting:
                    {
                        ButtonBackSetting();
                        break;
                    }
                case StatesMenu.rate:
                    {
                        ButtonBackRate();
                        break;
                    }
                default: break;
            }
            
            
        }
    }
    //==============================================Button Menu============================
    public void ButtonPlayGame()
    {

        FirebaseAnalytics.LogEvent("tabButton-" + Application.loadedLevelName + "-Play");
        FB.LogAppEvent("tabButton-" + Application.loadedLevelName + "-Play");

        Managers.Audio.PlayUIClick();
        Application.LoadLevel("GamePlay");
    }
        public void ButtonSetting()
    {
        FirebaseAnalytics.LogEvent("tabButton-" + Application.loadedLevelName + "-Setting");
        FB.LogAppEvent("tabButton-" + Application.loadedLevelName + "-Setting");

        settingPanel.SetActive(true);
        // Must match the panel just opened, or Escape would run the wrong branch.
        state = StatesMenu.setting;
    }
        public void ButtonExitGame()
    {
        FirebaseAnalytics.LogEvent("tabButton-" + Application.loadedLevelName + "-Exit");
        FB.LogAppEvent("tabButton-" + Application.loadedLevelName + "-Exit");

        // The quit runs one second later, after the analytics calls above have been made.
        StartCoroutine(DelayQuitGame());
    }
    IEnumerator DelayQuitGame()
    {
        yield return new WaitForSeconds(1f);
        // Killing the process ends the app at once, bypassing Unity's normal quit sequence.
        System.Diagnostics.Process.GetCurrentProcess().Kill();
    }

    //=======================================Button Setting=================================
    public void ButtonBackSetting()
    {
        settingPanel.SetActive(false);
        state = StatesMenu.menu;
    }
    /// <summary>
    /// The settings switches: each turns its sources off (volume 0) or on (1) and stores 0/1
    /// under the key CheckSoundandMusic reads.
    /// </summary>
    public void ButtonSound()
    {
        // Example: volume 0.6 gives on = 0, which mutes; volume 0 gives on = 1. Both sound sources
        // always get the same value.
        int on = Managers.Audio.soundSource.volume > 0 ? 0 : 1;
        Managers.Audio.soundSource.volume = Managers.Audio.soundSource2.volume = on;
        PlayerPrefs.SetInt("soundSource", on);
        // Saved at once, so the choice persists even when the app is later ended through
        // ButtonExitGame.
        PlayerPrefs.Save();
    }
    public void ButtonMusic()
    {
        // Same toggle as ButtonSound, for the single music source.
        int on = Managers.Audio.musicSource.volume > 0 ? 0 : 1;
        Managers.Audio.musicSource.volume = on;
        PlayerPrefs.SetInt("musicSource", on);
        PlayerPrefs.Save();
    }
    //===============

    public void ButtonRate()
    {
        ratePanel.SetActive(true);
        state = StatesMenu.rate;
    }
    public void ButtonBackRate()
    {
        ratePanel.SetActive(false);
        state = StatesMenu.menu;  
    }
    public void ButtonRateLink()
    {
        // The panel is closed and state reset before the store page opens, so Escape acts as on
        // the main menu afterwards.
        ratePanel.SetActive(false);
        state = StatesMenu.menu;
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.tetris.orange.classic.games");
    }
    public void ShowMoreGame()
    {
        // Does nothing when no ZALDATOScripts instance exists.
        if (ZALDATOScripts.THIS != null)
        {
            ZALDATOScripts.THIS.ShowMoreGame();
        }

    }
}
