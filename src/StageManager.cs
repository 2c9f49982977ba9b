/*
 * Stage picker: the difficulty buttons only record the choice in the static GameManager.IdStage,
 * which LevelManager.InitLevel later uses to load that stage's saved progress; back returns to the
 * home scene.
 */
using UnityEngine;
using UnityEngine.UI;

public class StageManager : MonoBehaviour
{
    public Button btnEasy;
    public Button btnMedium;
    public Button btnHard;
    public Button btnBack;

    public static StageManager Instance;
    void Awake()
    {
        btnEasy.onClick.AddListener(OnClickEasy);
        btnMedium.onClick.AddListener(OnClickMedium);
        btnHard.onClick.AddListener(OnClickHard);
        btnBack.onClick.AddListener(OnClickBack);
    }

    void OnClickEasy()
    {
        GameManager.IdStage = Stage.Easy;
    }

    void OnClickMedium()
    {
        GameManager.IdStage = Stage.Medium;
    }

    void OnClickHard()
    {
        GameManager.IdStage = Stage.Hard;
    }

    void OnClickBack()
    {
        GameManager.Instance.ChangeScene(SceneGame.HOME);
    }
}
