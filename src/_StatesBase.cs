using UnityEngine;

/// <summary>
/// A state that GameManager drives: activated on SetState, updated every frame while current.
/// </summary>
public abstract class _StatesBase : MonoBehaviour
{
    public abstract void OnActivate();
    public abstract void OnDeactivate();
    public abstract void OnUpdate();
}
