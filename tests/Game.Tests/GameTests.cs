using System.Diagnostics;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GameTests : World
{
    [Fact]
    public void SplashFillsItsSliderAndOpensTheMenuAfterEightSeconds()
    {
        Play("wait 7.9");
        Assert.Equal(7.9f, Find<Slider>("loadingSlider").value, 1);
        Assert.Equal("Loading", Application.loadedLevelName);
        Play("wait 0.2");
        Assert.Equal("Menu", Application.loadedLevelName);
        Assert.Equal(0.7f, ParsingLevel.dicTime[4]);
        Assert.Equal(25000, ParsingLevel.dicScore[10]);
        Assert.Contains("[unityads] initialised UNITY_GAME_ID", Out);
    }

    [Fact]
    public void MenuPanelsSwitchesAndPlay()
    {
        Play("scene Loading", "wait 0.1", "scene Menu", "wait 0.1", "press MenuManager ButtonSetting", "wait 0.3");
        Assert.Contains("[audio] musicSource plays gameMusic", Out);
        Assert.Contains("[admob] banner shown", Out);
        Assert.Equal(1, Find("settingPanel").transform.localScale.x, 2);
        Play("press MenuManager ButtonSound", "press MenuManager ButtonMusic", "key Escape");
        Assert.False(Find("settingPanel").activeSelf);
        Assert.Equal(0, PlayerPrefs.GetInt("soundSource", 1));
        Play("press MenuManager ButtonRate", "key Escape", "press MenuManager ButtonRate", "press MenuManager ButtonRateLink");
        Assert.False(Find("ratePanel").activeSelf);
        Assert.Contains("[OpenURL] https://play.google.com/store/apps/details?id=com.tetris.orange.classic.games", Out);
        Play("scene Menu", "wait 0.1");
        Assert.Equal(0, Managers.Audio.soundSource2.volume);
        Assert.Equal(0, Managers.Audio.musicSource.volume);
        Play("press MenuManager ButtonPlayGame");
        Assert.Equal("GamePlay", Application.loadedLevelName);
    }

    [Fact]
    public void EscapeOnTheMenuLogsAndQuitsAfterOneSecond()
    {
        var script = Path.GetTempFileName();
        File.WriteAllLines(script, new[] { "scene Menu", "wait 0.1", "key Escape", "wait 0.9", "show", "wait 0.2", "show" });
        var host = Process.Start(new ProcessStartInfo("dotnet", new[] { typeof(Script).Assembly.Location, script })
        { RedirectStandardOutput = true, Environment = { ["PLAYERPREFS"] = PlayerPrefs.path } });
        string output = host.StandardOutput.ReadToEnd();
        host.WaitForExit();
        Assert.Contains("[firebase] tabButton-Menu-Exit", output);
        Assert.Single(output.Split("== Menu").Skip(1));
        Assert.NotEqual(0, host.ExitCode);
    }

    [Fact]
    public void CountdownThenTheFirstShapeFallsWithTheBannerBack()
    {
        PlayerPrefs.SetInt("highScore", 700);
        ToGamePlay();
        Assert.Equal("3", Find<Text>("txtTimePlay").text);
        Assert.Equal("700", Find<Text>("txtHighScore").text);
        Assert.EndsWith("[admob] banner hidden", Out.Trim().Split('\n').Last(l => l.Contains("[admob] banner")).Trim());
        Play("wait 2");
        Assert.Equal("1", Find<Text>("txtTimePlay").text);
        Assert.Null(Managers.Game.currentShape);
        Play("wait 1.3");
        Assert.False(Find("txtTimePlay").activeSelf);
        Assert.Equal("T(Clone)", Managers.Game.currentShape.name);
        Assert.EndsWith("[admob] banner shown", Out.Trim().Split('\n').Last(l => l.Contains("[admob] banner")).Trim());
    }

    [Fact]
    public void ShapeFallsARowPerLevelTimeLandsAndTheNextSpawnsAsPreviewed()
    {
        ToGamePlay(0);
        Play("wait 3.25");
        Assert.Equal(new[] { 322, 422, 522, 622 }, Cells(Shape));
        Play("wait 1.1");
        Assert.Equal(new[] { 321, 421, 521, 621 }, Cells(Shape));
        int next = Managers.Spawner.numberBlock;
        Assert.True(Managers.Spawner.shapeTypesBefore[next].activeSelf);
        Fill(5, 3);
        Play("wait 17");
        Assert.True(Settled(3, 6) && Settled(6, 6) && !Settled(4, 5));
        Assert.Equal(Managers.Spawner.shapeTypes[next].name + "(Clone)", Managers.Game.currentShape.name);
        Assert.Single(Managers.Spawner.shapeTypesBefore, p => p.activeSelf);
        Assert.True(Managers.Spawner.shapeTypesBefore[Managers.Spawner.numberBlock].activeSelf);
    }

    [Fact]
    public void TouchButtonsAndArrowsMoveTurnAndDropTheShape()
    {
        ToGamePlay();
        Play("wait 3.25", "touch BtnLeft Began", "touch BtnLeft Stationary 0.16");
        Assert.Equal(new[] { 222, 322, 323, 422 }, Cells(Shape));
        Play("touch BtnLeft Stationary 0.5", "touch BtnLeft Ended");
        Assert.Equal(new[] { 22, 122, 123, 222 }, Cells(Shape));
        Play("touch BtnRotation Began", "touch BtnRotation Ended", "key RightArrow");
        Assert.Equal(new[] { 22, 121, 122, 123 }, Cells(Shape));
        Play("wait 0.5");
        var before = Cells(Shape);
        Play("key RightArrow", "key DownArrow");
        Assert.Equal(before.Select(c => c + 99), Cells(Shape));
        Play("touch BtnDown Began", "wait 0.5");
        Assert.True(Settled(1, 1) && Settled(2, 0) && Settled(2, 2));
        Assert.True(Cells(Shape).Max() % 100 >= 22);
    }

    [Fact]
    public void FullRowsClearScoreWithAPopupAndTheHighScoreSurvivesARestart()
    {
        ToGamePlay(0);
        Play("wait 3.25");
        Fill(0, 0, 1, 2, 7, 8, 9);
        Fill(1, 0);
        Play("touch BtnDown Began", "wait 0.5");
        Assert.True(Settled(0, 0) && !Settled(0, 1) && !Settled(1, 0));
        Assert.Equal("100", Find<Text>("txtScore").text);
        var popup = Find("ScoreShow (1)(Clone)");
        Assert.True(popup.activeSelf);
        Assert.Equal("100", popup.GetComponent<Text>().text);
        Assert.Equal("ScoreShow", popup.GetComponent<Animator>().state);
        Play("wait 1");
        Assert.False(popup.activeSelf);
        Play("click BtnPause", "press GameController ButtonRestart", "wait 0.1");
        Assert.Equal("100", Find<Text>("txtHighScore").text);
        Assert.Equal(0, GameController.gc.score);
    }
}
