using System.Collections.Generic;

/// <summary>
/// One level of a config table.
/// </summary>
public class LevelData
{
    public int Level;
    public string SongName;
    public string SmName;
    public float Volume;
    public int GVertical_1;
    public int GVertical_2;
    public int GHorizontal_1;
    public int GHorizontal_2;
    public int GHorizontal_3;
    public int GHorizontal_4;
    public int UnitCellCount;
    public int UnitCount;
    public bool isLoop;
    /// <summary>
    /// The main-game level a tutorial level stands for; -1 when it is none.
    /// </summary>
    public int InMainGameLevel = -1;
}

/// <summary>
/// A table of levels keyed by Level.
/// </summary>
public abstract class BaseConfig
{
    public Dictionary<int, LevelData> Config = new Dictionary<int, LevelData>();

    public abstract void InitConfig();

    public int GetLevelCount()
    {
        return Config.Count;
    }

    /// <summary>
    /// A level past the table gives a blank LevelData (not looping, no main-game level).
    /// </summary>
    public LevelData GetLevelDataWitchLevel(int level)
    {
        LevelData data;
        return Config.TryGetValue(level, out data) ? data : new LevelData();
    }
}
