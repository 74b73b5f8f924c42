using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The game's components on the engine stand-in: touch, countdown, avatars, expressions,
/// the monkey, the note pool, self-removing effects and letter spacing.
/// </summary>
public class ComponentTests
{
    /// <summary>
    /// Sets one touch and runs a single 0.02 s frame. The position is x plus moved, and
    /// deltaPosition carries moved, so a touch that begins with moved set already reports that
    /// movement in its first frame. The y coordinate stays at 500 throughout.
    /// </summary>
    static void Touch(int id, TouchPhase phase, float x, float moved = 0)
    {
        Input.SetTouches(new UnityEngine.Touch { fingerId = id, phase = phase, position = new Vector2(x + moved, 500), deltaPosition = new Vector2(moved, 0), deltaTime = 0.02f });
        Engine.RunFrame(0.02f);
    }

    [Fact]
    public void CustomTouchTellsTapsFromSwipes()
    {
        Engine.Reset();
        // The swipe checks below depend on this value, because their distances are judged in
        // inches rather than pixels.
        Screen.dpi = 400;
        CustomTouch touch = new GameObject("touch").AddComponent<CustomTouch>();
        var taps = new List<CustomFinger>();
        var swipes = new List<CustomFinger>();
        // Taps arrive through DownEventDispatcher and swipes through SwapeEventDispatcher. Keeping
        // the fingers lets later asserts read their direction and distance.
        touch.DownEventDispatcher += taps.Add;
        touch.SwapeEventDispatcher += swipes.Add;

        // Down then up: one tap. A finger held still is a tap once, whatever it does later.
        Touch(1, TouchPhase.Began, 100);
        Touch(1, TouchPhase.Ended, 100);
        Touch(2, TouchPhase.Began, 100);
        Touch(2, TouchPhase.Stationary, 100);
        Touch(2, TouchPhase.Moved, 100, 300);
        Touch(2, TouchPhase.Ended, 100, 300);
        Assert.Equal(2, taps.Count);
        Assert.Empty(swipes);

        // 100 px in the first frame is 0.25 inch: a swipe at once, to the right; no tap after it.
        Touch(3, TouchPhase.Began, 100, 100);
        Assert.Single(swipes);
        Assert.Equal(TouchMoveDir.right, swipes[0].GetTouchMoveDir());
        // The distance comes back in pixels (100), although the threshold was judged as 0.25 inch.
        Assert.Equal(100f, swipes[0].GetMoveDistance());
        Touch(3, TouchPhase.Ended, 100, 100);
        // The count is still 2 after finger 3 ends: a finger that already swiped does not also
        // tap.
        Assert.Equal(2, taps.Count);

        // 10 px (0.025 inch) is under the threshold: a tap. A finger that stops being reported ends.
        Touch(4, TouchPhase.Began, 500, -10);
        // With no arguments no touches are set, so finger 4 is missing from the next frame. The
        // test expects its tap to be counted on that frame.
        Input.SetTouches();
        Engine.RunFrame(0.02f);
        Assert.Equal(3, taps.Count);
        // The tap keeps the direction of its short move: -10 px reads as left, though too short to
        // swipe.
        Assert.Equal(TouchMoveDir.left, taps[2].GetTouchMoveDir());
        // A finger built directly, with only CurrentPosition set, must read as idle.
        Assert.Equal(TouchMoveDir.idle, new CustomFinger { CurrentPosition = new Vector2(0, 50) }.GetTouchMoveDir());
    }

    [Fact]
    public void CountDownCountsThreeTwoOneThenActs()
    {
        GameScene scene = Helpers.Scene();
        int acted = 0;
        scene.CountDown.action = () => acted++;
        // Time is stopped before the countdown starts. The final asserts show that the countdown
        // still advances with timeScale at 0 and sets it back to 1 when it ends.
        Time.timeScale = 0;
        scene.CountDown.gameObject.SetActive(true);

        // The steps add up to 0.9, 1.02, 2.02 and 3.04 s. Each later step ends just past a whole
        // second, so each digit change falls inside it.
        Helpers.Frames(0.9f);
        Assert.Equal("3", scene.CountDown.Resume_text.text);
        Assert.Equal(0f, scene.CountDown.Resume_text.transform.localScale.x);
        Helpers.Frames(0.12f);
        Assert.Equal("2", scene.CountDown.Resume_text.text);
        Assert.Equal(1.5f, scene.CountDown.Resume_text.transform.localScale.x);
        Helpers.Frames(1);
        Assert.Equal("1", scene.CountDown.Resume_text.text);
        Assert.Equal(0, acted);
        Helpers.Frames(1.02f);
        // The action runs exactly once, after the third second. The countdown then hides itself
        // and shows 3 again, ready for the next activation.
        Assert.Equal(1, acted);
        Assert.False(scene.CountDown.gameObject.activeSelf);
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal("3", scene.CountDown.Resume_text.text);
    }

