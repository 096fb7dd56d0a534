/// <summary>
/// The game state that lives across scene loads. world starts at 1, so a first run's level
/// selection shows world 1.
/// </summary>
public class GameManager {
    public static readonly GameManager Instance = new GameManager();
    public int world = 1;
    public bool first_time, crossplatform_mobile;
    public bool gameover, win, timeover;
    public int total_bullets, targets;
    public int duck, sparrow, seagull, pigeon, eagle, owl, crow;
}
