using System.Collections.Generic;

public enum EventID
{
    ButtonLevel,
    InitCell,
    DisableCell,
    ClearPath,
    Hint
}

public enum SceneGame
{
    HOME,
    LEVEL,
    GAMEPLAY
}

/// <summary>
/// Its int picks the stage's level data; its name prefixes the stage's progress prefs.
/// </summary>
public enum Stage
{
    Easy,
    Medium,
    Hard
}

public enum AxisLine
{
    None,
    Left,
    Right,
    Top,
    Down
}

/// <summary>
/// One level line of the stage data; cell ids are row * Width + col.
/// </summary>
public class Lv
{
    public int Width;
    public int Height;
    public int Level;
    public int Count;
    public List<int[]> Map;
    public List<int> DisableCells;
    public List<int[]> Path;
}
