/*
 * Level-complete panel. Each time it is enabled it writes "Level N: Complete!" using
 * GameManager.IdLevel. Each button hides the panel first: Home changes to the home scene, Next
 * loads level offset 1 and Reload loads offset 0 through ConvertMap.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using dorteDex;

public class PanelComplete : MonoBehaviour
{
    public Button btnHome, btnNext, btnReload;
    public Text txtLevel;
    public GameObject CompleteGroup;

    private void Awake()
    {
        btnHome.onClick.AddListener(OnClickHome);
        btnReload.onClick.AddListener(OnClickReload);
        btnNext.onClick.AddListener(OnClickNext);
    }

    private void OnEnable()
    {
        txtLevel.text = string.Format("Level {0}: Complete!", GameManager.IdLevel);
    }

    private void OnClickHome()
    {
        btnHome.Click(() =>
        {
            this.Hide();
            GameManager.Instance.ChangeScene(SceneGame.HOME);
        });
    }

    private void OnClickNext()
    {
        btnNext.Click(() =>
        {
            this.Hide();
            ConvertMap.Instance.InitLevel(1);
        });
    }

    private void OnClickReload()
    {
        btnReload.Click(() =>
        {
            this.Hide();
            ConvertMap.Instance.InitLevel(0);
        });
    }
}
