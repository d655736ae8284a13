using UnityEngine;

/// <summary>
/// A falling shape: its blocks are the children with a SpriteRenderer; movement goes through
/// movementController.
/// </summary>
public class TetrisShape : MonoBehaviour
{
    public ShapeMovementController movementController;
}
