/*
 * Runs the gameplay screen: it wires the toolbar buttons, tracks hints and shows the completion
 * panel. It also turns pointer input into lines between cells. OnPointerDown picks the starting
 * cell and stores its color in the static id. OnDrag then extends or retracts the line one
 * accepted cell at a time, moving cellBegin forward. Update clears cellBegin when the mouse is
 * released and keeps the tinted shader image under the held pointer. The static Hint and isPlay
 * fields are shared with LevelGamePlayManager, which reads them to gate hints and completion
 * checks.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using dorteDex;

public class GamePlayManager : MonoBehaviour, IDragHandler, IPointerDownHandler
{
    #region Data

    public Image imgPath;
    /// <summary>
    /// Cell the line currently ends at. Each accepted drag step moves it to the newly entered cell,
    /// and Update clears it on mouse release, after which OnDrag returns at once.
    /// </summary>
    public Cell cellBegin;
    public Image imgShader;
    /// <summary>
    /// Color id of the cell last pressed, shared statically. OnDrag uses it to block roots of other
    /// colors, and OnPointerDown overwrites it even when the press lands on an id -1 cell.
    /// </summary>
    public static int id;

    #endregion Data

    #region View

    public static GamePlayManager Instance;

    public Button btnNext, btnPrev, btnReload, btnHint, btnBack;
    public Text txtLevel, txtSizeMap, txtCountPet;
    public PanelComplete panelComplete;

    #endregion View

    /// <summary>
    /// Hints taken so far. CompleteShowVideo posts the current value and then adds one, and
    /// ClickHint reads it to decide whether a rewarded ad is required.
    /// </summary>
    public static int Hint;
    /// <summary>
    /// Cleared by ShowPanelComplete; LevelGamePlayManager.CheckComplete does nothing while it is
    /// false.
    /// </summary>
    public static bool isPlay;
    public Sprite[] spriteHint;
    public Sprite[] iconPets;
    private int countIconPet;

    /// <summary>
    /// Out-of-range indices fall back to the nearest icon: with 5 icons, index 7 returns icon 4 and
    /// index -2 returns icon 0.
    /// </summary>
    public Sprite FindIconPet(int index)
    {
        return iconPets[Mathf.Clamp(index, 0, countIconPet - 1)];
    }

    private void Awake()
    {
        btnNext.onClick.AddListener(OnClickNext);
        btnPrev.onClick.AddListener(OnClickPrev);
        btnReload.onClick.AddListener(OnClickReload);
        btnHint.onClick.AddListener(OnClickHint);
        btnBack.onClick.AddListener(OnClickBack);
        countIconPet = iconPets.Length;
    }

    /// <summary>
    /// Grants one hint when param is true. The Hint event carries the count before the increment,
    /// so the first hint posts 0 and the second posts 1.
    /// </summary>
    public void CompleteShowVideo(bool param)
    {
        if (!param)
        {
            return;
        }
        SoundManager.Instance.PlaySoundGamePlay(SoundGamePlayID.hint_click);
        EventDispatcher.Instance.PostEvent(EventID.Hint, Hint);
        Hint++;
        SetHint();
    }

    private void OnEnable()
    {
        panelComplete.Hide();
    }

    /// <summary>
    /// Shows sprite 0 until a hint has been used and sprite 1 afterwards, which is when ClickHint
    /// starts asking for an ad. SetNativeSize refits the button to the new sprite.
    /// </summary>
    public void SetHint()
    {
        btnHint.GetComponent<Image>().sprite = spriteHint[Hint < 1 ? 0 : 1];
        btnHint.GetComponent<Image>().SetNativeSize();
    }

    public void ShowPanelComplete()
    {
        API.Instance.ShowBanner();
        // The panel becomes active before IdLevel changes below, so the panel's OnEnable text
        // reads the value IdLevel held before this call.
        panelComplete.gameObject.SetActive(true);
        // Passing a level saves the next one as the stage's progress; after the last level, Next
        // sends the player home.
        GameManager.IdLevel = Mathf.Min(ConvertMap.level + 1, 150);
        SoundManager.Instance.PlaySoundGamePlay(SoundGamePlayID.final_success);
        isPlay = false;
        // The result group stays hidden for 2 seconds, then a full-screen ad runs. The group
        // appears with its show animation only when the ad's callback fires.
        panelComplete.CompleteGroup.SetActive(false);
        DOVirtual.DelayedCall(2.0f, () =>
        {
            API.Instance.ShowFull(() =>
            {
                panelComplete.CompleteGroup.SetActive(true);
                panelComplete.Show(panelComplete.transform.GetChild(0));
            });
        });
    }

    /// <summary>
    /// Next, Prev and Reload pass a level offset of 1, -1 or 0 to ConvertMap.InitLevel.
    /// </summary>
    private void OnClickNext()
    {
        btnNext.Click(() =>
        {
            ConvertMap.Instance.InitLevel(1);
        });
    }

    private void OnClickPrev()
    {
        btnPrev.Click(() =>
        {
            ConvertMap.Instance.InitLevel(-1);
        });
    }

    private void OnClickReload()
    {
        btnReload.Click(() =>
        {
            ConvertMap.Instance.InitLevel(0);
        });
    }

    private void OnClickHint()
    {
        btnHint.Click(() =>
        {
            LevelGamePlayManager.Instance.ClickHint();
        });
    }

    /// <summary>
    /// Shows a full-screen ad first, then changes to the level scene from a DOTween delayed call
    /// inside the ad's callback.
    /// </summary>
    private void OnClickBack()
    {
        API.Instance.ShowFull(() =>
        {
            DOVirtual.DelayedCall(0.0f, () =>
            {
                GameManager.Instance.ChangeScene(SceneGame.LEVEL);
            });
        });
    }

    private void BackToHome()
    {
    }

    /// <summary>
    /// Does nothing without a pressed start cell or without a hit under the pointer. Otherwise it
    /// handles one cell per call.
    /// </summary>
    public void OnDrag(PointerEventData eventData)
    {
        if (cellBegin == null)
        {
            return;
        }
        if (!eventData.pointerCurrentRaycast.gameObject)
        {
            return;
        }
        if (eventData.pointerCurrentRaycast.gameObject.GetComponent<Cell>()) //new cell if !=cellBegin
        {
            Cell cell = eventData.pointerCurrentRaycast.gameObject.GetComponent<Cell>();
            // A root of another color blocks the line; a root with the pressed id passes.
            if (cell.isRoot && cell.id != id)
            {
                return;
            }
            // A root reached by dragging rather than by pressing has isBegin unset, so the line
            // cannot be drawn on past it.
            if (!cellBegin.isBegin && cellBegin.isRoot)//pick other root
            {
                return;
            }
            if (cell != cellBegin)//dif cell with cellBegin
            {
                // Only a cell that CheckAxis accepts relative to cellBegin is taken. Any other
                // cell leaves cellBegin unchanged, so the stroke resumes once the pointer reaches
                // an accepted cell.
                if (cellBegin.CheckAxis(cell, false) == AxisLine.None)
                {
                    return;
                }
                cell.line1.enabled = true;
                cell.line2.enabled = true;
                //check line in path
                if (!cell.isRoot && cell.id == cellBegin.id)
                {
                    // Entering a non-root cell that already has this line's id retracts the line
                    // back to it. Any other accepted cell, including the matching root, extends
                    // the line.
                    cellBegin.RemoveLine(cell);
                }
                else
                {
                    cellBegin.CreateLine(cell);
                }
                cellBegin = cell;
            }
        }
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        Cell cell = eventData.pointerCurrentRaycast.gameObject.GetComponent<Cell>();
        if (cell)
        {
            id = cell.id;
            if (cell.id == -1)
            {
                return;
            }
            imgShader.enabled = true;
            Color color = LevelGamePlayManager.Instance.getColor(id);
            // The shader that follows the pointer takes the line's color at 20% alpha.
            color.a = 0.2f;
            imgShader.color = color;
            if (cell.isRoot)
            {
                SoundManager.Instance.PlaySoundCell(SoundCellID.FocusCell);
                cellBegin = cell;
                cellBegin.line1.enabled = true;
                cellBegin.line2.enabled = true;
                // Pressing a root starts that color over: ClearPath is posted with its id before a
                // new line is drawn from it.
                EventDispatcher.Instance.PostEvent(EventID.ClearPath, id);

                cellBegin.imgCell.enabled = true;
                cell.isBegin = true;
            }
            else if (cell.isEnd)
            {
                // Pressing a path end that is not a root resumes drawing from there without
                // clearing the path.
                cellBegin = cell;
            }
        }
    }

    private void Update()
    {
        // Releasing the mouse hides the shader and ends the stroke by dropping cellBegin.
        if (Input.GetMouseButtonUp(0))
        {
            imgShader.enabled = false;
            if (cellBegin)
            {
                cellBegin = null;
            }
        }
        if (Input.GetMouseButton(0))
        {
            // The world point is cast to Vector2, so the shader's z becomes 0 while it follows the
            // held pointer.
            imgShader.transform.position = (Vector2)Camera.main.ScreenToWorldPoint(Input.mousePosition);
        }
    }
}
