using UnityEngine;

/// <summary>
/// Static access to the scene's managers, set in Awake from the components on this object; a
/// manager the scene lacks stays null.
/// </summary>
public class Managers : MonoBehaviour
{
    public static GameManager Game;
    public static AudioManager Audio;
    public static InputManager Input;
    public static GridManager Grid;
    public static SpawnManager Spawner;

    void Awake()
    {
        Game = GetComponent<GameManager>();
        Audio = GetComponent<AudioManager>();
        Input = GetComponent<InputManager>();
        Grid = GetComponent<GridManager>();
        Spawner = GetComponent<SpawnManager>();
    }
}
