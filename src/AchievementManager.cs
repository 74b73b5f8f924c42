/*
 * Holds one shared, lazily created manager with three per-level tables. ComputerThrowObjectCount
 * fills throwObjects by counting thrown-object types in a level's note data, and
 * GetObjectCountWidthType reads those counts back, so it needs the count for that level to exist
 * first. SavaHitDats keeps the latest HitData per level, and InitAchs fills a fixed table of eight
 * achievement definitions keyed by ID.
 */
using System.Collections.Generic;
using UnityEngine;

public class AchievementManager
{
    /// <summary>
    /// Created on the first GetInstance call and then reused, so every caller shares the same three
    /// dictionaries.
    /// </summary>
    static AchievementManager Instance;
    public Dictionary<int, AchievementData> Achs = new Dictionary<int, AchievementData>();
    public Dictionary<int, ThrowObjectData> throwObjects = new Dictionary<int, ThrowObjectData>();
    public Dictionary<int, HitData> HitDatas = new Dictionary<int, HitData>(); 

    public static AchievementManager GetInstance()
    {
        if (Instance==null)
        {
            Instance = new AchievementManager();
        }
        return Instance;
    }

    /// <summary>
    /// 统计songlist中每个物块被创建的次数
    /// </summary>
    public void ComputerThrowObjectCount(int _level,NoteData noteData)
    {
        // A level of -1 is never counted or cached.
        if (_level == -1)
        {
            return;
        }
        // A level that is already cached returns early, so its counts are built once and later
        // note data for that level is ignored.
        foreach (var item in throwObjects.Keys)
        {
            if (_level==item)
            {
                return;
            }
        }
        ThrowObjectData _throwObject = new ThrowObjectData();
        foreach (var bar in noteData.bars)
        {
            foreach (var node in bar)
            {
                // NotesValue must be a decimal integer string, or int.Parse throws before the
                // level is cached.
                BeatData _beat = GameController.AnalysisBeatValue(int.Parse(node.NotesValue));
                // Zero means no object on this side, and type values without a case below are not
                // counted.
                if (_beat.LeftBodyType != 0)
                {
                    switch ((GameConfig.PrefabEnum)_beat.LeftBodyType)
                    {
                        // Bomb and Grenade share one counter, so a note with a Bomb on the left
                        // and a Grenade on the right adds 2 to Bomb.
                        case GameConfig.PrefabEnum.Bomb:
                        case GameConfig.PrefabEnum.Grenade:
                            _throwObject.Bomb++;
                            break;
                        case GameConfig.PrefabEnum.puffer:
                            _throwObject.puffer++;
                            break;
                        case GameConfig.PrefabEnum.gemstone:
                            _throwObject.Gem++;
                            break;
                        case GameConfig.PrefabEnum.Asquid:
                            _throwObject.Asquid++;
                            break;
                        case GameConfig.PrefabEnum.Blood:
                            _throwObject.Blood++;
                            break;
                        case GameConfig.PrefabEnum.Tortoise:
                            _throwObject.Tortoise++;
                            break;                           
                        case GameConfig.PrefabEnum.watermelon:
                            _throwObject.Watermelon++;
                            break;
                    }
                }
                // The right side is counted on its own, so a note with objects on both sides adds
                // to the counters twice.
                if (_beat.RightBodyType != 0)
                {
                    switch ((GameConfig.PrefabEnum)_beat.RightBodyType)
                    {
                        case GameConfig.PrefabEnum.Bomb:
                        case GameConfig.PrefabEnum.Grenade:
                            _throwObject.Bomb++;
                            break;
                        case GameConfig.PrefabEnum.puffer:
                            _throwObject.puffer++;
                            break;
                        case GameConfig.PrefabEnum.gemstone:
                            _throwObject.Gem++;
                            break;
                        case GameConfig.PrefabEnum.Asquid:
                            _throwObject.Asquid++;
                            break;
                        case GameConfig.PrefabEnum.Blood:
                            _throwObject.Blood++;
                            break;
                        case GameConfig.PrefabEnum.Tortoise:
                            _throwObject.Tortoise++;
                            break;
                        case GameConfig.PrefabEnum.watermelon:
                            _throwObject.Watermelon++;
                            break;
                    }
                }
            }
        }
        // The level is cached only after every note has parsed.
        throwObjects.Add(_level, _throwObject);
    }

    /// <summary>
    /// Throws KeyNotFoundException if ComputerThrowObjectCount has not yet cached this level.
    /// </summary>
    public int GetObjectCountWidthType(int _level,GameConfig.PrefabEnum prefabEnum)
    {
        switch (prefabEnum)
        {
            case GameConfig.PrefabEnum.Bomb:
            // Both types return the combined Bomb and Grenade count.
            case GameConfig.PrefabEnum.Grenade:
                return throwObjects[_level].Bomb;
            case GameConfig.PrefabEnum.puffer:
                return throwObjects[_level].puffer;
            case GameConfig.PrefabEnum.gemstone:
                return throwObjects[_level].Gem;
            case GameConfig.PrefabEnum.Asquid:
                return throwObjects[_level].Asquid;
            case GameConfig.PrefabEnum.Blood:
                return throwObjects[_level].Blood;
            case GameConfig.PrefabEnum.Tortoise:
                return throwObjects[_level].Tortoise;
            case GameConfig.PrefabEnum.watermelon:
                return throwObjects[_level].Watermelon;
        }

        // Any type that has no counter gives -1 rather than 0.
        return -1;
    }

