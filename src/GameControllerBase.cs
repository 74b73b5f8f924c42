using UnityEngine;

/// <summary>
/// Shared game flow for concrete controllers. Life is checked every frame here, and subclasses
/// supply every stage of the flow.
/// </summary>
public abstract class GameControllerBase : MonoBehaviour {

    protected const int INIT_LIFE = 10;
    /// <summary>
    /// Every game starts with INIT_LIFE, which is 10.
    /// </summary>
    protected int mLife = INIT_LIFE;

    // 数据库服务类
    private BaseDatabase mDataBaseService;

    /// <summary>
    /// 游戏初始化(准备)阶段
    /// </summary>
    public abstract void StartGame();

    /// <summary>
    /// 游戏暂停阶段
    /// </summary>
    public abstract void StopGame();

    /// <summary>
    /// 每次游戏开始时加载SM
    /// </summary>
    /// <param name="smPath">SM File Path</param>
    /// <param name="rate">Play speed</param>
    public abstract void StartPlaySong(string smPath, float rate);

    /// <summary>
    /// 游戏失败
    /// </summary>
    public abstract void OnGameFailed();


    /// <summary>
    /// 游戏成功
    /// </summary>
    public abstract void OnGameSuccess();

    /// <summary>
    /// 得分计算
    /// </summary>
    public abstract void SubmitScore(int score);



    /// <summary>
    /// 排行榜
    /// </summary>
    public abstract void LaunchLeardboard();

    /// <summary>
    /// 游戏内设置菜单
    /// </summary>
    public abstract void LaunchSettings();

    /// <summary>
    /// 播放动画
    /// </summary>
    /// <param name="animationNub">The nub animation.</param>
    /// <param name="animNub">The nub-animation of nub animation.</param>
    public abstract void PlayPromptAnimation(int animationNub, int animNub);

    /// <summary>
    /// 播放音频《sfx or bgm》
    /// </summary>
    /// <param name="audioName">Audio name.</param>
    public abstract void PlayAudio(string audioName);

    void Update()
    {

        // OnGameFailed runs again on every frame while life stays at or below zero. Overrides must
        // therefore tolerate repeated calls.
        if (mLife <= 0)
        {
            this.OnGameFailed();
        }

    }
}
