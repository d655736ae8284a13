using UnityEngine;

/// <summary>
/// Play: spawns shapes and drops the current one a row every level time of game time, so a paused
/// game (timeScale 0) stands still. A new shape with no room ends the game.
/// </summary>
public class GamePlayState : _StatesBase
{
    float timerFall;

    public override void OnActivate()
    {
        Managers.Game.isGameActive = true;
        SpawnShape();
    }

    public override void OnDeactivate()
    {
        Managers.Game.isGameActive = false;
    }

    public override void OnUpdate()
    {
        if (!Managers.Game.isGameActive) return;
        // A landed shape leaves currentShape null until the next one spawns here.
        if (Managers.Game.currentShape == null)
        {
            SpawnShape();
            return;
        }
        timerFall += Time.deltaTime;
        // Past the end of the table the last level's time is kept.
        int level = Mathf.Clamp(GameController.gc.level, 1, ParsingLevel.dicTime.Count);
        if (timerFall >= ParsingLevel.dicTime[level])
        {
            timerFall = 0;
            Managers.Game.currentShape.movementController.MoveVertical(Vector2.down);
        }
    }

    void SpawnShape()
    {
        timerFall = 0;
        Managers.Spawner.Spawn();
        if (Managers.Grid.IsValidGridPosition(Managers.Game.currentShape.transform)) return;
        GameController.gc.states = Status.gameover;
        GameController.gc.gameOverPanel.SetActive(true);
        GameController.gc.iInGame_UI.SetActive(false);
        Managers.Input.isActive = false;
        Managers.Game.isGameActive = false;
    }
}
