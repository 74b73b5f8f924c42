using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

///<summary>
/// 成就结构体
///</summary>
public struct AchievementData
{
    /// <summary>
    /// A default value has every Need field at 0 and IsNeedStageClear false, so it requires
    /// nothing.
    /// </summary>
    public int ID;//成就的 ID
    public int Level;//成就等级(每达到一个等级，等级值+1)
    public int NeedCombo;//需要完成的 combo，若为0则表示不需要。
    public int NeedHitTortoise;//需要消灭的乌龟数量，若为0则表示不需要。
    public int NeedHitGem;//需要消灭的钻石数量，若为0则表示不需要。
    public int NeedHitBomb;//需要消灭的炸弹数量，若为0则表示不需要。
    public int NeedHitPuffer;//需要消灭的河豚数量，若为0则表示不需要。
    public int NeedHitWatermelon;//需要消灭的水果数量，若为0则表示不需要。
    public bool IsNeedStageClear;//是否需要检查游戏完结后的积分，需要配合 NeedCombo、NeedHit***进行连续判定。
}

/// <summary>
/// 数据存取接口
/// 提供接口方法用于实现对 SaveScore、GetBestScore 等数据的存储与取出
/// </summary>
public interface BaseDatabase
{
    void SaveScore(int score);
    int GetBestScore();
}
