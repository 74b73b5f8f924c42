/// <summary>
/// How many objects of each kind a level throws (AchievementManager.ComputerThrowObjectCount).
/// </summary>
public class ThrowObjectData
{
    public int Bomb;
    public int puffer;
    public int Gem;
    public int Asquid;
    public int Blood;
    public int Tortoise;
    public int Watermelon;
}

/// <summary>
/// A level's result as AchievementManager keeps it.
/// </summary>
public class HitData
{
    public int Level;
    public bool IsStageClear;
}
