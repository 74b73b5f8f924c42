/*
 * Plays expression animations on the two player avatars after each beat, chosen from both players'
 * current hit states held by GameController. A caller starts Set_player_emotion_Animation as a
 * coroutine. It waits briefly, reads the left and right hit states (0–5), picks the branch for
 * that pair and starts per-side animation coroutines, then asks GameController to reset the
 * states. Each animation coroutine takes "left" or "right", waits a fraction of the beat time
 * where it has a wait, and calls the matching method on the avatar controller cached from
 * Go_Player in Awake. gameController must be assigned, for example through SetGameController,
 * before the coroutine runs, because every state read and beat time comes from it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ExpressionController : MonoBehaviour
{
    #region 私有变量
    /// <summary>
    /// Hidden from the Inspector, so it has to be set from code. Every hit-state read and beat-time
    /// lookup below goes through this reference.
    /// </summary>
    [HideInInspector]
    public GameController gameController;
    /// <summary>
    /// Awake reads both avatar controllers from this object, so it must be assigned in the
    /// Inspector and carry both components before Awake runs.
    /// </summary>
    public GameObject Go_Player;                                 //原本用于获取预置体中的Player，现在直接将其作为属性在这里获取
    private LeftPlayer_AvatarController LeftPlayer_avatarController;
    private RightPlayer_AvatarController RightPlayer_avatarController;
    #endregion
    #region 公有方法
    /// <summary>
    /// No null check is done here. A null passed in only fails later, when the coroutine reads hit
    /// states or the beat time.
    /// </summary>
    public void SetGameController(GameController Controller)
    {                                                           //设置对 GameController 类的引用
        gameController = Controller;
    }
    #endregion
    #region Unity回调
    /// <summary>
    /// The components are looked up once here. If Go_Player lacks one of them, that field stays
    /// null and any animation for that side throws when it is called.
    /// </summary>
    private void Awake()
    {
        LeftPlayer_avatarController = Go_Player.GetComponent<LeftPlayer_AvatarController>();
        RightPlayer_avatarController = Go_Player.GetComponent<RightPlayer_AvatarController>();
    }
    #endregion
    #region 私有方法
    /// <summary>
    ///开启协程
    ///以等待时间，让节拍音乐和表情动画对应上
    ///根据激活的游玩者的击打状态，实现各表情动作的切换
    /// </summary>
    public IEnumerator Set_player_emotion_Animation()
    {
        // Fixed 0.08 s delay, so the hit states are sampled after this wait rather than at the
        // moment the coroutine is started.
        yield return new WaitForSeconds(0.08f);

        // Every condition reads both states again through the getters, and the first matching pair
        // wins. For example, left 2 and right 3 reaches the branch that starts Angry on the left
        // avatar and Despise on the right.
        if (GetLeftPlayer_Curent_hitState() == 0 && GetRightPlayer_Curent_hitState() == 0)                //到最后了都没有击打
        {

        }
        else if (GetLeftPlayer_Curent_hitState() == 0 && GetRightPlayer_Curent_hitState() == 1)           //右边颜值视觉化
        {
        }
        else if (GetLeftPlayer_Curent_hitState() == 0 && GetRightPlayer_Curent_hitState() == 2)           //右边鄙视
        {
            // When the left state is 0 and the right state is 2, 3 or 4, only the left avatar is
            // animated.
            StartCoroutine(L_R_player_Despise_Animation("left"));
        }
        else if (GetLeftPlayer_Curent_hitState() == 0 && GetRightPlayer_Curent_hitState() == 3)          //右边生气
        {
            StartCoroutine(L_R_player_Angry_Animation("left"));
        }
        else if (GetLeftPlayer_Curent_hitState() == 0 && GetRightPlayer_Curent_hitState() == 4)          //右边嘲讽
        {
            StartCoroutine(L_R_player_Ridicule_Animation("left"));
        }
        else if (GetLeftPlayer_Curent_hitState() == 0 && GetRightPlayer_Curent_hitState() == 5)          //右边失误
        {
            StartCoroutine(L_R_player_Ridicule_Animation("left"));
            // The Miss coroutine calls the avatar in the same frame it is started, while the
            // Ridicule on the other side fires half a beat later.
            StartCoroutine(L_R_player_Bomo_Miss_Animation("right"));

        }
        else if (GetLeftPlayer_Curent_hitState() == 1 && GetRightPlayer_Curent_hitState() == 0)         //左边颜值视觉化
        {
        }
        else if (GetLeftPlayer_Curent_hitState() == 1 && GetRightPlayer_Curent_hitState() == 1)         //双方互黑
        {
            // Both Laugh coroutines wait a full beat, so the two avatars start laughing together.
            StartCoroutine(L_R_player_Laugh_Animation("left"));
            StartCoroutine(L_R_player_Laugh_Animation("right"));

        }
        else if (GetLeftPlayer_Curent_hitState() == 1 && GetRightPlayer_Curent_hitState() == 2)       //左边鄙视
        {
            StartCoroutine(L_R_player_Despise_Animation("left"));
        }
        else if (GetLeftPlayer_Curent_hitState() == 1 && GetRightPlayer_Curent_hitState() == 3)        //左边生气
        {
            StartCoroutine(L_R_player_Angry_Animation("left"));
        }
        else if (GetLeftPlayer_Curent_hitState() == 1 && GetRightPlayer_Curent_hitState() == 4)        //左边嘲讽
        {
            StartCoroutine(L_R_player_Ridicule_Animation("left"));
        }
        else if (GetLeftPlayer_Curent_hitState() == 1 && GetRightPlayer_Curent_hitState() == 5)        //右边失误
        {
            StartCoroutine(L_R_player_Ridicule_Animation("left"));
            StartCoroutine(L_R_player_Bomo_Miss_Animation("right"));
        }
        else if (GetLeftPlayer_Curent_hitState() == 2 && GetRightPlayer_Curent_hitState() == 0)        //右边鄙视
        {
            StartCoroutine(L_R_player_Despise_Animation("right"));
        }
        else if (GetLeftPlayer_Curent_hitState() == 2 && GetRightPlayer_Curent_hitState() == 1)        //右边鄙视
        {
            StartCoroutine(L_R_player_Despise_Animation("right"));
        }
        else if (GetLeftPlayer_Curent_hitState() == 2 && GetRightPlayer_Curent_hitState() == 2)       //互鄙
        {
            StartCoroutine(L_R_player_Despise_Animation("left"));
            StartCoroutine(L_R_player_Despise_Animation("right"));
        }
        else if (GetLeftPlayer_Curent_hitState() == 2 && GetRightPlayer_Curent_hitState() == 3)        //左边鄙视;右边生气
        {
            StartCoroutine(L_R_player_Angry_Animation("left"));
            StartCoroutine(L_R_player_Despise_Animation("right"));
        }
        else if (GetLeftPlayer_Curent_hitState() == 2 && GetRightPlayer_Curent_hitState() == 4)       //左边鄙视;右边嘲讽
        {
            // Only one coroutine runs for this pair: Ridicule on the left. The right avatar gets
            // nothing.
            StartCoroutine(L_R_player_Ridicule_Animation("left"));
        }
        else if (GetLeftPlayer_Curent_hitState() == 2 && GetRightPlayer_Curent_hitState() == 5)       //左边鄙视;右边失误
        {
            StartCoroutine(L_R_player_Ridicule_Animation("left"));
            StartCoroutine(L_R_player_Bomo_Miss_Animation("right"));
        }
        else if (GetLeftPlayer_Curent_hitState() == 3 && GetRightPlayer_Curent_hitState() == 0)       //右边生气
        {
            StartCoroutine(L_R_player_Angry_Animation("right"));
        }
        else if (GetLeftPlayer_Curent_hitState() == 3 && GetRightPlayer_Curent_hitState() == 1)       //右边生气
        {
            StartCoroutine(L_R_player_Angry_Animation("right"));
        }
        else if (GetLeftPlayer_Curent_hitState() == 3 && GetRightPlayer_Curent_hitState() == 2)       //左边生气;右边鄙视
        {
            StartCoroutine(L_R_player_Despise_Animation("left"));
            StartCoroutine(L_R_player_Angry_Animation("right"));
        }
        else if (GetLeftPlayer_Curent_hitState() == 3 && GetRightPlayer_Curent_hitState() == 3)       //互生气
        {
            StartCoroutine(L_R_player_Angry_Animation("left"));
            StartCoroutine(L_R_player_Angry_Animation("right"));
        }
        else if (GetLeftPlayer_Curent_hitState() == 3 && GetRightPlayer_Curent_hitState() == 4)       //左边生气；右边嘲讽
        {
            StartCoroutine(L_R_player_Ridicule_Animation("left"));
        }
        else if (GetLeftPlayer_Curent_hitState() == 3 && GetRightPlayer_Curent_hitState() == 5)       //左边生气；右边失误
        {
            StartCoroutine(L_R_player_Ridicule_Animation("left"));
            StartCoroutine(L_R_player_Bomo_Miss_Animation("right"));
        }
        else if (GetLeftPlayer_Curent_hitState() == 4 && GetRightPlayer_Curent_hitState() == 0)       //右边嘲讽
        {
            StartCoroutine(L_R_player_Ridicule_Animation("right"));
        }
        else if (GetLeftPlayer_Curent_hitState() == 4 && GetRightPlayer_Curent_hitState() == 1)       //右边嘲讽
        {
            StartCoroutine(L_R_player_Ridicule_Animation("right"));
        }
        else if (GetLeftPlayer_Curent_hitState() == 4 && GetRightPlayer_Curent_hitState() == 2)      //右边鄙视
        {
            StartCoroutine(L_R_player_Ridicule_Animation("right"));
        }
        else if (GetLeftPlayer_Curent_hitState() == 4 && GetRightPlayer_Curent_hitState() == 3)      //右边生气
        {
            StartCoroutine(L_R_player_Ridicule_Animation("right"));
        }
        else if (GetLeftPlayer_Curent_hitState() == 4 && GetRightPlayer_Curent_hitState() == 4)      //互嘲讽
        {
        }
        else if (GetLeftPlayer_Curent_hitState() == 4 && GetRightPlayer_Curent_hitState() == 5)      //右边失误
        {
            // Only the right Miss plays here. There is no Ridicule on the left, unlike the pairs
            // where the left state is 0–3.
            StartCoroutine(L_R_player_Bomo_Miss_Animation("right"));
        }
        else if (GetLeftPlayer_Curent_hitState() == 5 && GetRightPlayer_Curent_hitState() == 0)      //左边失误
        {
            // For left state 5 with right state 0–3, the left Miss plays at once and the right
            // Ridicule plays half a beat later.
            StartCoroutine(L_R_player_Bomo_Miss_Animation("left"));
            StartCoroutine(L_R_player_Ridicule_Animation("right"));
        }
        else if (GetLeftPlayer_Curent_hitState() == 5 && GetRightPlayer_Curent_hitState() == 1)      //左边失误
        {
            StartCoroutine(L_R_player_Bomo_Miss_Animation("left"));
            StartCoroutine(L_R_player_Ridicule_Animation("right"));
        }
        else if (GetLeftPlayer_Curent_hitState() == 5 && GetRightPlayer_Curent_hitState() == 2)      //左边失误
        {
            StartCoroutine(L_R_player_Bomo_Miss_Animation("left"));
            StartCoroutine(L_R_player_Ridicule_Animation("right"));
        }
        else if (GetLeftPlayer_Curent_hitState() == 5 && GetRightPlayer_Curent_hitState() == 3)      //左边失误
        {
            StartCoroutine(L_R_player_Bomo_Miss_Animation("left"));
            StartCoroutine(L_R_player_Ridicule_Animation("right"));
        }
        else if (GetLeftPlayer_Curent_hitState() == 5 && GetRightPlayer_Curent_hitState() == 4)      //左边失误
        {
            StartCoroutine(L_R_player_Bomo_Miss_Animation("left"));
        }
        else if (GetLeftPlayer_Curent_hitState() == 5 && GetRightPlayer_Curent_hitState() == 5)      //互失误
        {
            StartCoroutine(L_R_player_Bomo_Miss_Animation("left"));
            StartCoroutine(L_R_player_Bomo_Miss_Animation("right"));
        }

        else
        {
            // Reached only when a state lies outside 0–5, for example left 6. No animation starts,
            // but the reset below still runs.
            Debug.LogWarning("缺少判断");
        }
        // The reset runs right after the coroutines are started, not after they finish. Those
        // coroutines read no hit state, so resetting does not cancel animations that are already
        // scheduled.
        gameController.Reset_PlayerCurrenthitState();                                   //重置两边状态为0
    }

    /// <summary>
    /// Reads the field live on each call. In the branch chain above, the value can be fetched up to
    /// about sixty times in one pass.
    /// </summary>
    private int GetLeftPlayer_Curent_hitState()
    {                                                                             //获取左玩家当前的击打状态
        return gameController.Leftplayer_Current_hitState;
    }

    private int GetRightPlayer_Curent_hitState()
    {                                                                            //获取右玩家当前的击打状态
        return gameController.Rightplayer_Current_hitState;
    }

    /// <summary>
    /// 嘲讽表情的完整方法
    /// </summary>
    /// <param name="leftOrRight"></param>
    /// <returns></returns>
    private IEnumerator L_R_player_Ridicule_Animation(string leftOrRight)
    {                                                                                     //L_R_player_Ridicule_Animation:左右玩家嘲讽表情
        // Waits half of GetBeatTime. For example, a beat time of 0.5 gives a 0.25 s delay before
        // the avatar call.
        yield return new WaitForSeconds(gameController.GetBeatTime() / 2);        //（等待一个四分音符的时间）
        // Any string other than exactly "left" animates the right avatar, including misspellings.
        // The same rule holds in every coroutine below.
        if (leftOrRight == "left")
        {
            LeftPlayer_avatarController.player_Ridicule_Animation(1);
        }
        else
        {
            RightPlayer_avatarController.player_Ridicule_Animation(1);
        }
    }

    /// <summary>
    /// 鄙视表情的完整方法
    /// </summary>
    /// <param name="leftOrRight"></param>
    /// <returns></returns>
    private IEnumerator L_R_player_Despise_Animation(string leftOrRight)
    {                                                                                     //L_R_player_Despise_Animation:左右玩家鄙视表情
        // Same half-beat wait as Ridicule, so Despise and Ridicule started together fire in the
        // same frame.
        yield return new WaitForSeconds(gameController.GetBeatTime() / 2);        //（等待一个四分音符的时间）
        if (leftOrRight == "left")
        {
            LeftPlayer_avatarController.player_Despise_Animation(1);
        }
        else
        {
            RightPlayer_avatarController.player_Despise_Animation(1);
        }
    }

    /// <summary>
    /// 生气表情的完整方法
    /// </summary>
    /// <param name="leftOrRight"></param>
    /// <returns></returns>
    private IEnumerator L_R_player_Angry_Animation(string leftOrRight)
    {                                                                                   //L_R_player_Angry_Animation:左右玩家生气表情
        // Same half-beat delay. Angry paired with Despise, as in the 2/3 and 3/2 branches, lands
        // on both avatars together.
        yield return new WaitForSeconds(gameController.GetBeatTime() / 2);      //（等待一个四分音符的时间）
        if (leftOrRight == "left")
        {
            LeftPlayer_avatarController.player_Angry_Animation(1);
        }
        else
        {
            RightPlayer_avatarController.player_Angry_Animation(1);
        }
    }

    /// <summary>
    /// There is no wait before the avatar call. StartCoroutine runs the body up to the first yield
    /// straight away, so the miss animation begins in the frame the coroutine is started.
    /// </summary>
    private IEnumerator L_R_player_Bomo_Miss_Animation(string leftOrRight)
    {
        if (leftOrRight == "left")
        {
            LeftPlayer_avatarController.player_Bomo_Miss_Animation(1);
        }
        else
        {
            RightPlayer_avatarController.player_Bomo_Miss_Animation(1);
        }
        // This yield only makes the method an iterator. Nothing runs after it.
        yield return null;
    }

    private IEnumerator L_R_player_Laugh_Animation(string leftOrRight)
    {
        // Waits a full beat, twice the delay of the other expressions. For example, a beat time of
        // 0.5 gives 0.5 s.
        yield return new WaitForSeconds(gameController.GetBeatTime());
        if (leftOrRight == "left")
        {
            LeftPlayer_avatarController.player_Laugh_Animation(1);
        }
        else
        {
            RightPlayer_avatarController.player_Laugh_Animation(1);
        }
    }
    #endregion
}
