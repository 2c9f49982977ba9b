// The start: does Unity's part for this game. Builds the scene as the game's Unity scene holds it
// (objects, their wired fields, placeholder art), sets it going and plays input on it, one
// command a line: click NAME (the press takes 0.3 s), touch COL ROW, drag COL ROW [COL ROW ...], release, swipe DX,
// gui LABEL, type TEXT, open NAME, wait SECONDS, show.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using dorteDex;

public class GameScene
{
    /// <summary>
    /// Seconds per frame. Each Engine.Frame call in this class uses it, so 20 frames make one
    /// second.
    /// </summary>
    public const float FrameTime = 0.05f;
    public GameObject root;
    public LevelGamePlayManager board;
    /// <summary>
    /// The object hit by the last touch. Drag steps send their events to it, wherever the pointer
    /// has moved, until the next touch replaces it.
    /// </summary>
    GameObject pressed;
    /// <summary>
    /// One event object is reused by touch, drag and swipe, so the raycast target and delta set by
    /// one command are still there for the next.
    /// </summary>
    PointerEventData pointer = new PointerEventData();

    public static GameScene Load()
    {
        // Clears the behaviours, coroutines and tweens of any scene loaded before, so they do not
        // run in this scene's frames.
        Engine.Reset();
        var scene = new GameScene();
        // The root starts inactive, so nothing below it gets Awake or OnEnable until the root is
        // activated at the end, and each script finds its fields already wired.
        var root = scene.root = Node("Scene", null, false);
        root.AddComponent<EventDispatcher>();
        var game = root.AddComponent<GameManager>();
        var sound = root.AddComponent<SoundManager>();
        sound.sourceBg = root.AddComponent<AudioSource>();
        sound.sourceBg.clip = new AudioClip { name = "music" };
        sound.sourceEffect = root.AddComponent<AudioSource>();
        // One clip per enum name, in declaration order, so a clip's index equals the enum's int
        // value that SoundManager indexes with.
        sound.clipsGamePlay = Enum.GetNames(typeof(SoundGamePlayID)).Select(n => new AudioClip { name = n }).ToArray();
        sound.clipsCell = Enum.GetNames(typeof(SoundCellID)).Select(n => new AudioClip { name = n }).ToArray();
        var convert = root.AddComponent<ConvertMap>();
        // One level file per Stage, read from the Levels folder beside the program. They are kept
        // in Stage order, so the array index is the stage's int. A missing file throws out of
        // Load.
        convert.data = Enum.GetNames(typeof(Stage))
            .Select(n => new TextAsset(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Levels", n + ".txt")))).ToArray();

        var home = game.homeManager = Node("Home", root).AddComponent<HomeManager>();
        home.btnEasy = Btn("Easy", home);
        home.btnMedium = Btn("Medium", home);
        home.btnHard = Btn("Hard", home);
        home.btnRate = Btn("Rate", home);
        home.btnMore = Btn("More", home);
        home.spritesSound = Art("sound", 2);
        // Stages sits under Home but inactive, so it stays hidden until something activates it.
        var stages = Node("Stages", home.gameObject, false).AddComponent<StageManager>();
        stages.btnEasy = Btn("Easy", stages);
        stages.btnMedium = Btn("Medium", stages);
        stages.btnHard = Btn("Hard", stages);
        stages.btnBack = Btn("Back", stages);
        foreach (var button in new[] { stages.btnEasy, stages.btnMedium, stages.btnHard, stages.btnBack })
        {
            // Clicking any of these buttons also closes the Stages panel.
            button.onClick.AddListener(() => stages.gameObject.SetActive(false));
        }

        var level = game.levelManager = Node("Level", root, false).AddComponent<LevelManager>();
        level.btnSound = Btn("Sound", level);
        level.btnHome = Btn("Home", level);
        level.spritesLevel = Art("level", 2);
        level.spritesDot = Art("dot", 2);
        var view = Node("Scroll", level.gameObject);
        var scroll = view.AddComponent<ScrollRect>();
        level.horizontal = view.AddComponent<HorizontalScroll>();
        level.horizontal.btnNext = Btn("Next Page", level);
        level.horizontal.btnPrev = Btn("Prev Page", level);
        level.content = scroll.content = (RectTransform)Node("Content", view).transform;
        level.content.sizeDelta = new Vector2(3000, 1200);
        // Ten pages of fifteen buttons each. Button i of page index p gets the id p * 15 + i, so
        // the first button of the second page is Level 16.
        for (int page = 0; page < 10; page++)
        {
            var node = Node("Page " + (page + 1), scroll.content.gameObject);
            for (int i = 1; i <= 15; i++)
            {
                Btn("Level " + (page * 15 + i), node.transform).gameObject.AddComponent<ButtonLevel>().idLevel = page * 15 + i;
            }
        }
        // One dot per page, in page order.
        level.dots = Enumerable.Range(1, 10).Select(i => Node("Dot " + i, level.gameObject).AddComponent<Image>()).ToArray();

        var play = game.gamePlayManager = Node("GamePlay", root, false).AddComponent<GamePlayManager>();
        play.btnBack = Btn("Back", play);
        play.btnPrev = Btn("Prev", play);
        play.btnReload = Btn("Reload", play);
        play.btnNext = Btn("Next", play);
        play.btnHint = Btn("Hint", play);
        play.txtLevel = Txt("Level", play.gameObject);
        play.txtCountPet = Txt("Pets", play.gameObject);
        play.txtSizeMap = Txt("Size", play.gameObject);
        play.spriteHint = Art("hint", 2);
        play.iconPets = Art("pet", 6);
        // The scene (for HitAt and Show) and ConvertMap (as lvManager) share this one board.
        var board = scene.board = convert.lvManager = Node("Board", play.gameObject).AddComponent<LevelGamePlayManager>();
        board.colors = new[] { new Color(1, 0, 0), new Color(0, 0, 1), new Color(0, 1, 0), new Color(1, 1, 0), new Color(1, 0, 1), new Color(0, 1, 1) };
        // The prefab stays outside root, so Activate never reaches it and it gets no Awake, Start
        // or Update of its own.
        board.cell = CellPrefab();
        play.imgShader = Node("Shader", play.gameObject).AddComponent<Image>();
        // The tint image starts disabled, so Show prints the tint as off until something enables
        // it.
        play.imgShader.enabled = false;
        Node("Lighting", play.gameObject).AddComponent<Lighting>();
        var complete = play.panelComplete = Node("Complete", play.gameObject, false).AddComponent<PanelComplete>();
        complete.CompleteGroup = Node("Content", complete.gameObject);
        complete.txtLevel = Txt("Title", complete.CompleteGroup);
        complete.btnHome = Btn("Home", complete.CompleteGroup.transform);
        complete.btnReload = Btn("Reload", complete.CompleteGroup.transform);
        complete.btnNext = Btn("Next", complete.CompleteGroup.transform);
        var setting = Node("Settings", play.gameObject, false).AddComponent<PanelSetting>();
        setting.btnHome = Btn("Home", setting);
        setting.btnContinues = Btn("Continue", setting);
        setting.btnSound = Btn("Sound", setting);
        var more = Node("MoreLive", play.gameObject, false).AddComponent<PanelMoreLive>();
        more.btnWatchVideo = Btn("Watch video", more);
        more.btnExit = Btn("Exit", more);
        Node("Test", play.gameObject).AddComponent<TestManager>().skin = new GUISkin();

        // Activating the root calls Awake and then OnEnable on each behaviour along active paths.
        // The panels created inactive wait until they are opened.
        root.SetActive(true);
        // This frame gives the awoken behaviours Start and a first Update before any command runs.
        Engine.Frame(FrameTime);
        return scene;
    }

    /// <summary>
    /// The cell prefab, kept out of the scene: each Image field gets a child of its own name.
    /// </summary>
    static Cell CellPrefab()
    {
        var cell = new GameObject("Cell").AddComponent<Cell>();
        // Finds every public Image field of Cell by reflection, so a new Image field on Cell gets
        // its child without changes here.
        foreach (var field in typeof(Cell).GetFields().Where(f => f.FieldType == typeof(Image)))
        {
            field.SetValue(cell, Node(field.Name, cell.gameObject).AddComponent<Image>());
        }
        // -1 marks a cell with no colour, which Id prints as ".".
        cell.id = -1;
        cell.lineMin = 20;
        cell.lineMax = 60;
        cell.spritesBoundCell = Art("bound", 4);
        cell.spriteLine = Art("line", 1)[0];
        cell.spriteLine1 = Art("lineOut", 1)[0];
        return cell;
    }

    /// <summary>
    /// The parent is set before the active flag, so under an inactive parent this SetActive starts
    /// no lifecycle calls. A null parent makes a top-level object.
    /// </summary>
    static GameObject Node(string name, GameObject parent, bool active = true)
    {
        var node = new GameObject(name);
        node.transform.parent = parent?.transform;
        node.SetActive(active);
        return node;
    }

    /// <summary>
    /// A button node also carries an Image, so ChangeSprite and Show find one beside the Button.
    /// </summary>
    static Button Btn(string name, Component parent)
    {
        var node = Node(name, parent.gameObject);
        node.AddComponent<Image>();
        return node.AddComponent<Button>();
    }

    static Text Txt(string name, GameObject parent)
    {
        return Node(name, parent).AddComponent<Text>();
    }

    /// <summary>
    /// Makes count placeholder sprites named after name plus an index. For example, Art("dot", 2)
    /// gives dot0 and dot1, the names Show prints.
    /// </summary>
    static Sprite[] Art(string name, int count)
    {
        return Enumerable.Range(0, count).Select(i => new Sprite { name = name + i }).ToArray();
    }

    /// <summary>
    /// Returns the node, then its descendants, depth first in child order. A node later in this
    /// order lies deeper or was added later, which Find relies on.
    /// </summary>
    static IEnumerable<GameObject> All(GameObject node)
    {
        return new[] { node }.Concat(Enumerable.Range(0, node.transform.childCount).SelectMany(i => All(node.transform.GetChild(i).gameObject)));
    }

    /// <summary>
    /// The names from below the scene's root down to the node, joined by "/".
    /// </summary>
    static string PathOf(GameObject node)
    {
        var parent = node.transform.parent;
        // The root, or a direct child of it, gives just its own name. The Back button of Stages
        // gives Home/Stages/Back.
        return parent == null || parent.parent == null ? node.name : PathOf(parent.gameObject) + "/" + node.name;
    }

    /// <summary>
    /// The last object in the scene, so the one drawn on top, whose path ends with path.
    /// </summary>
    public GameObject Find(string path, bool visible = false)
    {
        // The added slashes make path match whole names only. "Easy" matches both Home/Easy and
        // Home/Stages/Easy and gives the latter, which comes later; with visible set and Stages
        // hidden it gives Home/Easy. When nothing matches, Find throws, and Run's Engine.Run logs
        // the exception.
        return All(root).LastOrDefault(n => (!visible || n.activeInHierarchy) && ("/" + PathOf(n)).EndsWith("/" + path))
            ?? throw new ArgumentException("nothing " + (visible ? "visible " : "") + "is called " + path);
    }

    /// <summary>
    /// What a pointer at the board cell COL ROW hits (-1 and the size are the cells past each edge),
    /// and where that is.
    /// </summary>
    GameObject HitAt(string col, string row, out Vector3 position)
    {
        // Cells are matched on dx and dy rather than on their place in lsCell, so the cells past
        // the edges can be hit too. The last active match wins.
        var cell = Cells().LastOrDefault(c => c.gameObject.activeInHierarchy && c.dx == int.Parse(col) && c.dy == int.Parse(row));
        // With no such cell the pointer stays where it is, and the hit falls back to the board's
        // parent, the GamePlay node.
        position = cell ? cell.transform.position : Input.mousePosition;
        return cell ? cell.gameObject : board.transform.parent.gameObject;
    }

    static string Id(Cell cell)
    {
        return cell.id < 0 ? "." : cell.id + "";
    }

    IEnumerable<Cell> Cells()
    {
        // Returns each child of the board as a Cell, in child order.
        return Enumerable.Range(0, board.transform.childCount).Select(i => board.transform.GetChild(i).GetComponent<Cell>());
    }

    public void Run(string line)
    {
        // Splitting drops empty words, so extra spaces do no harm. A blank line or one starting
        // with # is skipped with no echo and no frame.
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0 || words[0].StartsWith("#"))
        {
            return;
        }
        Console.WriteLine("> " + line);
        // The arguments are joined back with single spaces and serve as names for click, gui, type
        // and open.
        string rest = string.Join(" ", words.Skip(1));
        // The whole command runs under Engine.Run. A bad name, a missing word or a number that
        // does not parse is logged as an exception, and the script goes on with its next line.
        Engine.Run(() =>
        {
            switch (words[0])
            {
                case "click":
                    // Only a visible button can be clicked. Otherwise Find throws and the command
                    // ends there, without the wait.
                    var button = Find(rest, true).GetComponent<Button>();
                    // A button that is not interactable is reported and not invoked, but the wait
                    // still runs.
                    if (button.interactable) button.onClick.Invoke();
                    else Console.WriteLine(rest + " is not interactable");
                    // This wait plus the frame Run adds afterwards makes about 0.3 s. That covers,
                    // for example, the Click extension's press tween of two 0.1 s halves and the
                    // action it calls at the end.
                    Wait(0.3f);
                    break;
                case "touch":
                    // The hit object is stored both in pressed and in the pointer's raycast, for
                    // the drags that follow.
                    pressed = pointer.pointerCurrentRaycast.gameObject = HitAt(words[1], words[2], out var position);
                    // Marks the button as held, so GetMouseButtonDown is true in the frame Run
                    // adds next.
                    Input.SetMouse(position, true);
                    // The down event goes to the first object, from the hit up through its
                    // parents, that has a handler.
                    ExecuteEvents.ExecuteHierarchy<IPointerDownHandler>(pressed, pointer, (h, e) => h.OnPointerDown(e));
                    break;
                case "drag":
                    // Words are read as col row pairs from index 1, and a last unpaired word is
                    // ignored. For example, drag 1 0 2 0 makes two steps.
                    for (int i = 1; i + 1 < words.Length; i += 2)
                    {
                        pointer.pointerCurrentRaycast.gameObject = HitAt(words[i], words[i + 1], out position);
                        // The delta is the move from the last pointer position, taken before
                        // SetMouse overwrites that position.
                        pointer.delta = position - Input.mousePosition;
                        Input.SetMouse(position, true);
                        // Sent to pressed, the object the touch hit, not to the object now under
                        // the pointer.
                        ExecuteEvents.ExecuteHierarchy<IDragHandler>(pressed, pointer, (h, e) => h.OnDrag(e));
                        // Each step gets a frame of its own, so Update sees every position in
                        // turn.
                        Engine.Frame(FrameTime);
                    }
                    break;
                case "release":
                    // Only the input state changes: the button reads as up in the next frame, and
                    // no pointer-up event is sent.
                    Input.SetMouse(Input.mousePosition, false);
                    break;
                case "swipe":
                    var view = Find("Scroll", true);
                    // The three drag events reach the handlers on Scroll itself, ScrollRect among
                    // them, which moves the content by DX. For example, swipe -300 lowers the
                    // content's x by 300.
                    pointer.delta = new Vector2(float.Parse(words[1]), 0);
                    ExecuteEvents.ExecuteHierarchy<IBeginDragHandler>(view, pointer, (h, e) => h.OnBeginDrag(e));
                    ExecuteEvents.ExecuteHierarchy<IDragHandler>(view, pointer, (h, e) => h.OnDrag(e));
                    ExecuteEvents.ExecuteHierarchy<IEndDragHandler>(view, pointer, (h, e) => h.OnEndDrag(e));
                    break;
                case "gui":
                    // GUI.Button returns true once for this label in the next OnGUI, and Frame
                    // clears the label afterwards, so it lasts a single frame.
                    GUI.clicked = rest;
                    break;
                case "type":
                    // During that frame, TextField returns this text in place of the one it is
                    // given.
                    GUI.typed = rest;
                    break;
                case "open":
                    // Hidden objects are searched too, so a closed panel can be opened. Under an
                    // inactive parent it still stays hidden, and no lifecycle calls run.
                    Find(rest).SetActive(true);
                    break;
                case "wait":
                    // For example, wait 1 covers one second together with the frame Run adds after
                    // the command.
                    Wait(float.Parse(words[1]));
                    break;
                case "show":
                    Show();
                    break;
                default:
                    Console.WriteLine("unknown command");
                    break;
            }
        });
        // This frame also uses up the input flags and GUI names the command set, since Frame
        // clears them at its end.
        Engine.Frame(FrameTime);
    }

    static void Wait(float seconds)
    {
        // Runs frames until one short of seconds, since Run's closing frame makes up the last one.
        // For example, 0.3 gives about five frames here. A value of 0.05 or less runs none.
        for (float t = FrameTime; t < seconds; t += FrameTime)
        {
            Engine.Frame(FrameTime);
        }
    }

    /// <summary>
    /// Prints what the player sees: the screen and sound, the visible texts and buttons, the level
    /// select page, and the board as colour ids, with its wrap cells, the glow and the touch tint.
    /// </summary>
    void Show()
    {
        // The sound pref is read under the key "sound" and is 0 if never set.
        Console.WriteLine("screen " + GameManager.Instance.SCENE + ", sound pref " + PlayerPrefs.GetInt("sound") + ", volume " + AudioListener.volume
            + ", music " + (SoundManager.Instance.sourceBg.isPlaying ? "playing" : "stopped"));
        // Visible nodes in hierarchy order; the texts and buttons below print in this order.
        var visible = All(root).Where(n => n.activeInHierarchy).ToList();
        foreach (var text in visible.Select(n => n.GetComponent<Text>()).Where(t => t != null))
        {
            Console.WriteLine("text " + PathOf(text.gameObject) + ": " + text.text);
        }
        // Level buttons are left out here and are listed with their page below. A button that has
        // a sprite shows the sprite's name after its path.
        Console.WriteLine("buttons: " + string.Join(", ", visible.Where(n => n.GetComponent<Button>() && !n.GetComponent<ButtonLevel>())
            .Select(n => PathOf(n) + (n.GetComponent<Button>().interactable ? "" : " (off)") + (n.GetComponent<Image>().sprite ? " " + n.GetComponent<Image>().sprite : ""))));
        var level = LevelManager.Instance;
        if (level && level.gameObject.activeInHierarchy)
        {
            // The page shown is the first dot carrying spritesDot[0]. Its index picks the page
            // under content.
            int page = Array.FindIndex(level.dots, d => d.sprite == level.spritesDot[0]);
            var buttons = Enumerable.Range(0, 15).Select(i => level.content.GetChild(page).GetChild(i).GetComponent<ButtonLevel>());
            // For each of the page's 15 buttons this prints the id and the sprite, plus "pulsing"
            // when its x scale is not 1 and "locked" when it is not interactable.
            Console.WriteLine("page " + (page + 1) + " at x " + level.content.anchoredPosition.x + ": " + string.Join(", ", buttons.Select(b => b.idLevel + " "
                + b.GetComponent<Image>().sprite + (b.transform.localScale.x != 1 ? " pulsing" : "") + (b.GetComponent<Button>().interactable ? "" : " locked"))));
        }
        // The board prints only while it is visible and after lsCell has been filled.
        if (board.gameObject.activeInHierarchy && board.lsCell != null)
        {
            for (int row = 0; row < board.Height; row++)
            {
                // One line per row, columns from left to right. lsCell is indexed column first.
                Console.WriteLine("  " + string.Join(" ", Enumerable.Range(0, board.Width).Select(col => Id(board.lsCell[col, row]))));
            }
            // Wrap cells are the active cells marked isDisable, found among the board's children
            // and sorted by row, then column.
            var edges = Cells().Where(c => c.isDisable && c.gameObject.activeInHierarchy).OrderBy(c => c.dy).ThenBy(c => c.dx).ToList();
            if (edges.Count > 0)
            {
                Console.WriteLine("wrap cells: " + string.Join(" ", edges.Select(c => "(" + c.dx + "," + c.dy + ")=" + Id(c))));
            }
            var tint = GamePlayManager.Instance.imgShader;
            // With no visibility filter, Find gives the last node named Lighting, here the one
            // under GamePlay.
            Console.WriteLine("glow at " + Find("Lighting").transform.position + ", tint " + (tint.enabled ? tint.color + " at " + tint.transform.position : "off"));
        }
    }
}