    /// <summary>
    /// 存储关卡成绩
    /// </summary>
    public void SavaHitDats(int _level,HitData hitData)
    {
        Debug.Log("SavaHitDats  "+_level);
        // A level of -1 is dropped without being stored.
        if (_level != -1)
        {
            // Writes the level onto the caller's HitData object before storing it.
            hitData.Level = _level;
            if (!HitDatas.ContainsKey(_level))
            {
                HitDatas.Add(_level, hitData);
            }
            else
            {
                // A later save for the same level replaces the earlier one, whatever the scores.
                HitDatas[_level] = hitData;
            }
        }
    }

    /// <summary>
    /// Builds the fixed achievement table.
    /// </summary>
    public void InitAchs()
    {
        // Returns if any entries already exist, so repeated calls add nothing and Add cannot throw
        // on a duplicate ID.
        if (Achs.Count>0)
        {
            return;
        }
        var achs = new AchievementData();
        // Achievement 1 on level 0 sets a combo of 20 as its only requirement and does not need a
        // stage clear.
        achs.ID = 1;
        achs.Level = 0;
        achs.NeedCombo = 20;
        achs.NeedHitTortoise = 0;
        achs.NeedHitGem = 0;
        achs.NeedHitBomb = 0;
        achs.NeedHitPuffer = 0;
        achs.NeedHitWatermelon = 0;
        achs.IsNeedStageClear = false;
        // Entries are keyed by ID, so a new entry needs an unused ID or Add throws
        // ArgumentException.
        Achs.Add(achs.ID, achs);

        achs = new AchievementData();
        achs.ID = 2;
        achs.Level = 1;
        achs.NeedCombo = 0;
        achs.NeedHitTortoise = 0;
        // Achievements 2 to 6 each set exactly one NeedHit field to -1 and leave the others at 0,
        // so code reading these entries must tell -1 apart from 0.
        achs.NeedHitGem = -1;
        achs.NeedHitBomb = 0;
        achs.NeedHitPuffer = 0;
        achs.NeedHitWatermelon = 0;
        // Achievement 2 is the only one that combines a NeedHit value with a stage clear.
        achs.IsNeedStageClear = true;
        Achs.Add(achs.ID, achs);

        achs = new AchievementData();
        achs.ID = 3;
        achs.Level = 1;
        achs.NeedCombo = 0;
        achs.NeedHitTortoise = -1;
        achs.NeedHitGem = 0;
        achs.NeedHitBomb = 0;
        achs.NeedHitPuffer = 0;
        achs.NeedHitWatermelon = 0;
        achs.IsNeedStageClear = false;
        Achs.Add(achs.ID, achs);

        achs = new AchievementData();
        achs.ID = 4;
        achs.Level = 2;
        achs.NeedCombo = 0;
        achs.NeedHitTortoise = 0;
        achs.NeedHitGem = 0;
        // Achievement 4 marks the bomb field, which matches the shared Bomb and Grenade counter
        // kept for a level.
        achs.NeedHitBomb = -1;
        achs.NeedHitPuffer = 0;
        achs.NeedHitWatermelon = 0;
        achs.IsNeedStageClear = false;
        Achs.Add(achs.ID, achs);

        achs = new AchievementData();
        achs.ID = 5;
        // Two achievements, 5 and 6, share level 3 and mark different fields, puffer and
        // watermelon.
        achs.Level = 3;
        achs.NeedCombo = 0;
        achs.NeedHitTortoise = 0;
        achs.NeedHitGem = 0;
        achs.NeedHitBomb = 0;
        achs.NeedHitPuffer = -1;
        achs.NeedHitWatermelon = 0;
        achs.IsNeedStageClear = false;
        Achs.Add(achs.ID, achs);

        achs = new AchievementData();
        achs.ID = 6;
        achs.Level = 3;
        achs.NeedCombo = 0;
        achs.NeedHitTortoise = 0;
        achs.NeedHitGem = 0;
        achs.NeedHitBomb = 0;
        achs.NeedHitPuffer = 0;
        achs.NeedHitWatermelon = -1;
        achs.IsNeedStageClear = false;
        Achs.Add(achs.ID, achs);

        achs = new AchievementData();
        achs.ID = 7;
        achs.Level = 4;
        achs.NeedCombo = 0;
        achs.NeedHitTortoise = 0;
        achs.NeedHitGem = 0;
        achs.NeedHitBomb = 0;
        achs.NeedHitPuffer = 0;
        achs.NeedHitWatermelon = 0;
        // Achievements 7 and 8 have no combo or hit values and require only a stage clear, on
        // levels 4 and 5.
        achs.IsNeedStageClear = true;
        Achs.Add(achs.ID, achs);

        achs = new AchievementData();
        achs.ID = 8;
        achs.Level = 5;
        achs.NeedCombo = 0;
        achs.NeedHitTortoise = 0;
        achs.NeedHitGem = 0;
        achs.NeedHitBomb = 0;
        achs.NeedHitPuffer = 0;
        achs.NeedHitWatermelon = 0;
        achs.IsNeedStageClear = true;
        Achs.Add(achs.ID, achs);
    }
}
