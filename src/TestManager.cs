/*
 * Draws IMGUI buttons in a column, each 50 pixels below the last. Prev and Next call
 * ConvertMap.LoadLevel with offsets -1 and 1 and false, Hint runs ClickHint, a label shows the
 * current level and Load Level passes the typed number with true.
 */
using UnityEngine;

public class TestManager : MonoBehaviour
{
    public GUISkin skin;

    /// <summary>
    /// Text field contents; int.Parse reads it only when Load Level is clicked.
    /// </summary>
    private string lv = "1";

    private void OnGUI()
    {
        Rect rec = new Rect(0, 100, 100, 30);
        if (GUI.Button(rec, "Prev Level", skin.button))
        {
            ConvertMap.Instance.LoadLevel(-1, false);
        }
        rec.position += new Vector2(0, 50);
        if (GUI.Button(rec, "Next Level", skin.button))
        {
            ConvertMap.Instance.LoadLevel(1, false);
        }
        rec.position += new Vector2(0, 50);
        if (GUI.Button(rec, "Hint", skin.button))
        {
            LevelGamePlayManager.Instance.ClickHint();
        }
        rec.position += new Vector2(0, 50);
        GUI.Label(rec, ConvertMap.level + "");
        rec.position += new Vector2(0, 25);
        lv = GUI.TextField(rec, lv);
        rec.position += new Vector2(0, 50);

        if (GUI.Button(rec, "Load Level"))
        {
            ConvertMap.Instance.LoadLevel(int.Parse(lv), true);
        }
    }
}
