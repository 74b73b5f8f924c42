/*
 * Plays the game through a GameScene from scripted actions, either files in the output's actions
 * folder or inline "time verb target" entries. Each test then checks three things: the order of
 * the lines the game writes to the console, which scene objects are active, and the state kept by
 * the score, achievement, analytics and PlayerPrefs stores. Those stores are shared by the whole
 * process, so tests either clear them or read them first. Song times in the comments below are the
 * action time minus the song start that the test states.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// The game as the example starts it: the tutorial, skipping it, the main game's levels, pause and
/// life, judgement and reactions.
/// </summary>
public class GameFlowTests
{
    [Fact]
    public void TutorialRunsThroughAllLevelsIntoTheMainGame()
    {
        // Cleared before the scene is built so that scores other tests saved into this shared
        // singleton cannot add to the total checked below.
        ScoreManger.GetInstance().Clear();
        GameScene scene = Helpers.Scene();

        string log = Helpers.PlayActions(scene, "tutorial.txt");

        // InOrder resumes searching after the end of each match, so the two "hitState 2" entries
        // must be two separate occurrences in the log.
        Helpers.InOrder(log, "Text Countstext: 1 more sets", "level 1 Train01_1", "hitState 2", "hitState 2", "Text Countstext: \n",
            "level 2 Train01_2", "level 3 Train01_3", "level 4 Sugar", "MusicEndSaveScore________", "level 5 Train02_1", "hitState 3",
            "level 6 Train02_2", "level 7 Beautiful Dreamer", "level 8 Train03_1", "level 9 Train03_2", "level 10 Pop_03",
            "StartPlaySong level 4 Rainbow Cloud", "MusicEndSaveScore level 4 score 3", "Text LevelText: Level 5");
        Assert.False(scene.Tutorial.gameObject.activeSelf);
        Assert.True(scene.MainGame.gameObject.activeSelf);
        Assert.Equal(3 * 8 + 3, ScoreManger.GetInstance().GetToatalScore());
        foreach (int level in new[] { 1, 2, 3, 4 })
        {
            Assert.True(AchievementManager.GetInstance().HitDatas[level].IsStageClear);
        }
        Assert.Equal(5, PlayerPrefs.GetInt("AuthoritiesGamelevel"));
    }

    [Fact]
    public void TutorialBoardMarkersAndHints()
    {
        GameScene scene = Helpers.Scene();
        Assert.Equal("guide_0", scene.Evaluate.EvaluateUIImage.sprite.name);
        scene.Play(new[] { "0.5 click EvaluateButton" });
        Assert.Equal("guide_1", scene.Evaluate.EvaluateUIImage.sprite.name);
        // The second OK slides the board out; the song starts at 4.54; right gems land at 2 and 3 s.
        scene.Play(new[] { "1.0 click EvaluateButton", "5.6 end" });
        Assert.False(scene.UI.EvaluatePanel.activeSelf);
        Assert.True(scene.UI.EvaluateImage.gameObject.activeSelf);
        Assert.Equal("hint_right", scene.UI.EvaluateImage.sprite.name);
        Assert.True(scene.UI.EvaluateImage.GetComponent<Animation>().IsPlaying("dianji"));
        Assert.Equal(new[] { "marker_normal", "marker_normal", "marker_right", "marker_right", "marker_normal" },
            System.Array.ConvertAll(scene.Markers.MyAniamtion, m => m.GetComponent<UnityEngine.UI.Image>().sprite.name)[0..5]);
        Assert.True(scene.Markers.MyAniamtion[1].GetComponent<Animation>().IsPlaying("Enlarge"));

        // With the song starting at 4.54, these taps fall at 2.35 and 3.00 s of song time. The
        // first is 0.35 s after its gem and earns hint_normal; the second lands on the 3 s gem and
        // earns hint_perfect.
        scene.Play(new[] { "6.89 tap right", "7.54 tap right" });
        var hints = System.Array.FindAll(scene.UI.NoviceBG.GetComponentsInChildren<UnityEngine.UI.Image>(), i => i.sprite.name.StartsWith("hint"));
        Assert.Equal(new[] { "hint_normal", "hint_perfect" }, System.Array.ConvertAll(hints, i => i.sprite.name));
        Assert.Equal("1 more sets", scene.UI.Countstext.text);
    }

    [Fact]
    public void SkipClearsScoresAndStartsTheMainGameAtLevelOne()
    {
        GameScene scene = Helpers.Scene();
        // A score of 100 at level 9 is planted first. The total of 8 asserted later shows that
        // skipping discarded it.
        ScoreManger.GetInstance().SaveScore(9, 100);
        // The skip counter lives in a shared singleton, so the expected event count is taken
        // relative to its value before this test.
        int skips = FirebaseAnalyticsCount.GetInstance().Analytics_Skip_Count;

        string log = Helpers.PlayActions(scene, "skip.txt");

        Assert.Contains("Analytics LogEvent Skip SkipCount=" + (skips + 1), log);
        Assert.False(scene.Tutorial.gameObject.activeSelf);
        Helpers.InOrder(log, "StartPlaySong level 1 Sugar", "MusicEndSaveScore level 1 score 8", "StartPlaySong level 2 Beautiful Dreamer");
        Assert.Equal(8, ScoreManger.GetInstance().GetToatalScore());
        Assert.Equal(2, PlayerPrefs.GetInt("AuthoritiesGamelevel"));
    }

    [Fact]
    public void LastMainLevelShowsBestAndTotal()
    {
        GameScene scene = Helpers.Scene();
        ScoreManger.GetInstance().Clear();
        scene.Tutorial.gameObject.SetActive(false);
        scene.Tutorial.SetAuthoritiesGamelevel(12);
        scene.MainGame.gameObject.SetActive(true);

        string log = Helpers.Log(() => scene.Play(new[] { "4.02 tap left", "12 end" }));

        Assert.Contains("StartPlaySong level 12 0EuroBGM2", log);
        Assert.True(scene.UI.LeaderboardText.gameObject.activeSelf);
        // The best score comes from the shared DataServiceScore, which may hold a higher score
        // from earlier runs, so the expected text is built from whatever it reports; Total 2 is
        // this run's one tap.
        Assert.Equal("Best " + DataServiceScore.getInstance().GetBestScore() + " Total 2", scene.UI.LeaderboardText.text);
        Assert.True(DataServiceScore.getInstance().GetBestScore() >= 2);
        Assert.Equal(12, scene.MainGame.Level);
    }

    [Fact]
    public void PauseResumeLifeButtonsAndReturn()
    {
        GameScene scene = Helpers.Scene();

        string log = Helpers.PlayActions(scene, "pause.txt");

        Helpers.InOrder(log, "Click Pause", "PausePlay", "Click Play", "CurrentTime 2", "CurrentTime 1", "Resume",
            "Click jianxue", "OnGameFailed level 1", "Click Play", "StartPlaySong level 1 Sugar", "Click jiaxue",
            "Click Pause", "Click Return", "StopPlay", "LoadScene Menu");
        Assert.Equal(1, Helpers.Count(log, "OnGameFailed"));
        Assert.Equal(1f, Time.timeScale);
        Assert.False(scene.MainGame.IsGaming);
    }

    [Fact]
    public void LifeAtZeroFailsTheLevelOnce()
    {
        GameScene scene = Helpers.Scene();
        // Skip is clicked at 0.5 s and the lose-life button at 4.0 s. The extra frame run below
        // lets the controller react to life reaching zero.
        scene.Play(new[] { "0.5 click Skip", "4.0 click jianxue" });

        string log = Helpers.Log(() => Helpers.Frames(1));

        Assert.Equal(1, Helpers.Count(log, "OnGameFailed"));
        Assert.Equal(0, Helpers.Life(scene.MainGame));
        Assert.True(scene.UI.InGameMenu.activeSelf);
        Assert.True(scene.Monkey.Monkey_shengli.activeSelf);
        Assert.False(scene.MainGame.GetMusicPlaying());
    }

    [Fact]
    public void GesturesAreJudgedWithReactionsExpressionsAndEffects()
    {
        GameScene scene = Helpers.Scene();
        scene.Play(new[] { "1.0 click Skip" });
        // The song starts at 4.02: a gem lands left at 1 s, a bomb right at 2 s, a tortoise right
        // at 3 s and a watermelon left at 4 s of song time.
        scene.Play(new[] { "5.02 tap left" });
        // The tap at 5.02 is at 1.00 s of song time, exactly on the left gem. It is judged perfect
        // and adds 2 to the score.
        Assert.Equal(2, scene.MainGame.GameScore);
        Assert.True(scene.LeftAvatar.player_Perfect_small.activeSelf);
        Assert.True(scene.Monkey.Monkey_shengqi.activeSelf);
        Assert.NotNull(GameObject.Find("PerfectEffect(Clone)"));

        scene.RunUntil(5.40f);
        Assert.True(scene.RightAvatar.player_Despise.activeSelf);

        scene.Play(new[] { "6.02 tap right" });
        // Tapping right at 6.02, song time 2.00, hits the bomb: the right player's hit state
        // becomes 4 and life stands at 9.
        Assert.Equal(4, scene.MainGame.Rightplayer_Current_hitState);
        Assert.True(scene.RightAvatar.player_Bomo_small.activeSelf);
        Assert.Equal(9, Helpers.Life(scene.MainGame));

        scene.Play(new[] { "7.17 swipe right" });
        // The swipe at 7.17 is 3.15 s into the song, 0.15 s after the tortoise, and adds 1 rather
        // than 2, which shows as Good.
        Assert.Equal(3, scene.MainGame.GameScore);
        Assert.True(scene.RightAvatar.player_Good.activeSelf);

        scene.Play(new[] { "7.62 tap left" });
        Assert.True(scene.LeftAvatar.player_Hit.activeSelf);
        // A tap at 7.62, song time 3.60, does not clear the watermelon, which stays in noteList
        // unhit.
        Assert.Contains(scene.MainGame.noteList, n => n.GOType == (int)GameConfig.PrefabEnum.watermelon && !n.isHit);

        scene.RunUntil(8.40f);
        // By 8.40, 4.38 s into the song, the watermelon has passed unhit. It counts as a miss,
        // costs a life, leaves the note list and leaves the score at 3.
        Assert.True(scene.LeftAvatar.player_Miss.activeSelf);
        Assert.Equal(8, Helpers.Life(scene.MainGame));
        Assert.Empty(scene.MainGame.noteList);
        Assert.NotNull(GameObject.Find("MissEffect(Clone)"));
        Assert.Equal(3, scene.MainGame.GameScore);
    }
}
