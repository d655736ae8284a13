/*
 * Runs a gameplay scene. Start hides the banner, applies saved volumes, loads the stored high
 * score, resets level and score and shows the in-game UI. It then runs a countdown from timePlay
 * before switching the game manager to GamePlayState. Escape and the buttons move between play,
 * pause and game over. Pause freezes Time.timeScale, and every path that leaves the scene sets it
 * back to 1 first. AddScore and AddScoreCombo update the score, its label and the persisted high
 * score; AddScore also checks the level-up thresholds in ParsingLevel.dicScore and shows a pooled
 * popup.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using ZALDATO;
using Firebase.Analytics;
using Facebook.Unity;

public class GameController : MonoBehaviour {

    public Text txtScore;
    public Text txtHighScore;
    public Text txtTimePlay;
    public Text txtLevel;

    /// <summary>
    /// Running total. CheckLevelUp compares it against the thresholds before each AddScore
    /// addition.
    /// </summary>
    public int score = 0;
    public int highScore = 0;
    /// <summary>
    /// Points from the latest AddScore call. ScoreShow reads this when the pooled popup is enabled.
    /// </summary>
    public int scoreShow;
    public int level = 0;
    /// <summary>
    /// Seconds of countdown before play starts. DelayPlayGame lowers it each frame until it is zero
    /// or below.
    /// </summary>
    float timePlay = 3f;
    float gamePlayDuration;
    public Status states;
    public GameObject pausePanel, iInGame_UI, gameOverPanel, txtObTimePlay;
    /// <summary>
    /// Set in Awake so other scripts, such as PausePanel and ScoreShow, reach this controller; if
    /// two exist, the last Awake wins.
    /// </summary>
    public static GameController gc;
    void Awake () {
        gc = this;
    }

    // Use this for initialization
    void Start () {
		if(ZALDATO.ZALDATOScripts.THIS != null)
        {
            ZALDATO.ZALDATOScripts.THIS.HideBanner();

        }
        CheckSoundandMusic();
        Managers.Audio.PlayGameMusic();
        
        // A stored high score is shown. Otherwise 0 is written so the key exists on later runs.
        if (PlayerPrefs.HasKey("highScore"))
        {
            highScore = PlayerPrefs.GetInt("highScore");
            txtHighScore.text = "" + highScore;
        }
        else
        {
            PlayerPrefs.SetInt("highScore",highScore);
            PlayerPrefs.Save();
        }
        level = 1;
        score = 0;
        gameOverPanel.SetActive(false);
        pausePanel.SetActive(false);
        iInGame_UI.SetActive(true);
        txtObTimePlay.SetActive(true);
        StartCoroutine(DelayPlayGame());
    }
    IEnumerator DelayPlayGame()
    {
        // Set before the countdown so Escape can already pause during it.
        states = Status.play;
        while (timePlay > 0)
        {
            timePlay -= Time.deltaTime;
            // Shows whole seconds rounded up: at 2.4 the label reads 3, at 0.3 it reads 1. On the
            // final frame timePlay may dip below zero, but the cast truncates toward zero, so the
            // label still reads 1.
            txtTimePlay.text = "" + ((int)timePlay + 1);
            yield return null;
        }
        txtObTimePlay.SetActive(false);
        yield return new WaitForSeconds(0.2f);
        // The state switch waits 0.2 seconds of scaled time after the countdown label is hidden.
        Managers.Game.SetState(typeof(GamePlayState));
        if (ZALDATO.ZALDATOScripts.THIS != null)
        {
            ZALDATO.ZALDATOScripts.THIS.ShowBanner();
        }

    }
    /// <summary>
    /// Stored values are the 0 or 1 ints written by MenuManager's toggles, cast straight to volume.
    /// A missing key leaves that source's volume as it is.
    /// </summary>
    public void CheckSoundandMusic()
    {
        if (PlayerPrefs.HasKey("soundSource"))
        {
            Managers.Audio.soundSource.volume = (float)PlayerPrefs.GetInt("soundSource");
            Managers.Audio.soundSource2.volume = (float)PlayerPrefs.GetInt("soundSource");
        }
        if (PlayerPrefs.HasKey("musicSource"))
        {
            Managers.Audio.musicSource.volume = (float)PlayerPrefs.GetInt("musicSource");
        }

    }
    private void Update() {
        // Escape follows the current state: play pauses, pause resumes, gameover restarts, and any
        // other state does nothing.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (states == Status.play)
            {
              
                print("<color=blue>==================</color>");
                ButtonPause();
            }
            else if (states == Status.pause)
            {
                ButtonResume();
            }
            else if (states == Status.gameover)
            {
                ButtonRestart();
            }
        }    
    }

    /// <summary>
    /// Setting timeScale to 0 stops scaled updates and waits. This method does not change states;
    /// PausePanel.SetStates sets it to pause.
    /// </summary>
    public void ButtonPause() {
        FirebaseAnalytics.LogEvent("tabButton-" + Application.loadedLevelName + "-Pause");
        FB.LogAppEvent("tabButton-" + Application.loadedLevelName + "-Pause");
        Managers.Audio.PlayUIClick();
        pausePanel.SetActive(true);
        iInGame_UI.SetActive(false);
        Time.timeScale = 0f;
    }
    public void ButtonResume() {
        FirebaseAnalytics.LogEvent("tabButton-" + Application.loadedLevelName + "-Continue");
        FB.LogAppEvent("tabButton-" + Application.loadedLevelName + "-Continue");

        Managers.Audio.PlayUIClick();
        Time.timeScale = 1f;
        pausePanel.SetActive(false);
        iInGame_UI.SetActive(true);
        states = Status.play;
    }
    public void ButtonRestart() {

        FirebaseAnalytics.LogEvent("tabButton-" + Application.loadedLevelName + "-Replay");
        FB.LogAppEvent("tabButton-" + Application.loadedLevelName + "-Replay");

        // A restart from pause logs pause-replay, and any other state logs over-replay. Both send
        // the current level and score to Firebase and Facebook analytics.
        if (states.Equals(Status.pause))
        {
            Parameter[] parameters = {
                new Parameter("level",GameController.gc.level),
                new Parameter("score",GameController.gc.score)
            };
            FirebaseAnalytics.LogEvent("pause-replay", parameters);
            Dictionary<string, object> parameters1 = new Dictionary<string, object>();
            parameters1.Add("level", GameController.gc.level);
            parameters1.Add("score", GameController.gc.score);

            FB.LogAppEvent("pause-replay", null, parameters1);
        }
        else
        {
            Parameter[] parameters = {
                new Parameter("level",GameController.gc.level),
                new Parameter("score",GameController.gc.score)
            };
            FirebaseAnalytics.LogEvent("over-replay", parameters);
            Dictionary<string, object> parameters1 = new Dictionary<string, object>();
            parameters1.Add("level", GameController.gc.level);
            parameters1.Add("score", GameController.gc.score);

            FB.LogAppEvent("over-replay", null, parameters1);
        }
        Managers.Audio.PlayUIClick();
        // timeScale is global and survives scene loads, so it is reset before reloading; otherwise
        // a restart from pause would begin frozen.
        Time.timeScale = 1f;
        Application.LoadLevel("GamePlay");
    }
    /// <summary>
    /// Like ButtonHome, but it also logs a play-close event carrying the level and score.
    /// </summary>
    public void CloseGame()
    {


        FirebaseAnalytics.LogEvent("tabButton-" + Application.loadedLevelName + "-Close");
        FB.LogAppEvent("tabButton-" + Application.loadedLevelName + "-Close");

        Parameter[] parameters = {
                new Parameter("level",GameController.gc.level),
                new Parameter("score",GameController.gc.score)
            };
        FirebaseAnalytics.LogEvent("play-close", parameters);

        Dictionary<string, object> parameters1 = new Dictionary<string, object>();
        parameters1.Add("level", GameController.gc.level);
        parameters1.Add("score", GameController.gc.score);

        FB.LogAppEvent("play-close", null, parameters1);
        Managers.Audio.PlayUIClick();
        Time.timeScale = 1f;
        Application.LoadLevel("Menu");

    }
    public void ButtonHome() {

        FirebaseAnalytics.LogEvent("tabButton-" + Application.loadedLevelName + "-Home");
        FB.LogAppEvent("tabButton-" + Application.loadedLevelName + "-Home");

        Managers.Audio.PlayUIClick();
        Time.timeScale = 1f;
        Application.LoadLevel("Menu");
    }

    /// <summary>
    /// Order matters here. CheckLevelUp must see the score before the addition, and scoreShow must
    /// be set before the popup is activated, because ScoreShow reads it in OnEnable. The popup
    /// chosen by tag is placed at x 0, height posY and this object's z, with this object's
    /// rotation.
    /// </summary>
    public void AddScore(int newScore, int posY, string tag)
    {
        CheckLevelUp(newScore);
        score += newScore;
        scoreShow = newScore;
        txtScore.text= "" + score;
        CheckHighScore();
        GameObject scoreObject = ObjectPooler.sharedInstance.GetPooledObject(tag, null);
        scoreObject.transform.position = new Vector3(0,posY, transform.position.z);

        scoreObject.transform.rotation = transform.rotation;
        scoreObject.SetActive(true);
    }

    /// <summary>
    /// Plays the level-up sound once if this addition crosses any of thresholds 1 to 9. Example:
    /// threshold 500, score 450, newScore 100 gives 450 &lt; 500 and 550 &gt;= 500, so it plays.
    /// Landing exactly on a threshold counts; starting on one does not. A missing key throws
    /// KeyNotFoundException when its comparison is reached.
    /// </summary>
    public void CheckLevelUp(int newScore)
    {
        if ((score < ParsingLevel.dicScore[1] && (score + newScore)>= ParsingLevel.dicScore[1] )||
            (score < ParsingLevel.dicScore[2] && (score + newScore) >= ParsingLevel.dicScore[2]) ||
            (score < ParsingLevel.dicScore[3] && (score + newScore) >= ParsingLevel.dicScore[3]) ||
            (score < ParsingLevel.dicScore[4] && (score + newScore) >= ParsingLevel.dicScore[4]) ||
            (score < ParsingLevel.dicScore[5] && (score + newScore) >= ParsingLevel.dicScore[5]) ||
            (score < ParsingLevel.dicScore[6] && (score + newScore) >= ParsingLevel.dicScore[6]) ||
            (score < ParsingLevel.dicScore[7] && (score + newScore) >= ParsingLevel.dicScore[7]) ||
            (score < ParsingLevel.dicScore[8] && (score + newScore) >= ParsingLevel.dicScore[8]) ||
            (score < ParsingLevel.dicScore[9] && (score + newScore) >= ParsingLevel.dicScore[9]))
        {
            Managers.Audio.PlayLevelUpSound();
        }

    }
    /// <summary>
    /// highScore only ever grows. Ties and lower scores change neither the label nor PlayerPrefs.
    /// </summary>
    public void CheckHighScore()
    {
        if (score > highScore)
        {
            highScore = score;
            txtHighScore.text = "" + highScore;
            PlayerPrefs.SetInt("highScore", highScore);
        }
    }
    /// <summary>
    /// Adds combo points without the level-up check or a popup.
    /// </summary>
    public void AddScoreCombo(int newScore)
    {
        score += newScore;
        txtScore.text = "" + score;
        CheckHighScore();
    }
}
