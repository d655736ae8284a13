using UnityEngine;

/// <summary>
/// Moves and turns its shape one cell at a time, undoing any step the grid has no room for; a
/// blocked step down lands the shape.
/// </summary>
public class ShapeMovementController : MonoBehaviour
{
    public Transform rotationPivot;

    /// <summary>
    /// true turns the shape clockwise, false counter-clockwise (BtnRotation and the Up key pass
    /// false); a quarter turn about the pivot.
    /// </summary>
    public void RotateClockWise(bool isCw)
    {
        float angle = isCw ? -90 : 90;
        transform.RotateAround(rotationPivot.position, Vector3.forward, angle);
        if (!Managers.Grid.IsValidGridPosition(transform))
        {
            transform.RotateAround(rotationPivot.position, Vector3.forward, -angle);
        }
    }

    public void MoveHorizontal(Vector2 direction)
    {
        transform.position += (Vector3)direction;
        if (!Managers.Grid.IsValidGridPosition(transform))
        {
            transform.position -= (Vector3)direction;
        }
    }

    public void MoveVertical(Vector2 direction)
    {
        transform.position += (Vector3)direction;
        if (Managers.Grid.IsValidGridPosition(transform)) return;
        transform.position -= (Vector3)direction;
        if (direction != Vector2.down) return;
        // Landed: input stays off and currentShape null until GamePlayState spawns the next one.
        Managers.Input.isActive = false;
        Managers.Game.currentShape = null;
        Managers.Grid.PlaceShape(transform);
    }
}
