/*
 * Runs the level-select screen. It holds the level sprites and the static progress values each
 * ButtonLevel reads, and keeps the page dots in step with HorizontalScroll. InitLevel needs
 * GameManager.IdStage set first, loads that stage's progress, refreshes every button, then scrolls
 * to the current level's page.
 */
using UnityEngine;
using UnityEngine.UI;
using dorteDex;

public class LevelManager : MonoBehaviour
{
    public Button btnSound;
    public Button btnHome;

    public RectTransform content;

    public static LevelManager Instance;

    public Sprite[] spritesLevel;
    public static int currentLevel;
    public static int maxLevel;
    public Image[] dots;
    public Sprite[] spritesDot;
    public int idPage;
    public HorizontalScroll horizontal;
    void Awake()
    {
        btnSound.onClick.AddListener(OnClickSound);
        btnHome.onClick.AddListener(OnClickHome);
    }

    void OnEnable()
    {
        // The stored "sound" value picks the icon and the volume: 0 plays at full volume, any
        // other value mutes.
        btnSound.ChangeSprite(HomeManager.Instance.spritesSound[PlayerPrefs.GetInt("sound")]);
        AudioListener.volume = PlayerPrefs.GetInt("sound") == 0 ? 1 : 0;
    }

    // Start is called before the first frame update
    void Start()
    {
    }

    void OnClickHome()
    {
        btnHome.Click( () => {
            GameManager.Instance.ChangeScene(SceneGame.HOME);
        });
        this.Hide();
    }

    public void SetDot(int idPage)
    {
        for(int i = 0; i < dots.Length; i++)
        {
            if(i == idPage)
            {
                dots[i].sprite = spritesDot[0];
            }
            else
            {
                dots[i].sprite = spritesDot[1];
            }
            dots[i].SetNativeSize();
        }
    }

    public void InitLevel()
    {
        // Progress is saved per stage under the stage name and under the name plus "max"; maxLevel
        // is clamped to stay at or above currentLevel.
        currentLevel = Mathf.Clamp(PlayerPrefs.GetInt(GameManager.IdStage.ToString()), 1, 150);
        maxLevel = Mathf.Clamp(PlayerPrefs.GetInt(GameManager.IdStage + "max"), currentLevel, 150);
        EventDispatcher.Instance.PostEvent(EventID.ButtonLevel, null);
        // Integer division maps a level to a page of fifteen: level 31 gives 30 / 15 = 2, the
        // third page.
        horizontal.SetPosWithPage((currentLevel - 1) / 15, true);
    }

    void OnClickSound()
    {
        PlayerPrefs.SetInt("sound", PlayerPrefs.GetInt("sound") == 0 ? 1 : 0);
        btnSound.ChangeSprite(HomeManager.Instance.spritesSound[PlayerPrefs.GetInt("sound")]);
        AudioListener.volume = PlayerPrefs.GetInt("sound") == 0 ? 1 : 0;
    }
}
