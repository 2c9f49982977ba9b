using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using dorteDex;

/// <summary>
/// Offers a rewarded video. Only a successful reward hides the panel and grants a hint through
/// CompleteShowVideo(true); a failed reward leaves the panel open. Exit just hides the panel.
/// </summary>
public class PanelMoreLive : MonoBehaviour
{
    public Button btnWatchVideo, btnExit;

    private void Awake()
    {
        btnWatchVideo.onClick.AddListener(OnClickVideo);
        btnExit.onClick.AddListener(OnClickExit);
    }

    private void OnClickVideo()
    {
        API.Instance.ShowReward((c) =>
        {
            if (c)
            {
                this.Hide();
                GamePlayManager.Instance.CompleteShowVideo(true);
            }
        });
    }

    private void OnClickExit()
    {
        btnExit.Click(() =>
        {
            this.Hide();
        });
    }
}
