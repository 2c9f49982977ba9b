/*
 * Drives one square of a path-drawing grid. Each cell listens for broadcast events to rebuild,
 * hide, clear or hint itself, and it draws up to two line segments toward the neighbours linked
 * through left, right, top and down. The id field holds the path currently passing through the
 * cell (-1 when empty), while idTrue and cellPathTrue1/2 hold the solution path that Hint redraws.
 * Drawing a segment is an exchange between two cells: CreateLine(Cell) gives the neighbour this
 * id, CheckAxis asks the neighbour to draw back toward this cell, and this cell then draws toward
 * it. LevelGamePlayManager is told to check completion whenever a root is reached. Cells whose dx
 * is -1 or Width, or whose dy is -1 or Height, lie just outside the grid, and Init gives them
 * their solution data from lsCell.
 */
using UnityEngine;
using UnityEngine.UI;
using dorteDex;

public class Cell : MonoBehaviour
{
    /// <summary>
    /// Disabled cells carry a path straight through to the opposite side in CreateLine and show a
    /// single segment; Init sets their idTrue to -1.
    /// </summary>
    public bool isDisable;
    public bool isInit;
    public bool isBegin;
    /// <summary>
    /// Id of the path currently drawn through this cell, or -1 when the cell is empty; roots keep
    /// theirs through SetDefault and SetLine.
    /// </summary>
    public int id;
    /// <summary>
    /// Id of the solution path through this cell, used by Hint and, for a root, to pick the pet
    /// icon.
    /// </summary>
    public int idTrue;
    public Cell left;
    public Cell right;
    public Cell top;
    public Cell down;
    /// <summary>
    /// Grid column and row; -1 and Width (or Height) mark positions one step outside the grid,
    /// which Init treats specially.
    /// </summary>
    public int dx;
    public int dy;
    /// <summary>
    /// When false, Init hides the border on the matching grid edge: H for the left and right edges,
    /// V for the top and bottom.
    /// </summary>
    public bool H;
    public bool V;
    public Image imgShader;
    public Image line1;
    public Image line2;
    public Image imgHint;
    public Image imgCell;
    public Image imgL;
    public Image imgR;
    public Image imgT;
    public Image imgD;
    public Sprite[] spritesBoundCell;
    public Sprite spriteLine;
    public Sprite spriteLine1;
    public bool isRoot;
    /// <summary>
    /// Neighbours on the solution path; Init can add outer cells to them, and Hint draws toward
    /// them.
    /// </summary>
    public Cell cellPathTrue1;
    public Cell cellPathTrue2;
    /// <summary>
    /// Neighbours that the current path connects to through line1 and line2 respectively.
    /// </summary>
    public Cell cellPath1;
    public Cell cellPath2;
    /// <summary>
    /// Flat index into lsCell, read in Init.
    /// </summary>
    public int stage;
    public int idNull;
    /// <summary>
    /// lineMin is the line thickness and the offset from the centre; lineMax is the segment length,
    /// both fed into the line images' sizeDelta.
    /// </summary>
    public int lineMin;
    public int lineMax;
    /// <summary>
    /// True while this cell ends its path; CreateLine then puts the new segment on line1 and shows
    /// line2 as an end dot.
    /// </summary>
    public bool isEnd;
    public Image skeCell;

    /// <summary>
    /// Reachable only through the static read-only properties below.
    /// </summary>
    private const string stateNormalHit = "normal-hit";
    private const string stateNormal = "normal";
    private const string stateHit = "hit";
    private const string stateHitBack = "hit-back";
    public static string STATE_NORMAL

    {
        get
        {
            return stateNormal;
        }
    }
    public static string STATE_HIT
    {
        get
        {
            return stateHit;
        }
    }
    public static string STATE_HIT_BACK
    {
        get
        {
            return stateHitBack;
        }
    }
    public static string STATE_NORMAL_HIT
    {
        get
        {
            return stateNormalHit;
        }
    }