    [Fact]
    public void AvatarReactionsHoldTheirLocks()
    {
        GameScene scene = Helpers.Scene();
        RightPlayer_AvatarController avatar = scene.RightAvatar;

        // Perfect_small takes a lock: Good and Idle asked for right after it are ignored while the
        // lock lasts.
        avatar.player_Perfect_small_Animation();
        avatar.Player_Good_Animation();
        avatar.PlayerIdle_Animation();
        Assert.True(avatar.player_Perfect_small.activeSelf);
        Assert.False(avatar.player_Idle.activeSelf);

        // At 0.62 s the perfect lock has ended, so Good now replaces it.
        Helpers.Frames(0.62f);
        avatar.Player_Good_Animation();
        Assert.True(avatar.player_Good.activeSelf);
        Assert.False(avatar.player_Perfect_small.activeSelf);

        // Miss and then Laugh each show at once, although Good has just started, so Good's lock
        // does not hold these two back.
        avatar.player_Miss_Animation();
        Assert.True(avatar.player_Miss.activeSelf);
        avatar.player_Laugh_Animation();
        Assert.True(avatar.player_Laugh.activeSelf);

        // Laugh holds Idle off at 0.86 s but not at 0.92 s, so its lock ends between the two.
        Helpers.Frames(0.86f);
        avatar.PlayerIdle_Animation();
        Assert.True(avatar.player_Laugh.activeSelf);
        Helpers.Frames(0.06f);
        avatar.PlayerIdle_Animation();
        Assert.True(avatar.player_Idle.activeSelf);
        Assert.Equal(1f, scene.LeftAvatar.GetReceive_Endtime());
    }

    [Fact]
    public void ExpressionsFollowBothHitStates()
    {
        GameScene scene = Helpers.Scene();
        ExpressionController expression = scene.Tutorial.expressionController;

        // With both states at 1, both avatars are expected to laugh after a delay of 0.56 to 0.6
        // s.
        scene.Tutorial.Leftplayer_Current_hitState = 1;
        scene.Tutorial.Rightplayer_Current_hitState = 1;
        expression.StartCoroutine(expression.Set_player_emotion_Animation());
        Helpers.Frames(0.1f);
        // The coroutine clears both hit states soon after reading them; a sum of 0 shows both were
        // reset.
        Assert.Equal(0, scene.Tutorial.Leftplayer_Current_hitState + scene.Tutorial.Rightplayer_Current_hitState);
        Helpers.Frames(0.46f);
        Assert.False(scene.LeftAvatar.player_Laugh.activeSelf);
        Helpers.Frames(0.04f);
        Assert.True(scene.LeftAvatar.player_Laugh.activeSelf);
        Assert.True(scene.RightAvatar.player_Laugh.activeSelf);

        // Only the right state is set here; the left state is still 0 from the reset above.
        scene.Tutorial.Rightplayer_Current_hitState = 5;
        expression.StartCoroutine(expression.Set_player_emotion_Animation());
        Helpers.Frames(0.12f);
        Assert.True(scene.RightAvatar.player_Bomo_Miss.activeSelf);
        Assert.True(scene.LeftAvatar.player_Laugh.activeSelf);
        Helpers.Frames(0.26f);
        Assert.True(scene.LeftAvatar.player_Ridicule.activeSelf);

        // 9 is a state the controller has no case for. The test expects the given text in the log
        // and the left state cleared anyway.
        scene.Tutorial.Leftplayer_Current_hitState = 9;
        expression.StartCoroutine(expression.Set_player_emotion_Animation());
        Assert.Contains("缺少判断", Helpers.Log(() => Helpers.Frames(0.1f)));
        Assert.Equal(0, scene.Tutorial.Leftplayer_Current_hitState);
    }

    [Fact]
    public void MonkeyShowsOnePoseAtATime()
    {
        GameScene scene = Helpers.Scene();
        PeiJueController monkey = scene.Monkey;
        // The poses expected to be shown one at a time. Monkey_diaoya is left out because the test
        // shows it active alongside the nod, and Monkey_shibai_yan is checked on its own.
        GameObject[] poses = { monkey.Monkey_shengqi, monkey.Monkey_touzhi, monkey.Monkey_shibai, monkey.Monkey_qiehuan, monkey.Monkey_shengli, monkey.Monkey_diantou };

        monkey.Play_Monkey_touzhi_Ani();
        Assert.Equal(new[] { monkey.Monkey_touzhi }, System.Array.FindAll(poses, p => p.activeSelf));
        monkey.Play_Monkey_shibai_Ani(0);
        Assert.True(monkey.Monkey_shibai_yan.activeSelf);
        Assert.Equal(1f, monkey.Monkey_shibai.GetComponent<Animator>().speed);
        // With arguments 1 and true the nod plays the houzi_diantou_loop state. Switching away
        // from the fail pose also hides its extra object.
        monkey.Play_Monkey_diantou_Ani(1, true);
        Assert.False(monkey.Monkey_shibai_yan.activeSelf);
        Assert.True(monkey.Monkey_diantou.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("houzi_diantou_loop"));

        monkey.Play_Monkey_diaoya_Ani();
        Assert.True(monkey.Monkey_diaoya.activeSelf);
        Assert.True(monkey.Monkey_diantou.activeSelf);
        // Diaoya hides itself between 0.86 s and 0.96 s, leaving the nod as the single active
        // pose.
        Helpers.Frames(0.86f);
        Assert.True(monkey.Monkey_diaoya.activeSelf);
        Helpers.Frames(0.1f);
        Assert.False(monkey.Monkey_diaoya.activeSelf);
        Assert.Single(System.Array.FindAll(poses, p => p.activeSelf));
    }

