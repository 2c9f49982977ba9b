/*
 * A panel with home, continue and sound buttons: continue hides it, home loads the home scene and
 * hides it, and sound flips the stored "sound" flag between 0 and 1 and applies it.
 */
using UnityEngine;
using UnityEngine.UI;
using dorteDex;

public class PanelSetting : MonoBehaviour
{
    public Button btnHome;
    public Button btnContinues;
    public Button btnSound;

    void Awake()
    {
        btnContinues.onClick.AddListener(OnClickContinues);
        btnHome.onClick.AddListener(OnClickHome);
        btnSound.onClick.AddListener(OnClickSound);
    }

    void OnEnable()
    {
        btnSound.ChangeSprite(HomeManager.Instance.spritesSound[PlayerPrefs.GetInt("sound")]);
        AudioListener.volume = PlayerPrefs.GetInt("sound") == 0 ? 1 : 0;
    }

    void OnClickHome()
    {
        btnHome.Click( () => {
            GameManager.Instance.ChangeScene(SceneGame.HOME);
        });
        this.Hide();
    }

    void OnClickContinues()
    {
        btnContinues.Click( () => {
            this.Hide();
        });
    }

    void OnClickSound()
    {
        // Reading the flag back after writing keeps the icon and volume matched to what was saved:
        // 0 shows spritesSound[0] at full volume, 1 shows spritesSound[1] muted.
        PlayerPrefs.SetInt("sound", PlayerPrefs.GetInt("sound") == 0 ? 1 : 0);
        btnSound.ChangeSprite(HomeManager.Instance.spritesSound[PlayerPrefs.GetInt("sound")]);
        AudioListener.volume = PlayerPrefs.GetInt("sound") == 0 ? 1 : 0;
    }
}
