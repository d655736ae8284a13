using UnityEngine;

/// <summary>
/// Keyboard control of the current shape while input is active and the shared cooldown
/// (timerCool, also set by BtnRotation) has run out.
/// </summary>
public class InputManager : MonoBehaviour
{
    public bool isActive;
    public float timerCool;

    void Update()
    {
        if (timerCool > 0)
        {
            timerCool -= Time.deltaTime;
            return;
        }
        if (!isActive || Managers.Game.currentShape == null) return;
        ShapeMovementController movement = Managers.Game.currentShape.movementController;
        if (Input.GetKeyDown(KeyCode.LeftArrow)) movement.MoveHorizontal(Vector2.left);
        if (Input.GetKeyDown(KeyCode.RightArrow)) movement.MoveHorizontal(Vector2.right);
        if (Input.GetKeyDown(KeyCode.UpArrow)) movement.RotateClockWise(false);
        if (Input.GetKeyDown(KeyCode.DownArrow)) movement.MoveVertical(Vector2.down);
    }
}