    [Fact]
    public void PoolHandsOutNotesByTypeOnce()
    {
        Engine.Reset();
        NoteControllerBase gem = new GameObject("gem").AddComponent<NoteControllerBase>();
        NoteControllerBase bomb = new GameObject("bomb").AddComponent<NoteControllerBase>();
        gem.GOType = 101;
        bomb.GOType = 105;
        PoolMgr.Instance().ReturnNoteToPool(gem);
        // Returning the same note twice must not let it be handed out twice. After one take, the
        // last assert gets null for type 101.
        PoolMgr.Instance().ReturnNoteToPool(gem);
        PoolMgr.Instance().ReturnNoteToPool(bomb);

        // A type with nothing pooled gives null, not a note of another type.
        Assert.Null(PoolMgr.Instance().GetNoteFromPool(104));
        Assert.Same(bomb, PoolMgr.Instance().GetNoteFromPool(105));
        Assert.Same(gem, PoolMgr.Instance().GetNoteFromPool(101));
        Assert.Null(PoolMgr.Instance().GetNoteFromPool(101));
    }

    [Fact]
    public void EffectsRemoveThemselves()
    {
        Engine.Reset();
        var miss = new GameObject("miss");
        miss.AddComponent<MeshRenderer>();
        miss.AddComponent<FadeInOut>().lifeCycle = 1;
        var bare = new GameObject("bare").AddComponent<FadeInOut>();
        var slow = new GameObject("slow");
        slow.AddComponent<MeshRenderer>();
        slow.AddComponent<FadeInOut>();
        var perfect = new GameObject("perfect");
        perfect.AddComponent<ParticleAutoDestruction>();
        var sparks = new GameObject("sparks");
        sparks.transform.SetParent(perfect.transform);
        // Perfect's lifetime comes from its child's 0.5 s particle system, so it is gone by 0.6 s.
        // Empty has no particle system and is gone within the first 0.1 s.
        sparks.AddComponent<ParticleSystem>().duration = 0.5f;
        var empty = new GameObject("empty").AddComponent<ParticleAutoDestruction>();

        Helpers.Frames(0.1f);
        // These checks rely on == null being true for a destroyed object, as with Unity objects,
        // even though the C# reference is still held.
        Assert.True(empty == null);
        // Without a renderer FadeInOut switches itself off instead of removing its object; the
        // last assert shows bare is never destroyed.
        Assert.False(bare.enabled);
        // After 0.1 s, miss (lifeCycle 1) is at alpha 0.9, while slow, left at its default
        // lifeCycle, is at 0.95 and fades half as fast.
        Assert.Equal(0.9f, miss.GetComponent<MeshRenderer>().material.GetColor("_Illum").a, 2);
        Assert.Equal(0.95f, slow.GetComponent<MeshRenderer>().material.GetColor("_Illum").a, 2);
        Helpers.Frames(0.5f);
        Assert.True(perfect == null);
        Assert.False(miss == null);
        Helpers.Frames(0.5f);
        Assert.True(miss == null);
        Assert.False(bare == null);
    }

    [Fact]
    public void TextSpacingSpreadsTheLettersOfEachLine()
    {
        Engine.Reset();
        var text = new GameObject("text").AddComponent<Text>();
        // The effect is added before the text is set, so the Rebuild that setting the text
        // triggers finds it among the object's components.
        text.gameObject.AddComponent<TextSpacing>()._textSpacing = 2;

        // Counting the newline, there are six characters. Before spacing, the stub places them at
        // x 0, 10, 20 and 30 on the first line, and at 0 and 10 on the second.
        text.text = "abc\nde";

        float[] left = new float[6];
        for (int c = 0; c < 6; c++)
        {
            // Every fourth vertex is the top-left corner of a character's quad, so this reads each
            // character's left edge.
            left[c] = text.vertices[c * 4].position.x;
        }
        // Each character moves by 2 times its column, and the count restarts on the new line, so d
        // and e end at 0 and 12.
        Assert.Equal(new float[] { 0, 12, 24, 36, 0, 12 }, left);
        // Vertices 5 and 6 are b's right-hand corners, at 20 before spacing. They move by the same
        // 2 as its left edge, so the character keeps its width.
        Assert.Equal(22f, text.vertices[5].position.x);
        Assert.Equal(22f, text.vertices[6].position.x);
    }
}
