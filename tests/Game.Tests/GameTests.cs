/*
 * Plays the game through text commands handed to Play, such as waits in simulated seconds, scene
 * loads, presses, touches and keys, then checks scenes, UI text, board cells, score, state and the
 * log lines gathered in Out. Board cells read as column times 100 plus row: a row of fall
 * subtracts 1 and a step right adds 100, so 322 is column 3, row 22. Fill takes a row and then
 * columns, while Settled takes a column and then a row. Within a test each Play continues from the
 * state the last one left, so waits add up.
 */
using System.Diagnostics;
using System.Globalization;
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
        // Runs the first wait under German culture, where the comma is the decimal separator, so
        // the slider reaching 7.9 shows "7.9" is read with a dot as decimal point; finally
        // restores the culture for the tests that follow.
        var culture = CultureInfo.CurrentCulture;
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        try { Play("wait 7.9"); }
        finally { CultureInfo.CurrentCulture = culture; }
        // The slider tracks elapsed seconds, compared to one decimal place; the Menu only loads
        // once 8 s have passed, here at 8.1 s.
        Assert.Equal(7.9f, Find<Slider>("loadingSlider").value, 1);
        Assert.Equal("Loading", Application.loadedLevelName);
        Play("wait 0.2");
        Assert.Equal("Menu", Application.loadedLevelName);
        // dicScore[10] is 25000 here and becomes 21000 once the remote config is applied in
        // KitTests.
        Assert.Equal(0.7f, ParsingLevel.dicTime[4]);
        Assert.Equal(25000, ParsingLevel.dicScore[10]);
        Assert.Contains("[unityads] initialised UNITY_GAME_ID", Out);
    }

    [Fact]
    public void MenuPanelsSwitchesAndPlay()
    {
        // The setting panel opens by scaling up, so the 0.3 s wait lets its x scale reach 1.
        Play("scene Loading", "wait 0.1", "scene Menu", "wait 0.1", "press MenuManager ButtonSetting", "wait 0.3");
        Assert.Contains("[audio] musicSource plays gameMusic", Out);
        Assert.Contains("[admob] banner shown", Out);
        Assert.Equal(1, Find("settingPanel").transform.localScale.x, 2);
        // Escape closes whichever panel is open; soundSource is read with default 1, so only a
        // stored 0 passes.
        Play("press MenuManager ButtonSound", "press MenuManager ButtonMusic", "key Escape");
        Assert.False(Find("settingPanel").activeSelf);
        Assert.Equal(0, PlayerPrefs.GetInt("soundSource", 1));
        Play("press MenuManager ButtonRate", "key Escape", "press MenuManager ButtonRate", "press MenuManager ButtonRateLink");
        Assert.False(Find("ratePanel").activeSelf);
        Assert.Contains("[OpenURL] https://play.google.com/store/apps/details?id=com.tetris.orange.classic.games", Out);
        Play("press MenuManager ShowMoreGame");
        Assert.Equal("More games shown", ZALDATO.ZALDATOKeyID.textDisplay);
        // Reloading the Menu applies the saved toggles, so both sources start silent.
        Play("scene Menu", "wait 0.1");
        Assert.Equal(0, Managers.Audio.soundSource2.volume);
        Assert.Equal(0, Managers.Audio.musicSource.volume);
        Play("press MenuManager ButtonPlayGame");
        Assert.Equal("GamePlay", Application.loadedLevelName);
    }

    [Fact]
    public void EscapeOnTheMenuLogsAndQuitsAfterOneSecond()
    {
        // The quit ends the host process, so the script runs in a separate dotnet process rather
        // than in the test runner; PLAYERPREFS points the child at this test's preferences file,
        // which the stub reads on start.
        var script = Path.GetTempFileName();
        File.WriteAllLines(script, new[] { "scene Menu", "wait 0.1", "key Escape", "wait 0.9", "show", "wait 0.2", "show" });
        var host = Process.Start(new ProcessStartInfo("dotnet", new[] { typeof(Script).Assembly.Location, script })
        { RedirectStandardOutput = true, Environment = { ["PLAYERPREFS"] = PlayerPrefs.path } });
        string output = host.StandardOutput.ReadToEnd();
        host.WaitForExit();
        File.Delete(script);
        Assert.Contains("[firebase] tabButton-Menu-Exit", output);
        // Escape comes at 0.1 s and the quit one second later: the show 0.9 s after Escape prints
        // its "== Menu" dump, the one 1.1 s after never runs, so exactly one dump appears and the
        // exit code is non-zero.
        Assert.Single(output.Split("== Menu").Skip(1));
        Assert.NotEqual(0, host.ExitCode);
    }

    [Fact]
    public void CountdownThenTheFirstShapeFallsWithTheBannerBack()
    {
        // Seeding the high score before the scene loads lets the board show it at once.
        PlayerPrefs.SetInt("highScore", 700);
        ToGamePlay();
        Assert.Equal("3", Find<Text>("txtTimePlay").text);
        Assert.Equal("700", Find<Text>("txtHighScore").text);
        // Only the last banner line counts, since earlier scenes log their own show and hide;
        // during the countdown the banner is hidden.
        Assert.EndsWith("[admob] banner hidden", Out.Trim().Split('\n').Last(l => l.Contains("[admob] banner")).Trim());
        // Two seconds take the countdown from 3 to 1 and no shape exists yet; 1.3 s more ends it
        // and spawns the first shape, a T, with the banner back.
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
        // ToGamePlay(0) starts with the straight piece across columns 3 to 6 of row 22; 1.1 s
        // later it is one row lower.
        ToGamePlay(0);
        Play("wait 3.25");
        Assert.Equal(new[] { 322, 422, 522, 622 }, Cells(Shape));
        Play("wait 1.1");
        Assert.Equal(new[] { 321, 421, 521, 621 }, Cells(Shape));
        // numberBlock names the next shape, and its preview in shapeTypesBefore is already
        // showing.
        int next = Managers.Spawner.numberBlock;
        Assert.True(Managers.Spawner.shapeTypesBefore[next].activeSelf);
        // A block at column 3, row 5 stops the piece: after 17 s it rests on row 6 over columns 3
        // to 6, while column 4 of row 5 stays empty.
        Fill(5, 3);
        Play("wait 17");
        Assert.True(Settled(3, 6) && Settled(6, 6) && !Settled(4, 5));
        // The shape spawned after landing is the one previewed, and exactly one preview, for the
        // newly drawn next shape, is active.
        Assert.Equal(Managers.Spawner.shapeTypes[next].name + "(Clone)", Managers.Game.currentShape.name);
        Assert.Single(Managers.Spawner.shapeTypesBefore, p => p.activeSelf);
        Assert.True(Managers.Spawner.shapeTypesBefore[Managers.Spawner.numberBlock].activeSelf);
    }

    [Fact]
    public void TouchButtonsAndArrowsMoveTurnAndDropTheShape()
    {
        ToGamePlay();
        // The T starts at 322, 422, 423, 522; pressing and holding BtnLeft 0.16 s moves it one
        // column left, and holding 0.5 s more repeats the move twice, to column 0.
        Play("wait 3.25", "touch BtnLeft Began", "touch BtnLeft Stationary 0.16");
        Assert.Equal(new[] { 222, 322, 323, 422 }, Cells(Shape));
        Play("touch BtnLeft Stationary 0.5", "touch BtnLeft Ended");
        Assert.Equal(new[] { 22, 122, 123, 222 }, Cells(Shape));
        Play("touch BtnRotation Began", "touch BtnRotation Ended", "key RightArrow");
        Assert.Equal(new[] { 22, 121, 122, 123 }, Cells(Shape));
        Play("wait 0.5");
        var before = Cells(Shape);
        // One step right and one row down add 100 and subtract 1 from every cell, hence 99.
        Play("key RightArrow", "key DownArrow");
        Assert.Equal(before.Select(c => c + 99), Cells(Shape));
        // BtnDown drops the shape to the floor at once; the next shape then appears at the top,
        // with a cell on row 22 or above.
        Play("touch BtnDown Began", "wait 0.5");
        Assert.True(Settled(1, 1) && Settled(2, 0) && Settled(2, 2));
        Assert.True(Cells(Shape).Max() % 100 >= 22);
    }

    [Fact]
    public void FullRowsClearScoreWithAPopupAndTheHighScoreSurvivesARestart()
    {
        ToGamePlay(0);
        // Row 0 holds six blocks and lacks columns 3 to 6, which the straight piece fills; the
        // block at column 0 of row 1 falls to row 0 when the row clears.
        Play("wait 3.25");
        Fill(0, 0, 1, 2, 7, 8, 9);
        Fill(1, 0);
        Play("touch BtnDown Began", "wait 0.5");
        Assert.True(Settled(0, 0) && !Settled(0, 1) && !Settled(1, 0));
        Assert.Equal("100", Find<Text>("txtScore").text);
        // One cleared row scores 100 and shows the one-row popup, which plays its ScoreShow
        // animation and hides within a second.
        var popup = Find("ScoreShow (1)(Clone)");
        Assert.True(popup.activeSelf);
        Assert.Equal("100", popup.GetComponent<Text>().text);
        Assert.Equal("ScoreShow", popup.GetComponent<Animator>().state);
        Play("wait 1");
        Assert.False(popup.activeSelf);
        // Restart keeps the high score of 100 and resets the score to 0.
        Play("click BtnPause", "press GameController ButtonRestart", "wait 0.1");
        Assert.Equal("100", Find<Text>("txtHighScore").text);
        Assert.Equal(0, GameController.gc.score);
    }

    [Fact]
    public void PauseFreezesPlayUntilResumedAndRestartLogsPauseReplay()
    {
        ToGamePlay();
        // The pause panel shows at once, but the state only turns to pause by 0.4 s later; while
        // paused the shape does not move.
        Play("wait 3.3", "click BtnPause");
        var cells = Cells(Shape);
        Assert.True(Find("pausePanel").activeSelf);
        Assert.False(Find("iInGame_UI").activeSelf);
        Assert.Equal(Status.play, GameController.gc.states);
        Play("wait 0.4");
        Assert.Equal(Status.pause, GameController.gc.states);
        Play("wait 2");
        Assert.Equal(cells, Cells(Shape));
        // Escape resumes and after a second of play the shape has moved; the second Escape pauses
        // again, and Restart logs pause-replay, restores timeScale 1 and leaves no shape until the
        // next countdown ends.
        Play("key Escape", "wait 1");
        Assert.Equal(Status.play, GameController.gc.states);
        Assert.NotEqual(cells, Cells(Shape));
        Play("key Escape", "wait 0.4", "press GameController ButtonRestart");
        Assert.Contains("[firebase] tabButton-GamePlay-Continue", Out);
        Assert.Contains("[firebase] pause-replay level=1 score=0", Out);
        Assert.Equal(1, Time.timeScale);
        Assert.Null(Managers.Game.currentShape);
    }

    [Fact]
    public void HomeAndExitButtonsReturnToTheMenuWithTheirEvents()
    {
        ToGamePlay();
        // Home from the pause panel and BtnExit during play both reach the Menu; timeScale is back
        // to 1 after leaving a pause.
        Play("click BtnPause", "press GameController ButtonHome");
        Assert.Equal("Menu", Application.loadedLevelName);
        Assert.Equal(1, Time.timeScale);
        ToGamePlay();
        Play("click BtnExit");
        Assert.Equal("Menu", Application.loadedLevelName);
        Assert.Contains("[firebase] tabButton-GamePlay-Home", Out);
        Assert.Contains("[firebase] play-close level=1 score=0", Out);
        Assert.Contains("[facebook] event play-close level=1 score=0", Out);
    }

    [Fact]
    public void ANewShapeWithNoRoomEndsTheGameAndEscapeRestarts()
    {
        ToGamePlay();
        // Blocks on columns 3 to 5 of row 22 take the T's spawn cells, so the first shape ends the
        // game: input and play stop and the shape stays put.
        Fill(22, 3, 4, 5);
        Play("wait 3.3");
        Assert.Equal(Status.gameover, GameController.gc.states);
        Assert.True(Find("gameOverPanel").activeSelf);
        Assert.False(Find("iInGame_UI").activeSelf);
        Assert.False(Managers.Input.isActive || Managers.Game.isGameActive);
        var cells = Cells(Shape);
        Play("wait 2");
        Assert.Equal(cells, Cells(Shape));
        // Escape on the game-over panel restarts, logging over-replay.
        Play("key Escape");
        Assert.Contains("[firebase] over-replay level=1 score=0", Out);
        Assert.Equal(Status.play, GameController.gc.states);
    }

    [Fact]
    public void MovesAndTurnsIntoBlocksAreUndone()
    {
        ToGamePlay();
        Play("wait 3.3");
        // Column 2 of row 22 blocks a left move of the T's bottom row, and column 4 of row 21 lies
        // under its centre; the move and the turn are both undone, leaving cells and rotation
        // unchanged.
        Fill(22, 2);
        Fill(21, 4);
        var cells = Cells(Shape);
        Play("key LeftArrow", "key UpArrow");
        Assert.Equal(cells, Cells(Shape));
        Assert.Equal(0, Shape.rotation.z, 3);
    }

    [Fact]
    public void TwoRowsAtOnceScoreMoreAndTheRowsAboveFallByTwo()
    {
        ToGamePlay(1);
        Play("wait 3.3");
        // Rows 0 and 1 lack only columns 4 and 5, which the starting shape of ToGamePlay(1) fills;
        // both clear for 300, against 100 for one, and the block at column 9 of row 2 falls by two
        // to row 0.
        Fill(0, 0, 1, 2, 3, 6, 7, 8, 9);
        Fill(1, 0, 1, 2, 3, 6, 7, 8, 9);
        Fill(2, 9);
        Play("touch BtnDown Began", "wait 0.5");
        Assert.True(Settled(9, 0) && !Settled(9, 2) && !Settled(0, 0));
        Assert.Equal(300, GameController.gc.score);
        Assert.True(Find("ScoreShow (2)(Clone)").activeSelf);
    }

    [Fact]
    public void ClearingOnConsecutiveLandingsAddsAComboBonus()
    {
        ToGamePlay(1);
        Play("wait 3.4");
        // Fixing numberBlock decides the second shape, so the second drop fills the gap the first
        // leaves.
        Managers.Spawner.numberBlock = 1;
        Fill(0, 0, 1, 2, 3, 6, 7, 8, 9);
        Fill(1, 0, 1, 2, 3, 6, 7, 8, 9);
        Fill(2, 0, 1, 2, 3, 6, 7, 8, 9);
        Play("touch BtnDown Began", "wait 0.5");
        Assert.Equal(1, Managers.Grid.comboNumber);
        Play("touch BtnDown Began", "wait 0.5");
        Assert.Equal(2, Managers.Grid.comboNumber);
        // The first landing clears rows 0 and 1 for 300 and row 2's blocks fall to row 0; the
        // second clears that row for 100 plus a combo bonus of 2 × 50 at combo 2, 500 in all.
        Assert.Equal(300 + 100 + 2 * 50, GameController.gc.score);
        Assert.Equal("Combo X2", Find<Text>("ComboShow(Clone)").text);
    }

    [Fact]
    public void PassingAScoreThresholdPlaysLevelUpAndSpeedsTheFall()
    {
        ToGamePlay(0);
        // From 450, one cleared row adds 100 to reach 550 and passes the level-2 threshold; at
        // level 2 the shape falls a row within 0.95 s.
        GameController.gc.score = 450;
        Play("wait 3.3");
        Fill(0, 0, 1, 2, 7, 8, 9);
        Play("touch BtnDown Began", "wait 0.5");
        Assert.Contains("[audio] soundSource2 plays levelUp", Out);
        Assert.Equal("2", Find<Text>("txtLevel").text);
        var cells = Cells(Shape);
        Play("wait 0.95");
        Assert.Equal(cells.Select(c => c - 1), Cells(Shape));
    }

    [Fact]
    public void CameraClearsTheBannerAndTheSmallComponentsDoTheirWork()
    {
        ToGamePlay();
        Assert.Equal(5.3f, Find("FixPossitionCam").transform.position.y);
        ZALDATO.ZALDATOData.isShowBannerBottom = false;
        Play("press FixPossitionCam SetPosCam");
        Assert.Equal(7.5f, Find("FixPossitionCam").transform.position.y);
        // The Lab scene holds the small components alone: a laser under a wall box, an eye turned
        // to a target, and a popup with a 0.5 s timer.
        Engine.AddScene("Lab", () =>
        {
            new GameObject("laser", typeof(LineRenderer), typeof(LaserControl)).transform.position = new Vector3(2, 1, 0);
            new GameObject("wall", typeof(BoxCollider2D)).transform.position = new Vector3(2, 6, 0);
            new GameObject("eye", typeof(LockAtCt)).GetComponent<LockAtCt>().target = new GameObject("target").transform;
            Find("target").transform.position = new Vector3(1, 2, 2);
            new GameObject("popup", typeof(OffObject)).GetComponent<OffObject>().timerOff = 0.5f;
        });
        Play("scene Lab", "wait 0.4");
        var line = Find<LineRenderer>("laser").positions;
        // The laser at (2, 1) hits the unit box centred at y 6 on its lower edge, 6 − 0.5 = 5.5;
        // positions is the array SetPosition writes into, so line sees later updates.
        Assert.Equal((2f, 1f, 2f, 5.5f), (line[0].x, line[0].y, line[1].x, line[1].y));
        var facing = Find("eye").transform.rotation * Vector3.forward;
        // The eye at the origin faces (1, 2, 2), of length 3, so its forward is (1/3, 2/3, 2/3).
        Assert.Equal(new[] { 1 / 3f, 2 / 3f, 2 / 3f }, new[] { facing.x, facing.y, facing.z }, (a, b) => System.Math.Abs(a - b) < 1e-4);
        Assert.True(Find("popup").activeSelf);
        Play("deactivate wall", "wait 0.2");
        // With the wall inactive nothing is hit and the line reaches 500 units up, from y 1 to
        // 501; the popup has switched off after its 0.5 s.
        Assert.Equal((2f, 501f), (line[1].x, line[1].y));
        Assert.False(Find("popup").activeSelf);
    }
}
