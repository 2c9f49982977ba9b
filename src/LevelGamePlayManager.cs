/*
 * Builds and checks the board for a level. InitLevel lays out a grid of pooled Cell objects plus a
 * hidden one-cell border ring. It marks H and V flags from the level's Map, records the solution
 * from Path and links every cell to its neighbours, wrapping through the border where a flag is
 * clear. It then scales the board to its size and posts InitCell. CheckComplete later compares
 * each cell's current id with its solution, and ClickHint decides whether a hint needs a rewarded
 * ad first.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using dorteDex;

public class LevelGamePlayManager : MonoBehaviour
{
    #region Data

    public int Width;

    public int Height;
    public Color[] colors;
    public Cell cell;
    /// <summary>
    /// Interior cells indexed [column, row]; cell number n sits at [n % Width, n / Width].
    /// </summary>
    public Cell[,] lsCell;
    /// <summary>
    /// Border ring indexed [column + 1, row + 1], so the ring at column or row -1 lands at index 0.
    /// </summary>
    private Cell[,] lsCellNull;
    public Sprite spriteCell;

    /// <summary>
    /// Ids outside the palette are clamped: with 6 colors, -1 gives colors[0] and 9 gives
    /// colors[5].
    /// </summary>
    public Color getColor(int id)
    {
        id = Mathf.Clamp(id, 0, colors.Length - 1);
        return colors[id];
    }

    public static LevelGamePlayManager Instance;

    #endregion Data

    /// <summary>
    /// The first hint is free. Once Hint is 1 or more, a hint is granted only after a rewarded ad
    /// reports success.
    /// </summary>
    public void ClickHint()
    {
        if (GamePlayManager.Hint >= 1)
        {
            API.Instance.ShowReward((a) =>
            {
                if (a)
                {
                    GamePlayManager.Instance.CompleteShowVideo(a);
                }
            });
        }
        else
        {
            GamePlayManager.Instance.CompleteShowVideo(true);
        }
    }

    private void Awake()
    {
        Instance = this;
    }

    private float delW, delH;
    public Lv level;

    public void InitLevel(Lv param)
    {
        transform.localScale = Vector3.one;

        this.level = param;
        lsCell = new Cell[param.Width, param.Height];
        lsCellNull = new Cell[param.Width + 2, param.Height + 2];
        Width = param.Width;
        Height = param.Height;
        delW = Width / 2 == 0 ? 0 : 0.5f;
        delH = Height / 2 == 0 ? 0 : 0.5f;
        // Rows and columns run from -1 to the size inclusive, giving (Width + 2) × (Height + 2)
        // cells. A 5 × 4 board builds 42 cells: 20 inside and 22 on the border.
        for (int i = -1; i <= Height; i++)
        {
            for (int j = -1; j <= Width; j++)
            {
                Cell cell = InsCell();
                cell.idTrue = -1;
                cell.isInit = true;
                // Outside extend mode every cell starts with H and V set, so no edge ever wraps.
                // In extend mode the flags start clear and only Map sets them.
                cell.H = cell.V = !ConvertMap.Instance.isExtend;
                cell.imgShader.enabled = false;
                cell.skeCell.enabled = true;
                // Each cell spans 100 units: column j moves right and row i moves down from the
                // board's center.
                cell.transform.localPosition = new Vector3(-Width / 2f + j + delW, Height / 2f - i - delH) * 100;
                if (i >= 0 && i < Height && j >= 0 && j < Width)
                {
                    // Interior cells are numbered row by row: on a 5-wide board, row 2, column 3
                    // is 13.
                    cell.name = (i * Width + j) + "";
                    cell.stage = i * Width + j;
                    cell.InitCell();
                    lsCell[j, i] = cell;
                    cell.isDisable = false;
                }
                else
                {
                    // A border cell takes the number of the interior cell on the opposite side of
                    // its row or column. With Width 5 and Height 4, row 2's left border gets 14
                    // (that row's last cell) and column 3's top border gets 18 (row 3, column 3).
                    // Corners take the j branches.
                    int stage = -1;
                    if (j == -1)
                    {
                        stage = (i + 1) * Width - 1;
                    }
                    else if (j == Width)
                    {
                        stage = i * Width;
                    }
                    else if (i == -1)
                    {
                        stage = Height * Width - (Width - j);
                    }
                    else if (i == Height)
                    {
                        stage = j;
                    }

                    cell.stage = stage;
                    cell.line1.enabled = false;
                    cell.line2.enabled = false;
                    cell.isDisable = true;
                    cell.name = stage + "";
                    cell.gameObject.SetActive(false);
                    lsCellNull[j + 1, i + 1] = cell;
                }
                cell.dx = j;
                cell.dy = i;
            }
        }
        // Each Map entry is a pair of cell numbers. A difference that is not a multiple of Width
        // marks a horizontal run and sets H on every cell between them. Otherwise it steps by
        // Width setting V, so a pair with equal ends marks one cell V.
        foreach (var ends in param.Map)
        {
            if ((ends[1] - ends[0]) % Width != 0)
            {
                for (int id = ends[0]; id <= ends[1]; id++)
                {
                    // Cell indices decode with Width, as they are made above.
                    int x = id % Width;
                    int y = id / Width;
                    lsCell[x, y].H = true;
                }
            }
            else
            {
                for (int start = ends[0]; start <= ends[1]; start += Width)
                {
                    int x = start % Width;
                    int y = start / Width;
                    lsCell[x, y].V = true;
                }
            }
        }
        // A path's index doubles as its color id. Each cell on path k gets idTrue k, points to its
        // previous and next cells through cellPathTrue1 and cellPathTrue2, and both ends become
        // roots. Cells on no path keep idTrue -1.
        for (int index = 0; index < param.Path.Count; index++)
        {
            int[] path = param.Path[index];

            for (int j = 0; j < path.Length; j++)
            {
                int x = path[j] % Width;
                int y = path[j] / Width;
                if (j > 0)
                {
                    lsCell[x, y].cellPathTrue1 = lsCell[path[j - 1] % Width, path[j - 1] / Width];
                }
                if (j < path.Length - 1)
                {
                    lsCell[x, y].cellPathTrue2 = lsCell[path[j + 1] % Width, path[j + 1] / Width];
                }
                if (j == 0 || j == path.Length - 1)
                {
                    lsCell[x, y].SetRoot(index);
                }
                lsCell[x, y].idTrue = index;
            }
        }
        // Inside the board neighbours link directly. At an edge whose axis flag is clear, the link
        // runs through the border. Row i's leftmost cell points left to its left border cell,
        // which points left to that row's right border cell, which in turn points left to the
        // rightmost cell when that cell is also unflagged.
        for (int i = 0; i < Height; i++)
        {
            for (int j = 0; j < Width; j++)
            {
                if (j > 0)
                {
                    lsCell[j, i].left = lsCell[j - 1, i];
                }
                else if (!lsCell[j, i].H)
                {
                    lsCell[j, i].left = lsCellNull[j, i + 1];
                    lsCellNull[j, i + 1].left = lsCellNull[j + Width + 1, i + 1];
                    lsCellNull[j, i + 1].right = lsCell[j, i];
                    // SetIdNull is handed the edge cell that this border cell connects to.
                    lsCell[j, i].left.SetIdNull(lsCell[j, i]);
                }
                if (j < Width - 1)
                {
                    lsCell[j, i].right = lsCell[j + 1, i];
                }
                else if (!lsCell[j, i].H)
                {
                    lsCell[j, i].right = lsCellNull[j + 2, i + 1];
                    lsCellNull[j + 2, i + 1].right = lsCellNull[j + 1 - Width, i + 1];
                    lsCellNull[j + 2, i + 1].left = lsCell[j, i];
                    lsCell[j, i].right.SetIdNull(lsCell[j, i]);
                }
                if (i > 0)
                {
                    lsCell[j, i].top = lsCell[j, i - 1];
                }
                else if (!lsCell[j, i].V)
                {
                    lsCell[j, i].top = lsCellNull[j + 1, i];
                    lsCellNull[j + 1, i].top = lsCellNull[j + 1, i + Height + 1];
                    lsCellNull[j + 1, i].down = lsCell[j, i];
                    lsCell[j, i].top.SetIdNull(lsCell[j, i]);
                }

                if (i < Height - 1)
                {
                    lsCell[j, i].down = lsCell[j, i + 1];
                }
                else if (!lsCell[j, i].V)
                {
                    lsCell[j, i].down = lsCellNull[j + 1, i + 2];
                    lsCellNull[j + 1, i + 2].down = lsCellNull[j + 1, i + 1 - Height];
                    lsCellNull[j + 1, i + 2].top = lsCell[j, i];
                    lsCell[j, i].down.SetIdNull(lsCell[j, i]);
                }
            }
        }
        // The larger side picks the scale, from 0.95 at 5 down to 0.4 at 16; any other size gets
        // 0.9. An 8 × 6 board uses 0.7.
        int maxW = Mathf.Max(Width, Height);
        Vector3 scale = Vector3.one;
        switch (maxW)
        {
            case 5:
                scale = Vector3.one * 0.95f;
                break;

            case 6:
                scale = Vector3.one * 0.85f;
                break;

            case 7:
                scale = Vector3.one * 0.75f;
                break;

            case 8:
                scale = Vector3.one * 0.7f;
                break;

            case 9:
                scale = Vector3.one * 0.65f;
                break;

            case 10:
                scale = Vector3.one * 0.6f;
                break;

            case 11:
                scale = Vector3.one * 0.55f;
                break;

            case 12:
                scale = Vector3.one * 0.5f;
                break;

            case 13:
                scale = Vector3.one * 0.48f;
                break;

            case 14:
                scale = Vector3.one * 0.45f;
                break;
            case 15:
                scale = Vector3.one * 0.42f;
                break;

            case 16:
                scale = Vector3.one * 0.4f;
                break;

            default:
                scale = Vector3.one * 0.9f;
                break;
        }
        transform.localScale = scale;
        GamePlayManager.Instance.imgShader.transform.localScale = scale;
        // Posted only after every cell is built, flagged and linked.
        EventDispatcher.Instance.PostEvent(EventID.InitCell, null);
    }

    /// <summary>
    /// Reverses the InitLevel layout: it divides by the 100-unit cell size, removes the same
    /// centering offsets and returns {column, row}. The int cast truncates toward zero.
    /// </summary>
    public int[] ConvertPosToId(Vector2 pos)
    {
        pos /= 100;
        int idx = (int)(pos.x + Width / 2.0f - delW);
        int idy = (int)(Height / 2.0f - delH - pos.y);
        return new int[] { idx, idy };
    }

    /// <summary>
    /// Reuses the first child whose isInit is still false, handing it back inactive; InitLevel then
    /// sets isInit so it is not handed out again. A new Cell is instantiated under this transform
    /// only when no such child exists.
    /// </summary>
    public Cell InsCell()
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            Cell cell = transform.GetChild(i).GetComponent<Cell>();
            if (cell.isInit)
            {
                continue;
            }
            cell.gameObject.SetActive(false);
            return transform.GetChild(i).GetComponent<Cell>();
        }
        return Instantiate(cell, transform);
    }

    /// <summary>
    /// Each call starts its own delayed check, and the panel opens only if that check passes.
    /// </summary>
    public void CheckComplete()
    {
        if (!GamePlayManager.isPlay)
        {
            return;
        }
        StartCoroutine(check((rs) =>
        {
            // isPlay is read again here: several checks may be pending when the first one completes.
            if (rs && GamePlayManager.isPlay)
            {
                GamePlayManager.Instance.ShowPanelComplete();
            }
        }
        ));
    }

    /// <summary>
    /// After 0.2 seconds it compares every interior cell's id with its idTrue, so cells on no path
    /// must also match -1. The break leaves only the inner loop, but rs stays false.
    /// </summary>
    private IEnumerator check(UnityAction<bool> callback)
    {
        yield return new WaitForSeconds(0.2f);
        bool rs = true;
        for (int i = 0; i < Height; i++)
        {
            for (int j = 0; j < Width; j++)
            {
                if (lsCell[j, i].id != lsCell[j, i].idTrue)
                {
                    rs = false;
                    break;
                }
            }
        }
        callback(rs);
    }

    /// <summary>
    /// Ignores id -1. For any other color it plays the remove sound and posts ClearPath with that
    /// id, so every listener clears that path.
    /// </summary>
    public void RemoveLinePath(Cell param)
    {
        if (param.id == -1)
        {
            return;
        }
        SoundManager.Instance.PlaySoundCell(SoundCellID.RemoveLine);
        EventDispatcher.Instance.PostEvent(EventID.ClearPath, param.id);
    }

    /// <summary>
    /// Returns the first non-null cell whose id matches, or null if none does or no cells are
    /// given.
    /// </summary>
    private Cell CheckId(int id, params Cell[] cells)
    {
        for (int i = 0; i < cells.Length; i++)
        {
            if (cells[i] && cells[i].id == id)
            {
                return cells[i];
            }
        }
        return null;
    }
}
