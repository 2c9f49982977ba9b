/*
 * Switches between the home, level-select and gameplay screens and holds the current level and
 * stage. Writing IdLevel clamps the value to 1..150 and raises the stage's saved progress; writing
 * IdStage saves the stage index and opens level select. Both setters go through Instance, which
 * Start assigns together with the other managers' singletons.
 */
using UnityEngine;
using dorteDex;

public class GameManager : MonoBehaviour
{
    public static GameManager Instance;
    public HomeManager homeManager;
    public LevelManager levelManager;
    public GamePlayManager gamePlayManager;
    public SceneGame SCENE;
    public GameConfig config;
    /// <summary>
    /// Raw level, read only through the clamped IdLevel.
    /// </summary>
    static int idLevel;
    static Stage idStage;

    public static int IdLevel
    {
        get
        {
            // Example: 0 reads as 1, and 200 reads as 150.
            return Mathf.Clamp(idLevel, 1, 150);
        }
        set
        {
            // Past the last level the home screen opens, yet the value is still stored, clamped to
            // 150.
            if (value > 150)
            {
                Instance.ChangeScene(SceneGame.HOME);
            }
            idLevel = Mathf.Clamp(value, 1, 150);
            // The keys are the stage as text, alone and with "max" appended; each is only raised,
            // never lowered.
            if (PlayerPrefs.GetInt(IdStage+string.Empty) < idLevel)
            {
                PlayerPrefs.SetInt(IdStage + string.Empty, idLevel);
            }
            if (idLevel > PlayerPrefs.GetInt(IdStage + "max"))
            {
                PlayerPrefs.SetInt(IdStage + "max", idLevel);
            }
        }
    }
    /// <summary>
    /// event change stage
    /// </summary>
    public static Stage IdStage
    {
        get
        {
            return idStage;
        }
        set
        {
            idStage = value;
            // ConvertMap reads this key to pick its text asset.
            PlayerPrefs.SetInt("stage", (int)value);
            Instance.ChangeScene(SceneGame.LEVEL);
        }
    }
    void Start()
    {
        // Start runs after every active object's Awake, so ConvertMap.Instance already exists if
        // the first scene is GAMEPLAY.
        Instance = this;
        HomeManager.Instance = homeManager;
        LevelManager.Instance = levelManager;
        GamePlayManager.Instance = gamePlayManager;
        ChangeScene(SCENE);
    }
    /// <summary>
    /// chuyen doi manh
    /// </summary>
    /// <param name="param"></param>
    public void ChangeScene(SceneGame param)
    {
        SCENE = param;
        // All three screens are hidden before the chosen one is shown, so at most one is visible.
        homeManager.Hide();
        levelManager.Hide();
        gamePlayManager.Hide();

        switch (param)
        {
            case SceneGame.HOME:
                SoundManager.Instance.PlaySoundBg(true);
                homeManager.Show();
                break;
            case SceneGame.LEVEL:
                SoundManager.Instance.PlaySoundBg(true);
                levelManager.Show();
                levelManager.InitLevel();
                break;
            case SceneGame.GAMEPLAY:
                SoundManager.Instance.PlaySoundBg(false);
                gamePlayManager.Show();
                // Loads IdLevel as an absolute level.
                ConvertMap.Instance.LoadLevel(IdLevel, true);
                break;
            default:
                break;
        }
    }
}
