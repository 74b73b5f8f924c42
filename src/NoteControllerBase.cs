/*
 * Holds the timing, position and bookkeeping fields that note objects share, plus constant throw
 * and default punch coordinates. The five virtual hooks have empty bodies here, so calling them on
 * a plain NoteControllerBase does nothing and any behavior must come from a subclass override.
 */
using UnityEngine;
using System;

public class NoteControllerBase : MonoBehaviour
{
    
    public bool isHit;
    public int GOType;
    public int ThrowPosType;
    public const float ThrowPosX = 2.5f;
    public const float ThrowPosY = 134f;
    public const float ThrowPosZ = 49f;
    public const float DefaultPunchPosX = -13.4f;
    public const float DefaultPunchPosY = 6.5f;
    public const float DefaultPunchPosZ = 49f;
    public Vector3 SwipeHidePosition;//滑动框隐藏位置
    public Vector3 MissFallPos;
    public Vector3[] NoteEachStagePos;//每个阶段的Note位置
    /// <summary>
    /// These fields stay public so other code can assign them at runtime, but HideInInspector keeps
    /// them out of the Unity inspector.
    /// </summary>
    [HideInInspector]
    public GameController gameController;
    [HideInInspector]
    public float oneBeatTime;
    [HideInInspector]
    public float accurateBeatTime;
    [HideInInspector]
    public float minAccutateBeatTime;
    [HideInInspector]
    public float minDeviationBeatTime;
    [HideInInspector]
    public float deadlineTime;//动物头上轨迹线总时间(阶段结束时间)
    public float StageFlyingTime;//每阶段飞行时间
    public int StageFlyingBeat;//每阶段飞行拍子数
    [HideInInspector]
    public float TotalflyingTime;//总飞行时间

    [HideInInspector]
    public BeatData beatData;
    public float CreatTime;

    public string ThrowDirection = String.Empty;

    public int NoteIndex;
    public int NotewavIndex;
    public int TotalFlyCount;

    public float GravityY;



    /// <summary>
    /// When a caller omits the argument, defaultPunchPosition is true.
    /// </summary>
    public virtual void PopulateInitialValues(bool defaultPunchPosition = true)
    {
    }

    public virtual void ChangeToAccuratePunch()
    {
    }

    public virtual void ChangeToNoneAccuratePunch()
    {
    }

    public virtual void ChangeAccuratePunchNotOffset()
    {
    }

    public virtual void Destroyself()
    {
    }
}
