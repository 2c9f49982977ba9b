/*
 * Drives one level-select button. When LevelManager.InitLevel posts the ButtonLevel event, the
 * button compares idLevel with LevelManager.maxLevel to pick a sprite, unlock or lock itself, and
 * pulse if it is the highest reached level; a click stores idLevel and loads gameplay.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using dorteDex;

public class ButtonLevel : MonoBehaviour
{
    public int idLevel;
    private Image img;
    private Button btn;

    void Awake()
    {
        img = GetComponent<Image>();
        EventDispatcher.Instance.RegisterListener(EventID.ButtonLevel, InitButton);
        btn = GetComponent<Button>();
        btn.onClick.AddListener(() => {
            btn.Click(() => {
                GameManager.IdLevel = idLevel;
                GameManager.Instance.ChangeScene(SceneGame.GAMEPLAY);
            });
        });
    }

    void InitButton(object param)
    {
        // Stopping tweens and resetting scale first keeps a button that pulsed before a re-init
        // from staying enlarged.
        transform.DOKill();
        transform.localScale = Vector3.one;
        if(idLevel <= LevelManager.maxLevel)
        {
            img.sprite = LevelManager.Instance.spritesLevel[idLevel == LevelManager.maxLevel ? 1 : 0];
            btn.interactable = true;
            if(idLevel == LevelManager.maxLevel)
            {
                transform.DOScale(1.1f, 0.6f).SetLoops(-1, LoopType.Yoyo);
            }
        }
        else
        {
            img.sprite = LevelManager.Instance.spritesLevel[1];
            btn.interactable = false;
        }
        
    }
}
