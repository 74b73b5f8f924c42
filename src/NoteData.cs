using System.Collections.Generic;

/// <summary>
/// One row of a chart: a half-beat's value.
/// </summary>
public class Notes
{
    public string NotesValue;
}

/// <summary>
/// A chart: bars of eight half-beat rows; bar 0 is the lead-in.
/// </summary>
public class NoteData
{
    public List<List<Notes>> bars = new List<List<Notes>>();
}

/// <summary>
/// A beat value's six digits (GameController.AnalysisBeatValue): body type, leap and flight time,
/// left then right. A body type is a GameConfig.PrefabEnum value, 0 for nothing.
/// </summary>
public class BeatData
{
    public int LeftBodyType;
    public int LeftLeapPosAndCount;
    public int LeftFlyTime;
    public int RightBodyType;
    public int RightLeapPosAndCount;
    public int RightFlyTime;
}
