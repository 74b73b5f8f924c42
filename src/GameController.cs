/*
 * Runs one level at a time and, through virtual hooks left empty here, serves as the tutorial's
 * base. Enabling hooks up buttons and touch events, links the music synth, loads the config and
 * the stored level, then loads the song and chart assets. Loading chains on to a countdown,
 * StartGame and music playback. During play, the music calls OnBeat and OnHalfBeat; each non-zero
 * half-beat value is decoded into up to two notes with landing times in song seconds, kept in
 * noteList. Touches go through JudgeGesture to JudgeNote, which scores, sets the per-side hit
 * state and removes life. The end of the music saves the score and moves to the next level or the
 * leaderboard.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The main game, and the base of the tutorial. The monkey throws a note for each side of a beat
/// value; a tap or swipe on that half of the screen judges the earliest note of the side: accurate
/// within a quarter beat of its landing, good within half a beat; half a beat after landing it is
/// missed.
/// </summary>
public class GameController : GameControllerBase, IMusicBeatsListener
{
    /// <summary>
    /// PlayerPrefs key for the highest unlocked level; read in OnEnable and written by
    /// SetAuthoritiesGamelevel.
    /// </summary>
    private const string UnlockedLevelKey = "AuthoritiesGamelevel";

    /// <summary>
    /// Static, so it is shared by the main game and the tutorial and follows the latest focus
    /// change.
    /// </summary>
    public static bool HasFocus = true;

    public UIController uIController;
    public CustomTouch CustomTouch;
    public GameObject buttonjiaxue;
    public GameObject buttonjianxue;
    public GameController mainGameController;
    public MusicSynthController musicSynthController;
    public ExpressionController expressionController;
    public PeiJueController peiJueController;
    public CountDownNumber countDownNumber;
    public LeftPlayer_AvatarController leftPlayer_AvatarController;
    public RightPlayer_AvatarController rightPlayer_AvatarController;
    /// <summary>
    /// Note prefabs indexed by GameConfig.PrefabEnum.
    /// </summary>
    public NoteController[] NotePrefabs;
    public GameObject PerfectEffect;
    public GameObject MissEffect;
    public AudioSource audioSource;
    public AudioClip[] audioClips;

    /// <summary>
    /// 1-based; OnEnable replaces it with the stored level.
    /// </summary>
    public int Level = 1;

    protected IMusicInterface musicInterface;
    public BaseConfig config;
    public bool IsGaming;
    public int GameScore;
    public HitData hitData = new HitData();
    /// <summary>
    /// The latest JudgeNote state per side (1 to 5); 0 after Reset_PlayerCurrenthitState.
    /// </summary>
    public int Leftplayer_Current_hitState;
    public int Rightplayer_Current_hitState;
    /// <summary>
    /// Thrown notes searched by JudgeGesture; ClearAnyNoteList empties it at start and stop.
    /// </summary>
    public List<NoteControllerBase> noteList = new List<NoteControllerBase>();
    public List<GameObject> effectList = new List<GameObject>();

    /// <summary>
    /// Listeners are cleared before being added because both controllers share these buttons. The
    /// controller enabled last owns each button with exactly one handler, and re-enabling adds no
    /// duplicates.
    /// </summary>
    void OnEnable()
    {
        uIController.Pause.GetComponent<Button>().onClick.RemoveAllListeners();
        uIController.Pause.GetComponent<Button>().onClick.AddListener(UI_PauseClick);
        uIController.Return.GetComponent<Button>().onClick.RemoveAllListeners();
        uIController.Return.GetComponent<Button>().onClick.AddListener(OnReturnGameMenuScenceClick);
        uIController.Play.GetComponent<Button>().onClick.RemoveAllListeners();
        uIController.Play.GetComponent<Button>().onClick.AddListener(OnResumeGameClickHandler);
        buttonjiaxue.GetComponent<Button>().onClick.RemoveAllListeners();
        buttonjiaxue.GetComponent<Button>().onClick.AddListener(jiamanxue);
        buttonjianxue.GetComponent<Button>().onClick.RemoveAllListeners();
        buttonjianxue.GetComponent<Button>().onClick.AddListener(jianxuewei0);
        CustomTouch.SwapeEventDispatcher += QuickSwipe;
        CustomTouch.DownEventDispatcher += OnTouchStart;

        // Must come before LoadSongAsset, which uses the config and music interface set here.
        _OnEnable();
        uIController.SetMainGameUI(true, true);
        // Max keeps a stored 0 or negative value at level 1.
        Level = Mathf.Max(1, PlayerPrefs.GetInt(UnlockedLevelKey, 1));
        LoadSongAsset();
    }

    void OnDisable()
    {
        CustomTouch.SwapeEventDispatcher -= QuickSwipe;
        CustomTouch.DownEventDispatcher -= OnTouchStart;
        _OnDisable();
    }

    void OnApplicationFocus(bool focus)
    {
        HasFocus = focus;
    }

    protected void _OnEnable()
    {
        // The synth becomes the music interface, and SetGameController sends its beat and end
        // callbacks to this controller.
        musicInterface = musicSynthController;
        musicInterface.SetGameController(this);
        expressionController.SetGameController(this);
        countDownNumber.gameController = this;
        InitConfig();
        mLife = INIT_LIFE;
    }

    protected void _OnDisable()
    {
        StopGame();
    }

    /// <summary>
    /// Virtual so a subclass can supply its own level table.
    /// </summary>
    public virtual void InitConfig()
    {
        config = new LevelConfig();
        config.InitConfig();
    }

    /// <summary>
    /// Stores the highest main-game level that may be played.
    /// </summary>
    public void SetAuthoritiesGamelevel(int level)
    {
        PlayerPrefs.SetInt(UnlockedLevelKey, level);
    }

    /// <summary>
    /// Copies the level's song and chart into place, then loads the level.
    /// </summary>
    public void LoadSongAsset()
    {
        // The song asset loads first, then the chart named by SmName, and only then LoadNextLevel
        // runs.
        LevelData levelData = config.GetLevelDataWitchLevel(Level);
        musicInterface.LoadSingleAsset(levelData.SongName, delegate
        {
            musicInterface.LoadSingleAsset(levelData.SmName, LoadNextLevel);
        });
    }

    public virtual void LoadNextLevel()
    {
        uIController.UpdateLevel(Level, 0);
        WaitLoadLevel(null);
    }

    /// <summary>
    /// Counts 3, 2, 1, then starts the game and calls loaded.
    /// </summary>
    public void WaitLoadLevel(Action loaded)
    {
        // Each call replaces the previous action, so only the latest caller's action runs after
        // the count.
        countDownNumber.action = delegate
        {
            StartGame();
            if (loaded != null)
            {
                loaded();
            }
        };
        countDownNumber.gameObject.SetActive(true);
    }

    public override void StartGame()
    {
        // Clears leftovers and resets score, hit data and hit states before play. SubmitScore(0)
        // then only refreshes the score text to "0".
        ClearAnyNoteList();
        ClearAnyEffectList();
        GameScore = 0;
        hitData = new HitData();
        Reset_PlayerCurrenthitState();
        IsGaming = true;
        SetTouchActive(true);
        SubmitScore(0);
        UpDate_Novice_Counts_ToatalLoopCount();
        peiJueController.Play_Monkey_qiehuan_Ani();
        // Rate 1 means normal speed. StartPlaySong only logs smPath and plays the level data it
        // looks up again by Level.
        StartPlaySong(config.GetLevelDataWitchLevel(Level).SmName, 1);
    }

    public override void StartPlaySong(string smPath, float rate)
    {
        Debug.Log("StartPlaySong level " + Level + " " + smPath);
        musicInterface.StartPlay(config.GetLevelDataWitchLevel(Level));
        musicInterface.SetCurrentSpeed(rate);
    }

    public override void StopGame()
    {
        IsGaming = false;
        musicInterface.StopPlay();
        ClearAnyNoteList();
        ClearAnyEffectList();
    }

    public void OnMusicStart()
    {
        // Counts the chart's thrown objects under the main-game level, so tutorial levels count
        // against the level they stand for.
        AchievementManager.GetInstance().ComputerThrowObjectCount(GetMainGameMusicLevel(), musicInterface.GetNoteData());
    }

    public void OnBeat(int wavIndex, int beatIndex, int beatValue, int nextBeatIndex, int nextBeatValue)
    {
        leftPlayer_AvatarController.PlayerIdle_Animation();
        rightPlayer_AvatarController.PlayerIdle_Animation();
        expressionController.StartCoroutine(expressionController.Set_player_emotion_Animation());
        // A beat value of 0 plays the monkey's diantou animation.
        if (beatValue == 0)
        {
            peiJueController.Play_Monkey_diantou_Ani();
        }
    }

    public virtual void OnHalfBeat(int wavIndex, int beatIndex, int value)
    {
        // 0 means nothing is thrown on this half beat.
        if (value == 0)
        {
            return;
        }
        // Example: 210311 decodes to left type 2, leap 1, fly 0, giving 1 + 3*0 = 1 beat. Right is
        // type 3, leap 1, fly 1, giving 1 + 3*1 = 4 beats. Either side is skipped when its type is
        // 0.
        BeatData beatData = AnalysisBeatValue(value);
        if (beatData.LeftBodyType != 0)
        {
            ThrowNote(beatData, beatData.LeftBodyType, GetbeatDataFlyTime(beatData.LeftLeapPosAndCount, beatData.LeftFlyTime), "left", wavIndex, beatIndex);
        }
        if (beatData.RightBodyType != 0)
        {
            ThrowNote(beatData, beatData.RightBodyType, GetbeatDataFlyTime(beatData.RightLeapPosAndCount, beatData.RightFlyTime), "right", wavIndex, beatIndex);
        }
        UpdateNoiceCount(beatData);
        peiJueController.Play_Monkey_touzhi_Ani();
    }

    /// <summary>
    /// A note from the pool, else a copy of its prefab, landing flyBeats beats from now.
    /// </summary>
    void ThrowNote(BeatData beatData, int type, int flyBeats, string side, int wavIndex, int halfBeatIndex)
    {
        // type indexes NotePrefabs, so it must be a filled slot (1 to 8 in the built scene).
        NoteControllerBase note = PoolMgr.Instance().GetNoteFromPool(type);
        if (note == null)
        {
            note = Instantiate(NotePrefabs[type]);
        }
        note.gameObject.SetActive(true);
        float beatTime = GetBeatTime();
        note.GOType = type;
        note.ThrowDirection = side;
        note.beatData = beatData;
        note.gameController = this;
        note.oneBeatTime = beatTime;
        // A wave has 8 half beats, and wavIndex counts from 1. Example with beatTime 0.5, wavIndex
        // 2, halfBeatIndex 3 and flyBeats 4: creation time is (8 + 3)*0.25 = 2.75 s and flight
        // time is 2 s. The note lands at 4.75 s, is accurate within 0.125 s, good within 0.25 s,
        // and has a deadline of 5.0 s.
        note.CreatTime = ((wavIndex - 1) * 8 + halfBeatIndex) * beatTime / 2;
        note.TotalflyingTime = flyBeats * beatTime;
        note.accurateBeatTime = note.CreatTime + note.TotalflyingTime;
        note.minAccutateBeatTime = beatTime / 4;
        note.minDeviationBeatTime = beatTime / 2;
        note.deadlineTime = note.accurateBeatTime + beatTime / 2;
        // Landing position in half beats. The example gives 3 + 8 = 11, which is wave 3, index 3.
        int landing = halfBeatIndex + flyBeats * 2;
        note.NotewavIndex = wavIndex + landing / 8;
        note.NoteIndex = landing % 8;
        note.PopulateInitialValues();
        noteList.Add(note);
        Debug.Log("Throw " + (GameConfig.PrefabEnum)type + " " + side + " lands at " + note.accurateBeatTime);
    }

    public virtual void OnMusicNextWave(List<Notes> notes, List<Notes> NextNotes)
    {
    }

    public virtual void OnMusicEnd()
    {
        // The score is saved before OnGameSuccess advances Level, so it is stored under the level
        // just played.
        MusicEndSaveScore();
        OnGameSuccess();
    }

    public virtual void MusicEndSaveScore()
    {
        ScoreManger.GetInstance().SaveScore(Level, GameScore);
        AchievementManager.GetInstance().SavaHitDats(Level, hitData);
        hitData.IsStageClear = true;
        Debug.Log("MusicEndSaveScore level " + Level + " score " + GameScore);
    }

    public override void OnGameSuccess()
    {
        peiJueController.Play_Monkey_shibai_Ani();
        DataServiceScore.getInstance().SaveScore(ScoreManger.GetInstance().GetToatalScore());
        // Advances and unlocks the next level while one exists. With 5 levels, finishing level 5
        // shows the leaderboard instead.
        if (Level < config.GetLevelCount())
        {
            Level++;
            SetAuthoritiesGamelevel(Level);
            LoadSongAsset();
        }
        else
        {
            LaunchLeardboard();
        }
    }

    /// <summary>
    /// Called each frame while life is 0 or less; acts once, while the game is on.
    /// </summary>
    public override void OnGameFailed()
    {
        // The IsGaming guard makes repeated calls after StopGame do nothing.
        if (!IsGaming)
        {
            return;
        }
        Debug.Log("OnGameFailed level " + Level);
        StopGame();
        peiJueController.Play_Monkey_shengli_Ani();
        // Opens the in-game menu. With life still at 0 or less, resuming from it restarts the
        // level.
        LaunchSettings();
    }

    public override void SubmitScore(int score)
    {
        // Scores add up; SubmitScore(0) only refreshes the text.
        GameScore += score;
        uIController.ScoreText.text = GameScore.ToString();
    }

    public override void LaunchLeardboard()
    {
        uIController.LeaderboardText.text = "Best " + DataServiceScore.getInstance().GetBestScore() + " Total " + ScoreManger.GetInstance().GetToatalScore();
        uIController.LeaderboardText.gameObject.SetActive(true);
        Debug.Log("Leaderboard " + uIController.LeaderboardText.text);
    }

    public override void LaunchSettings()
    {
        uIController.InGameMenu.SetActive(true);
    }

    /// <summary>
    /// Side 0 is the left avatar, 1 the right; animationNub is the hit state.
    /// </summary>
    public override void PlayPromptAnimation(int animationNub, int animNub)
    {
        // States 2 and 3 map to the small and big perfect animations; 4 and 5 to bomb and miss.
        // Other values play nothing.
        Player_AvatarContrillerBase avatar = Avatar(animNub);
        switch (animationNub)
        {
            case 1:
                avatar.Player_Good_Animation();
                break;
            case 2:
                avatar.player_Perfect_small_Animation();
                break;
            case 3:
                avatar.player_Perfect_Big_Animation();
                break;
            case 4:
                avatar.player_Bomo_small_Animation();
                break;
            case 5:
                avatar.player_Miss_Animation();
                break;
        }
    }

    Player_AvatarContrillerBase Avatar(int side)
    {
        return side == 0 ? leftPlayer_AvatarController : rightPlayer_AvatarController;
    }

    public override void PlayAudio(string audioName)
    {
        // Clips are matched by name, as built in GameScene; an unknown name only logs a warning.
        AudioClip clip = Array.Find(audioClips, c => c.name == audioName);
        if (clip == null)
        {
            Debug.LogWarning("PlayAudio no clip " + audioName);
            return;
        }
        audioSource.PlayOneShot(clip);
    }

    public void OnTouchStart(CustomFinger finger)
    {
        JudgeGesture(finger, false);
    }

    public void QuickSwipe(CustomFinger finger)
    {
        JudgeGesture(finger, true);
    }

    /// <summary>
    /// The side is the screen half where the finger started; the earliest unjudged note of that
    /// side is judged when it is within half a beat of landing.
    /// </summary>
    void JudgeGesture(CustomFinger finger, bool swipe)
    {
        // Decided by where the finger went down. With width 1080, x 270 is left and 810 is right.
        string side = finger.InitPosition.x < Screen.width / 2f ? "left" : "right";
        NoteControllerBase note = null;
        foreach (NoteControllerBase item in noteList)
        {
            // Picks the unhit note of that side with the smallest landing time; on a tie, the
            // first in the list wins because the comparison is strict.
            if (!item.isHit && item.ThrowDirection == side && (note == null || item.accurateBeatTime < note.accurateBeatTime))
            {
                note = item;
            }
        }
        // Absolute, so early and late touches count alike.
        float deviation = note == null ? float.MaxValue : Mathf.Abs(getCurrentPlayTime() - note.accurateBeatTime);
        // No note, or one more than half a beat away, plays the hit animation and changes neither
        // score nor life.
        if (note == null || deviation > note.minDeviationBeatTime)
        {
            Debug.Log((swipe ? "Swipe " : "Tap ") + side + " no note in reach");
            Avatar(side == "left" ? 0 : 1).player_Hit_Animation();
            return;
        }
        // A tap on a bomb or grenade within reach is state 4 whatever the deviation. A swipe on
        // one is timed like any note.
        bool bomb = note.GOType == (int)GameConfig.PrefabEnum.Bomb || note.GOType == (int)GameConfig.PrefabEnum.Grenade;
        if (!swipe && bomb)
        {
            JudgeNote(note, 4);
        }
        else if (deviation <= note.minAccutateBeatTime)
        {
            // Example with beatTime 0.5: a deviation of 0.1 is within 0.125, so accurate (tap 2,
            // swipe 3); 0.2 is good (1).
            JudgeNote(note, swipe ? 3 : 2);
        }
        else
        {
            JudgeNote(note, 1);
        }
    }

    /// <summary>
    /// Applies a hit state to a note: 1 good, 2 accurate tap, 3 accurate swipe, 4 tap on a bomb, 5
    /// missed.
    /// </summary>
    public void JudgeNote(NoteControllerBase note, int hitState)
    {
        int side = note.ThrowDirection == "left" ? 0 : 1;
        Debug.Log("Judge " + note.ThrowDirection + " " + (GameConfig.PrefabEnum)note.GOType + " hitState " + hitState);
        if (side == 0)
        {
            Leftplayer_Current_hitState = hitState;
        }
        else
        {
            Rightplayer_Current_hitState = hitState;
        }
        PlayPromptAnimation(hitState, side);
        NoviceGameController novice = this as NoviceGameController;
        // Accurate hits score 2, show the perfect effect, tell the tutorial, and return early, so
        // no life is lost.
        if (hitState == 2 || hitState == 3)
        {
            note.ChangeToAccuratePunch();
            SubmitScore(2);
            AddEffect(PerfectEffect, note);
            if (hitState == 2)
            {
                peiJueController.Play_Monkey_shengqi_Ani();
            }
            else
            {
                peiJueController.Play_Monkey_diaoya_Ani();
            }
            if (novice != null)
            {
                novice.Novice_UI_PerfectHit(note.NotewavIndex, note.NoteIndex);
            }
            OnAccurateHit();
            return;
        }
        // State 5 shows the miss effect and adds no score.
        if (hitState == 5)
        {
            AddEffect(MissEffect, note);
        }
        else
        {
            note.ChangeToNoneAccuratePunch();
            // State 1 adds 1 point; state 4 adds 0.
            SubmitScore(hitState == 1 ? 1 : 0);
            if (novice != null)
            {
                novice.Novice_UI_OtherHit();
            }
        }
        // States 4 and 5 each cost one life; a good hit costs none.
        if (hitState != 1)
        {
            mLife -= 1;
        }
    }

    void AddEffect(GameObject prefab, NoteControllerBase note)
    {
        // Spawned at the note's position and tracked so ClearAnyEffectList can remove it.
        GameObject effect = Instantiate(prefab);
        effect.transform.position = note.transform.position;
        effectList.Add(effect);
    }

    public void SetTouchActive(bool active)
    {
        // Turning the CustomTouch component on or off is how touch input starts and stops here.
        CustomTouch.enabled = active;
    }

    public void UI_PauseClick()
    {
        OnPauseGameClickHandler();
        // Scaled time stops while paused; RunUntil uses unscaled time, so simulated frames keep
        // running.
        Time.timeScale = 0;
        LaunchSettings();
    }

    public void OnPauseGameClickHandler()
    {
        musicInterface.PausePlay();
        SetTouchActive(false);
    }

    /// <summary>
    /// Hides the menu and counts 3, 2, 1; then the music goes on, or after a failure the level
    /// starts again with full life.
    /// </summary>
    public void OnResumeGameClickHandler()
    {
        uIController.InGameMenu.SetActive(false);
        // After a failure (life 0 or less), life is refilled and the level restarts; otherwise the
        // paused music resumes. Touch comes back in both cases.
        countDownNumber.action = delegate
        {
            if (mLife <= 0)
            {
                mLife = INIT_LIFE;
                StartGame();
            }
            else
            {
                musicInterface.Resume();
            }
            SetTouchActive(true);
        };
        countDownNumber.gameObject.SetActive(true);
    }

    public void OnReturnGameMenuScenceClick()
    {
        StopGame();
        // Restores normal time before the menu scene loads, since pausing set it to 0.
        Time.timeScale = 1;
        SceneManager.LoadScene("Menu");
    }

    public void jiamanxue()
    {
        mLife = INIT_LIFE;
    }

    public void jianxuewei0()
    {
        mLife = 0;
    }

    public void ClearAnyNoteList()
    {
        // Loops over a copy so Destroyself can change noteList without breaking the loop.
        foreach (NoteControllerBase note in noteList.ToArray())
        {
            note.Destroyself();
        }
        noteList.Clear();
    }

    public void ClearAnyEffectList()
    {
        foreach (GameObject effect in effectList)
        {
            // Unity-destroyed objects compare equal to null, so effects that already removed
            // themselves are skipped.
            if (effect != null)
            {
                Destroy(effect);
            }
        }
        effectList.Clear();
    }

    /// <summary>
    /// Level in the main game; in the tutorial, the main-game level that the level stands for.
    /// </summary>
    public int GetMainGameMusicLevel()
    {
        // Tutorial levels map to the main-game level given in their level data.
        if (this is NoviceGameController)
        {
            return config.GetLevelDataWitchLevel(Level).InMainGameLevel;
        }
        return Level;
    }

    public bool GetMusicPlaying()
    {
        return musicInterface.GetMusicPlaying();
    }

    public float getCurrentPlayTime()
    {
        return musicInterface.GetCurrentPlayTime();
    }

    public float GetBeatTime()
    {
        return musicInterface.GetBeatTime();
    }

    public void Reset_PlayerCurrenthitState()
    {
        Leftplayer_Current_hitState = 0;
        Rightplayer_Current_hitState = 0;
    }

    public virtual void Reset_NoviceUI()
    {
    }

    public virtual void Reset_NoviceGame_State()
    {
    }

    protected virtual void UpDate_Novice_Counts_ToatalLoopCount()
    {
    }

    public virtual void UpdateNoiceCount(BeatData beatData)
    {
    }

    public virtual void OnAccurateHit()
    {
    }

    /// <summary>
    /// Six decimal digits: left body type, leap, flight time, then the same for the right.
    /// </summary>
    public static BeatData AnalysisBeatValue(int value)
    {
        BeatData beatData = new BeatData();
        beatData.LeftBodyType = value / 100000 % 10;
        beatData.LeftLeapPosAndCount = value / 10000 % 10;
        beatData.LeftFlyTime = value / 1000 % 10;
        beatData.RightBodyType = value / 100 % 10;
        beatData.RightLeapPosAndCount = value / 10 % 10;
        beatData.RightFlyTime = value % 10;
        return beatData;
    }

    protected int GetbeatDataFlyTime(int LeapPosAndCount, int flytime)
    {
        // With leap 1, the flight is 1 + 3*flytime beats; otherwise it is flytime beats. For
        // example, (1, 2) gives 7 and (0, 2) gives 2.
        int NoNeedLeapFlyTime = 1;
        int beatTimer = 0;

        if (LeapPosAndCount == 1)
        {
            NoNeedLeapFlyTime = 3;

            beatTimer = 1 + NoNeedLeapFlyTime * flytime;
        }
        else
        {
            beatTimer = flytime;
        }
        return beatTimer;
    }
}
