/*
 * Home screen: the three difficulty buttons set GameManager.IdStage, and the rate and more buttons
 * open external pages through API. Awake applies the saved sound setting: a "sound" preference of
 * 0, or no preference at all, gives full volume, and any other value mutes the AudioListener.
 */
using UnityEngine;
using UnityEngine.UI;
using dorteDex;

public class HomeManager : MonoBehaviour
{
    public static HomeManager Instance;

    public Button btnEasy, btnMedium, btnHard, btnRate, btnMore;
    public Sprite[] spritesSound;

    private void Awake()
    {
        btnEasy.onClick.AddListener(OnClickEasy);
        btnMedium.onClick.AddListener(OnClickMedium);
        btnHard.onClick.AddListener(OnClickHard);
        btnRate.onClick.AddListener(OnClickRate);
        btnMore.onClick.AddListener(OnClickMore);
        AudioListener.volume = PlayerPrefs.GetInt("sound") == 0 ? 1 : 0;
    }

    private void OnClickEasy()
    {
        btnEasy.Click(() =>
        {
            GameManager.IdStage = Stage.Easy;
        });
    }

    private void OnClickMedium()
    {
        btnMedium.Click(() =>
        {
            GameManager.IdStage = Stage.Medium;
        });
    }

    private void OnClickHard()
    {
        btnHard.Click(() =>
        {
            GameManager.IdStage = Stage.Hard;
        });
    }

    public void OnClickRate()
    {
        btnRate.Click(() =>
        {
            API.Instance.GotoGame();
        });
    }

    public void OnClickMore()
    {
        btnMore.Click(() =>
        {
            API.Instance.GotoStore();
        });
    }
}
