/// <summary>
/// Play state of the GamePlay scene; Escape acts on it (GameController).
/// </summary>
public enum Status { play, pause, gameover }
