/*
 * Parses the current stage's text asset into level records and starts one of them. Each line of
 * the asset is one level: a comma-separated header followed by ';'-separated path groups of
 * comma-separated ints. Line order sets the level number, since level N is read from levels[N -
 * 1]. LoadLevel parses and then calls InitLevel, which clears the grid by event, hands the level
 * to LevelGamePlayManager and fills in the UI.
 */
using System.Linq;
using UnityEngine;
using System.Collections.Generic;
using dorteDex;

public class ConvertMap : MonoBehaviour
{
    /// <summary>
    /// Indexed by the int saved under the "stage" key.
    /// </summary>
    public TextAsset[] data;
    public List<Lv> levels;
    public LevelGamePlayManager lvManager;
    public static ConvertMap Instance;
    public bool isExtend;

    private void Awake()
    {
        Instance = this;
    }
    /// <summary>
    /// 1-based level number, shared statically.
    /// </summary>
    public static int level = 1;
    /// <summary>
    /// khoi tao level
    /// </summary>
    /// <param name="delta"></param>
    public void LoadLevel(int delta,bool isOverride=false)
    {
        // With isOverride, delta is an absolute level, which is how GameManager starts gameplay;
        // otherwise delta is added to the current level.
        if (isOverride)
        {
            level = delta;
        }
        else
        {
            level += delta;
        }
        // IdLevel clamps the value to 1..150 and saves progress.
        GameManager.IdLevel = level;
        string lsLevel = data[PlayerPrefs.GetInt("stage")].text.Trim();
        string[] lines = lsLevel.Split('\n');
        levels = new List<Lv>();
        foreach (var line in lines)
        {
            string[] groups = line.Split(';');
            string[] header = groups[0].Split(',');
            Lv lv = new Lv();
            // When the first header field contains '_', its first two characters are removed
            // before the size is read; isExtend keeps the value from the last line parsed.
            isExtend = header[0].Contains("_");
            int w = 0;
            int h = 0;
            // The size is "W:H", or a single number for a square grid. Example: "6:8" gives 6 by
            // 8, and "7" gives 7 by 7.
            if (header[0].Contains(":"))
            {
                string[] size = header[0].Remove(0, isExtend ? 2 : 0).Split(':');
                w = int.Parse(size[0]);
                h = int.Parse(size[1]);
            }
            else
            {
                w = h = int.Parse(header[0].Remove(0, isExtend ? 2 : 0));
            }
            lv.Width = w;
            lv.Height = h;
            // Header fields 1 and 4 are not read.
            lv.Level = int.Parse(header[2]);
            lv.Count = int.Parse(header[3]);
            lv.Map = new List<int[]>();
            // Field 6 holds map rows separated by ':', each row a '|'-separated int list.
            if (header.Length > 6)
            {
                string[] s = header[6].Split(':');
                for (int j = 0; j < s.Length; j++)
                {
                    lv.Map.Add(s[j].Split('|').Select(int.Parse).ToArray());
                }
            }
            lv.DisableCells = new List<int>();
            // Field 5 holds ':'-separated disabled cell indices, each with any "_0" removed before
            // parsing.
            if (header.Length > 5 && header[5].Length > 0)
            {
                string[] s = header[5].Split(':');
                for (int j = 0; j < s.Length; j++)
                {
                    lv.DisableCells.Add(int.Parse(s[j].Replace("_0", string.Empty)));
                }
            }
            lv.Path = new List<int[]>();
            // Each group after the header is one path of cell ints.
            for (int i = 1; i < groups.Length; i++)
            {
                int[] arrayID = groups[i].Split(',').Select(int.Parse).ToArray();
                lv.Path.Add(arrayID);
            }
            levels.Add(lv);
        }
        // Starts the level already set above, because InitLevel adds its param to it.
        InitLevel(0);
    }
    /// <summary>
    /// sau quyetda
    /// </summary>
    /// <param name="param"></param>
    public void InitLevel(int param)
    {
        // Resets the hint count, then posts DisableCell so every cell is hidden and unlinked
        // before lvManager builds the new level.
        GamePlayManager.Hint = 0;
        GamePlayManager.Instance.SetHint();
        EventDispatcher.Instance.PostEvent(EventID.DisableCell);
        level += param;
        GameManager.IdLevel = level;
        // level takes IdLevel's clamped value, so the list is not read out of range.
        level = GameManager.IdLevel;
        lvManager.InitLevel(levels[level - 1]);
        GamePlayManager.Instance.txtLevel.text = "LEVEL: " + level.ToString();
        GamePlayManager.Instance.txtCountPet.text = "Pet: " + levels[level - 1].Count.ToString();
        GamePlayManager.Instance.txtSizeMap.text = levels[level - 1].Width + "x" + levels[level - 1].Height;
        // The previous button is active from level 2 upward; the next button only below the
        // highest level saved for the stage. Example: level 3 with max 3 disables next.
        int max = PlayerPrefs.GetInt(GameManager.IdStage + "max");
        GamePlayManager.Instance.btnPrev.interactable = level > 1;
        GamePlayManager.Instance.btnNext.interactable = level < max;
        GamePlayManager.isPlay = true;
    }
}