    /// <summary>
    /// thiet lap su kien
    /// </summary>
    private void Awake()
    {
        // Every cell registers all four handlers, so one PostEvent reaches the whole grid;
        // ClearPath and Hint filter by the id passed as param.
        EventDispatcher.Instance.RegisterListener(EventID.InitCell, Init);
        EventDispatcher.Instance.RegisterListener(EventID.DisableCell, DisableCell);
        EventDispatcher.Instance.RegisterListener(EventID.ClearPath, ClearPath);
        EventDispatcher.Instance.RegisterListener(EventID.Hint, Hint);
    }
    /// <summary>
    /// thiet lap cell
    /// </summary>
    /// <param name="param"></param>
    void Init(object param)
    {
        // Reads neighbour links, dx, dy and isRoot, so these must be set before the InitCell
        // event; param is ignored. Roots get their path colour as a fill at alpha 50/255, about
        // 0.2.
        isBegin = false;
        if (isRoot)
        {
            Color color = LevelGamePlayManager.Instance.getColor(id);
            color.a = 50f / 255f;
            imgCell.color = color;
        }
        // A disabled cell never belongs to a solution path.
        if (isDisable) idTrue = -1;
        line1.enabled = line2.enabled = false;
        imgHint.enabled = false;
        imgCell.enabled = false;
        skeCell.enabled = isRoot;

        // Border sprite index: for a normal cell, 1 when a neighbour exists on that side and 0
        // otherwise; for a disabled cell, 3 when that side faces out of the grid (dx -1 on the
        // left, Width on the right) and 2 otherwise. Example: an enabled cell with left set gets
        // spritesBoundCell[1].
        imgL.sprite = spritesBoundCell[isDisable ? (dx == -1 ? 3 : 2) : (left ? 1 : 0)];
        imgR.sprite = spritesBoundCell[isDisable ? (dx == LevelGamePlayManager.Instance.Width ? 3 : 2) : (right ? 1 : 0)];
        imgT.sprite = spritesBoundCell[isDisable ? 2 : (top ? 1 : 0)];
        imgD.sprite = spritesBoundCell[isDisable ? 2 : (down ? 1 : 0)];

        // The border on the side facing away from the grid is hidden, e.g. imgL for a cell at dx
        // -1.
        imgL.enabled = dx != -1;
        imgR.enabled = dx != LevelGamePlayManager.Instance.Width;
        imgT.enabled = dy != -1;
        imgD.enabled = dy != LevelGamePlayManager.Instance.Height;
        // Mirrors the top and bottom borders in the left outer column, and the left and right
        // borders in the top outer row.
        imgT.transform.localScale = imgD.transform.localScale = new Vector3(1, dx == -1 ? -1 : 1, 1);
        imgR.transform.localScale = imgL.transform.localScale = new Vector3(1, dy == -1 ? -1 : 1, 1);

        // Disabled cells draw with spriteLine1; lines in the right outer column are mirrored.
        line2.sprite = line1.sprite = isDisable ? spriteLine1 : spriteLine;
        line2.transform.localScale = line1.transform.localScale = new Vector3(1, dx == LevelGamePlayManager.Instance.Width ? -1 : 1, 1);

        // stage is split by Width for both axes; with Width 5, stage 12 gives lsCell[2, 2].
        int idX = stage % LevelGamePlayManager.Instance.Width;
        int idY = stage / LevelGamePlayManager.Instance.Width;

        // An outer cell left of the grid that links further out has only the inner cell to its
        // right as its solution neighbour. When that inner cell's idTrue equals the one at
        // lsCell[idX, idY], this cell takes that idTrue and joins the inner cell's solution links.
        // It goes into cellPathTrue1 if the current value is not a neighbour (CheckAxis with
        // isHint true only tests and draws nothing), and into cellPathTrue2 otherwise.
        if (dx == -1 && left)
        {
            // Replaces the sprite chosen above with index 3 on the side facing the grid.
            imgR.sprite = spritesBoundCell[3];
            cellPathTrue1 = right;
            if (right.idTrue == LevelGamePlayManager.Instance.lsCell[idX, idY].idTrue)
            {
                idTrue = LevelGamePlayManager.Instance.lsCell[idX, idY].idTrue;
                if (right.CheckAxis(right.cellPathTrue1, true) == AxisLine.None) right.cellPathTrue1 = this;
                else
                    right.cellPathTrue2 = this;
            }
            // If the cell two steps further out is a root, imgShader takes that root's colour,
            // rotated -90 degrees here; the right, top and bottom cases use 90, 180 and 0.
            if (left.left.isRoot)
            {
                imgShader.enabled = true;
                imgShader.color = LevelGamePlayManager.Instance.getColor(left.left.id);
                imgShader.transform.rotation = Quaternion.Euler(0, 0, -90);
            }

        }
        // Same as the left case, mirrored for the column right of the grid.
        if (dx == LevelGamePlayManager.Instance.Width && right)
        {
            imgL.sprite = spritesBoundCell[3];
            cellPathTrue1 = left;
            if (left.idTrue == LevelGamePlayManager.Instance.lsCell[idX, idY].idTrue)
            {
                idTrue = LevelGamePlayManager.Instance.lsCell[idX, idY].idTrue;
                if (left.CheckAxis(left.cellPathTrue1, true) == AxisLine.None) left.cellPathTrue1 = this;
                else
                    left.cellPathTrue2 = this;
            }
            if (right.right.isRoot)
            {
                imgShader.enabled = true;
                imgShader.color = LevelGamePlayManager.Instance.getColor(right.right.id);
                imgShader.transform.rotation = Quaternion.Euler(0, 0, 90);
            }
        }
        // Same pattern for the row above the grid, linking to down.
        if (dy == -1 && top)
        {
            imgD.sprite = spritesBoundCell[3];
            cellPathTrue1 = down;
            if (down.idTrue == LevelGamePlayManager.Instance.lsCell[idX, idY].idTrue)
            {
                idTrue = LevelGamePlayManager.Instance.lsCell[idX, idY].idTrue;
                if (down.CheckAxis(down.cellPathTrue1, true) == AxisLine.None) down.cellPathTrue1 = this;
                else
                    down.cellPathTrue2 = this;
            }
            if (top.top.isRoot)
            {
                imgShader.enabled = true;
                imgShader.color = LevelGamePlayManager.Instance.getColor(top.top.id);
                imgShader.transform.rotation = Quaternion.Euler(0, 0, 180);
            }
        }
        // Same pattern for the row below the grid, linking to top.
        if (dy == LevelGamePlayManager.Instance.Height && down)
        {
            imgT.sprite = spritesBoundCell[3];
            cellPathTrue1 = top;
            if (top.idTrue == LevelGamePlayManager.Instance.lsCell[idX, idY].idTrue)
            {
                idTrue = LevelGamePlayManager.Instance.lsCell[idX, idY].idTrue;
                if (top.CheckAxis(top.cellPathTrue1, true) == AxisLine.None) top.cellPathTrue1 = this;
                else
                    top.cellPathTrue2 = this;
            }
            if (down.down.isRoot)
            {
                imgShader.enabled = true;
                imgShader.color = LevelGamePlayManager.Instance.getColor(down.down.id);
                imgShader.transform.rotation = Quaternion.Euler(0, 0, 0);
            }
        }
        // Inner cells on the grid edge hide their outward border when H (columns) or V (rows) is
        // false.
        if (dx == 0 && !H) imgL.enabled = false;
        if (dx == LevelGamePlayManager.Instance.Width - 1 && !H) imgR.enabled = false;
        if (dy == 0 && !V) imgT.enabled = false;
        if (dy == LevelGamePlayManager.Instance.Height - 1 && !V) imgD.enabled = false;
        // Disabled outer cells in the first or last column or row show a plain border (sprite 0)
        // when the adjacent inner cell's V, or H, is false. Example: a disabled cell at dx 0, dy
        // -1 whose down neighbour has V false shows imgL with spritesBoundCell[0].
        if (isDisable && dx == 0)
        {
            if (dy == -1 && down && !down.V
               || dy == LevelGamePlayManager.Instance.Height && top && !top.V)
            {
                imgL.sprite = spritesBoundCell[0];
                imgL.enabled = true;
            }
        }
        if (isDisable && dx == LevelGamePlayManager.Instance.Width - 1)
        {
            if (dy == -1 && down && !down.V
               || dy == LevelGamePlayManager.Instance.Height && top && !top.V)
            {
                print(gameObject);
                imgR.sprite = spritesBoundCell[0];
                imgR.enabled = true;
            }
        }
        if (isDisable && dy == 0)
        {
            if (dx == -1 && right && !right.H
                || dx == LevelGamePlayManager.Instance.Width && left && !left.H)
            {
                imgT.sprite = spritesBoundCell[0];
                imgT.enabled = true;
            }
        }
        if (isDisable && dy == LevelGamePlayManager.Instance.Height - 1)
        {
            if (dx == -1 && right && !right.H
                || dx == LevelGamePlayManager.Instance.Width && left && !left.H)
            {
                imgD.sprite = spritesBoundCell[0];
                imgD.enabled = true;
            }
        }
        // The pet icon is looked up by idTrue, so a root needs idTrue set before this runs.
        skeCell.enabled = isRoot;
        if (isRoot)
        {
            skeCell.sprite = GamePlayManager.Instance.FindIconPet(idTrue);
        }

        // Sprites may have changed several times above, so the borders are resized to their final
        // ones here.
        imgL.SetNativeSize();
        imgR.SetNativeSize();
        imgT.SetNativeSize();
        imgD.SetNativeSize();
    }
    /// <summary>
    /// huy cell
    /// </summary>
    /// <param name="param"></param>
    void DisableCell(object param)
    {
        // Handles the DisableCell event, which ConvertMap.InitLevel posts before a new level is
        // built. It deactivates the cell and drops every link, so neighbours and path data must be
        // assigned again before the next Init.
        skeCell.enabled = false;
        isInit = false; gameObject.SetActive(false);
        isRoot = false;
        cellPathTrue1 = cellPathTrue2 = cellPath1 = cellPath2 = null;
        left = right = top = down = null;
        imgShader.enabled = false;
        id = -1;
        imgHint.enabled = false;
    }
    /// <summary>
    /// cap nhat khi di chuot luu lai cac selec cu
    /// </summary>
    /// <param name="param"></param>
    void ClearPath(object param)
    {
        // param must be a boxed int path id. Only cells on that path reset, and SetDefault(false)
        // keeps the solution links and the shader for later hints.
        if ((int)param == id)
        {
            isBegin = false;
            SetDefault(false);
        }

    }
    /// <summary>
    /// show hint
    /// </summary>
    /// <param name="param"></param>
    void Hint(object param)
    {
        // param is a path id. Cells on its solution path redraw it from cellPathTrue1/2, replacing
        // any current path they held. Cells that hold the id only on the current path are cleared.
        // A cell matching both takes the solution branch.
        if ((int)param == idTrue||(int)param==id)
        {
            if ((int)param == idTrue)
            {
                imgShader.enabled = false;
                cellPath1 = cellPath2 = null;
                line1.enabled = line2.enabled = false;
                // SetId runs before drawing so the lines take the path colour; for a non-root it
                // also detaches the cell from its previous line.
                SetId(idTrue);
                CreateLineHint(cellPathTrue1, line1);
                // A disabled cell shows only one segment.
                if (!isDisable) CreateLineHint(cellPathTrue2, line2);
            }
            else
            {
                SetDefault(false);
            }
        }



    }
    /// <summary>
    /// khoi tao cell , setnativesize
    /// </summary>
    public void InitCell()
    {
        // Resets to an empty, active cell with its lines collapsed at the centre; unlike Init, it
        // leaves borders and links alone.
        id = -1;
        gameObject.SetActive(true);
        line1.enabled = line2.enabled = false;
        line1.SetNativeSize(); line2.SetNativeSize();
        line1.transform.localPosition = line2.transform.localPosition = Vector3.zero;
    }
    /// <summary>
    /// neu la diem theo cap vathiet lap lai id
    /// </summary>
    /// <param name="prId"></param>
    public void SetRoot(int prId)
    {
        // isRoot is set first so that SetId skips RemoveLinePath for the root.
        isRoot = true;
        SetId(prId);
    }
    /// <summary>
    /// thiet lap lai day mac dinh
    /// </summary>
    public void SetDefault(bool overrideShader = true)
    {
        // Roots keep their id. With overrideShader false, the solution links and the shader stay,
        // which ClearPath and Hint rely on.
        if (!isRoot) id = -1;
        imgCell.enabled = false;
        if (overrideShader)
        {
            cellPathTrue1 = cellPathTrue2 = null;
            imgShader.enabled = false;
        }
        line1.enabled = line2.enabled = false;
        cellPath1 = cellPath2 = null;
        // Lines collapse to a lineMin square at the centre with scale 1, undoing the 1.5 end-dot
        // scale set by SetEnd or CreateLine.
        line1.rectTransform.sizeDelta = line2.rectTransform.sizeDelta = new Vector2(lineMin, lineMin);
        line2.transform.localPosition = line1.transform.localPosition = Vector3.zero;
        isEnd = false;
        line2.transform.localScale = line1.transform.localScale = Vector3.one;
    }
    public void SetIdNull(Cell param)
    {
        // param is not read; the cell only hides its fill and becomes active.
        imgCell.enabled = false;
        gameObject.SetActive(true);
    }
    /// <summary>
    /// thiet lap trainh trang thai moi vao cell se end ket thuc
    /// </summary>
    public void SetEnd()
    {
        // Shows line2 as a centred dot (a lineMin square scaled by 1.5) and drops the second path
        // link, so the cell ends its path.
        line2.enabled = true;
        line2.rectTransform.sizeDelta = new Vector2(lineMin, lineMin);
        line2.transform.localScale = Vector3.one * 1.5f;
        line2.transform.localPosition = Vector3.zero;
        cellPath2 = null;
        isEnd = true;
    }
    internal void SetId(int param)
    {
        // A param of -1 leaves id unchanged but still recolours the cell. Any other value takes
        // over the cell, first detaching a non-root from its old line, and marks the cell as a
        // path end.
        if (param != -1)
        {
            if (!isRoot) LevelGamePlayManager.Instance.RemoveLinePath(this);
            id = param;
            isEnd = true;
        }
        // The lines get the full path colour, and the fill gets the same colour at alpha 50/255.
        Color color = LevelGamePlayManager.Instance.getColor(id);
        line2.color = line1.color = color;
        color.a = 50f / 255f;
        imgCell.color = color;
        imgCell.enabled = true;
    }
    /// <summary>
    /// truyen vao duong di di hint
    /// </summary>
    /// <param name="param"></param>
    /// <param name="line"></param>
    public void CreateLineHint(Cell param, Image line)
    {
        // Draws one solution segment toward param: length lineMax, offset by lineMin toward it,
        // rotated 180 for left, 0 for right, 90 for top and -90 for down. A null param draws
        // nothing; a param that is not a neighbour leaves the line enabled but unplaced.
        if (!param) return;
        line.enabled = true;
        line.rectTransform.sizeDelta = new Vector2(lineMax, lineMin);
        switch (CheckAxis(param, true))
        {
            case AxisLine.None:
                break;
            case AxisLine.Left:
                line.transform.localPosition = new Vector3(-lineMin, 0);
                line.transform.rotation = Quaternion.Euler(0, 0, 180);
                break;
            case AxisLine.Right:
                line.transform.localPosition = new Vector3(lineMin, 0);
                line.transform.rotation = Quaternion.identity;
                break;
            case AxisLine.Top:
                line.transform.localPosition = new Vector3(0, lineMin);
                line.transform.rotation = Quaternion.Euler(0, 0, 90);
                break;
            case AxisLine.Down:
                line.transform.localPosition = new Vector3(0, -lineMin);
                line.transform.rotation = Quaternion.Euler(0, 0, -90);
                break;
            default:
                break;
        }
        // Reaching a root may finish the level, so completion is checked.
        if (param.isRoot)
        {
            LevelGamePlayManager.Instance.CheckComplete();
        }
    }
    /// <summary>
    /// truyen vao axis se create line theo huong
    /// </summary>
    /// <param name="axis"></param>
    public void CreateLine(AxisLine axis, bool isRoot)
    {
        // Called on the neighbour through CheckAxis, with axis pointing back at the calling cell.
        // The isRoot parameter carries this cell's own root flag and hides the field of the same
        // name.
        line1.enabled = true;
        line2.enabled = true;
        Image line = null;
        // At a path end, the new segment goes on line1 and line2 becomes the end dot; otherwise
        // the cell is mid-path and line2 carries the second segment.
        if (isEnd)
        {
            line = line1;
            if (!isDisable)
            {
                line2.rectTransform.sizeDelta = new Vector2(lineMin, lineMin);
                line2.transform.localScale = Vector3.one * 1.5f;
                line2.transform.localPosition = Vector3.zero;
            }
            else
            {
                // A disabled cell does not end the path: it hides line2 and carries the path on to
                // the neighbour opposite the side it was entered from. Example: axis Left gives
                // right this id and links right to right.right.
                line2.enabled = false;
                switch (axis)
                {
                    case AxisLine.None:
                        break;
                    case AxisLine.Left:
                        right.SetId(id);
                        right.CreateLine(right.right);
                        break;
                    case AxisLine.Right:
                        left.SetId(id);
                        left.CreateLine(left.left);
                        break;
                    case AxisLine.Top:
                        down.SetId(id);
                        down.CreateLine(down.down);
                        break;
                    case AxisLine.Down:
                        top.SetId(id);
                        top.CreateLine(top.top);
                        break;
                    default:
                        break;
                }
            }
        }
        else
        {
            // Mid-path, line2 drops the end-dot scale; a disabled cell keeps its single segment on
            // line1.
            line2.transform.localScale = Vector3.one;
            if (!isDisable)
            {
                line = line2;
            }
            else
            {
                line = line1;
                line2.enabled = false;
            }
        }
        line.rectTransform.sizeDelta = new Vector2(lineMax, lineMin);
        switch (axis)
        {
            case AxisLine.None:
                break;
            case AxisLine.Left:
                line.transform.localPosition = new Vector3(-lineMin, 0);
                line.transform.rotation = Quaternion.Euler(0, 0, 180);
                break;
            case AxisLine.Right:
                line.transform.localPosition = new Vector3(lineMin, 0);
                line.transform.rotation = Quaternion.identity;
                break;
            case AxisLine.Top:
                line.transform.localPosition = new Vector3(0, lineMin);
                line.transform.rotation = Quaternion.Euler(0, 0, 90);
                break;
            case AxisLine.Down:
                line.transform.localPosition = new Vector3(0, -lineMin);
                line.transform.rotation = Quaternion.Euler(0, 0, -90);
                break;
            default:
                break;
        }
        // The neighbour is stored in the link slot that matches the line used, so cellPath1 pairs
        // with line1 and cellPath2 with line2.
        switch (axis)
        {
            case AxisLine.None:
                break;
            case AxisLine.Left:
                if (line == line1) cellPath1 = left;
                else
                    cellPath2 = left;
                break;
            case AxisLine.Right:
                if (line == line1) cellPath1 = right;
                else
                    cellPath2 = right;
                break;
            case AxisLine.Top:
                if (line == line1) cellPath1 = top;
                else
                    cellPath2 = top;
                break;
            case AxisLine.Down:
                if (line == line1) cellPath1 = down;
                else
                    cellPath2 = down;
                break;
            default:
                break;
        }
        // This reads the parameter, so completion is checked when the drawing cell is a root.
        if (isRoot)
        {
            LevelGamePlayManager.Instance.CheckComplete();
        }
    }
    /// <summary>
    /// tra ve with giu tri di cua trl giau dayyyyyyyyyyyyyy
    /// </summary>
    /// <param name="param"></param>
    /// <returns></returns>
    public AxisLine CheckAxis(Cell param, bool isHint = false)
    {
        // Returns where param lies relative to this cell, testing left, right, top and down in
        // that order. The result is None if param is not a neighbour, and a null param matches the
        // first missing link. Unless isHint is set, param is first told to draw its segment back
        // in the opposite direction, so the caller only draws its own side.
        if (param == left) { if (!isHint) param.CreateLine(AxisLine.Right, param.isRoot); return AxisLine.Left; }
        if (param == right) { if (!isHint) param.CreateLine(AxisLine.Left, param.isRoot); return AxisLine.Right; }
        if (param == top) { if (!isHint) param.CreateLine(AxisLine.Down, param.isRoot); return AxisLine.Top; }
        if (param == down) { if (!isHint) param.CreateLine(AxisLine.Top, param.isRoot); return AxisLine.Down; }
        return AxisLine.None;
    }
    /// <summary>
    /// remove phan line tren linepath
    /// </summary>
    /// <param name="param"></param>
    public void RemoveLine(Cell param)
    {
        // Cuts the path at this cell. param becomes the new end, shown as an end dot, or with
        // line2 hidden if it is disabled. This cell is then fully reset and its solution links
        // dropped.
        SoundManager.Instance.PlaySoundCell(SoundCellID.RemoveLine);
        param.isEnd = true;
        if (!param.isDisable)
        {
            param.line2.rectTransform.sizeDelta = new Vector2(lineMin, lineMin);
            param.line2.transform.localScale = Vector3.one * 1.5f;
            param.line2.transform.localPosition = Vector3.zero;
        }
        else
        {
            param.line2.enabled = false;
        }
        SetDefault(true);
    }
    /// <summary>
    /// get no thuc hien se goi create line tren phan cell
    /// </summary>
    /// <param name="param"></param>
    public void CreateLine(Cell param)
    {
        // Extends this cell's path to param, and isEnd is cleared even when the step is refused. A
        // root of another path refuses the link. Otherwise param takes this id, CheckAxis has
        // param draw back, and this cell draws toward param.
        isEnd = false;
        if (param.isRoot && param.id != id) return;

        param.SetId(id);
        CreateLine(CheckAxis(param), param.isRoot);
    }
    public void SetLine(AxisLine axis, bool changeId = true)
    {
        // Only AxisLine.None does anything: it collapses and hides line1 and, for a non-root with
        // changeId set, clears id. The other directions leave the cell unchanged.
        switch (axis)
        {
            case AxisLine.None:
                if (!isRoot && changeId) id = -1;
                line1.rectTransform.sizeDelta = new Vector2(lineMin, lineMin);
                line1.enabled = false;
                line1.transform.localPosition = Vector2.zero;
                break;
            case AxisLine.Left:
                break;
            case AxisLine.Right:
                break;
            case AxisLine.Top:
                break;
            case AxisLine.Down:
                break;
            default:
                break;
        }
    }
}
