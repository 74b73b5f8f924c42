/*
 * Runs the tutorial levels on top of GameController. Each level must be cleared a set number of
 * times, and a set completes once the perfect-hit count reaches the level's cell count. Hits
 * arrive through OnAccurateHit and cells are counted per beat in UpdateNoiceCount. Finishing the
 * sets, or the song on a non-looping level, raises Level and hands control to
 * NoviceEvaluateController, whose button then calls LevelUpgrade to load the next song. Wave
 * callbacks fill beatDatas and colour ImageEffect's eight beat slots, and hint images are placed
 * over those slots on hits. After the last level, or on skip, EndNoviceMode switches to the main
 * game controller and disables this one.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Firebase.Analytics;

public class NoviceGameController : GameController
{
    public NoviceEvaluateController noviceEvaluateController;

    public ImageEffect imageEffect;

    public RectTransform Firstchide;
    public RectTransform Thefifthchide;

    public Image HintInformation;

    public Sprite perfect_sprite;
    public Sprite Normal_sprite;

    /// <summary>
    /// Parsed beats of every wave received since the last reset, in arrival order; the look-back
    /// helpers index into it.
    /// </summary>
    List<BeatData> beatDatas = new List<BeatData>();

    /// <summary>
    /// Pixel span of one row of hint positions; InitPostion is the x of its left edge. Both are
    /// used by Novice_UI_OtherHit.
    /// </summary>
    float WaveWidth = 560;

    float InitPostion = 40;

    /// <summary>
    /// Index of the wave currently playing; -1 means no wave has arrived since the level started or
    /// the song ended.
    /// </summary>
    float m_Index = -1;


    /// <summary>
    /// Hand-cells seen in the current set; it wraps to 1 once it passes the level's UnitCellCount.
    /// </summary>
    int cellCounts = 0;

    float WaveTime = 0;

    bool mAutoLoopOn = true;//音乐循环播放标志，默认为true

    /// <summary>
    /// Sets finished in the current level; ToatalLoopCount holds how many the level requires.
    /// </summary>
    int loopCount;

    int ToatalLoopCount;

    /// <summary>
    /// Which of the eight ImageEffect images pulses next, kept in the range 0 to 7.
    /// </summary>
    int CurImaeIndex;

    //记录当前循环中的命中数，左手与右手命中都会将此变量加1
    int PerfetHitCount;

    /// <summary>
    /// Completion callback stored by LevelUpgrade and run from LoadNextLevel once the song has
    /// loaded.
    /// </summary>
    public System.Action LoadedHandler;


    /// <summary>
    /// Grants level 1 access and shows the full novice UI.
    /// </summary>
    public override void Reset_NoviceUI()
    {
        SetAuthoritiesGamelevel(1);
        uIController.SetNoviceGameUI(true, true, true, true);
    }

    /// <summary>
    /// Returns every counter to its start value before the tutorial begins. The evaluate controller
    /// must be initialised before its UI call, because the UI call uses the uIController and groups
    /// set up by the init.
    /// </summary>
    public override void Reset_NoviceGame_State()
    {
        beatDatas.Clear();
        cellCounts = 0;
        WaveTime = 0;
        WaveWidth = 560;
        InitPostion = 40;
        m_Index = -1;

        loopCount = 0;
        ToatalLoopCount = 0;
        mAutoLoopOn = true;

        PerfetHitCount = 0;
        CurImaeIndex = 0;

        noviceEvaluateController.init_NoviceEvaluate_state();
        noviceEvaluateController.init_NoviceEvaluateUI_State();
    }

    /// <summary>
    /// Touch is switched off before the reset so no input lands while the first card is shown. Each
    /// button's listeners are cleared before adding, so re-enabling does not stack handlers.
    /// </summary>
    void OnEnable()
    {
        FirebaseAnalytics.SetCurrentScreen("Novice", "NoviceGameController");
        _OnEnable();
        SetTouchActive(false);
        Reset_NoviceGame_State();
        Reset_NoviceUI();


        uIController.Skip.GetComponent<Button>().onClick.RemoveAllListeners();
        uIController.Skip.GetComponent<Button>().onClick.AddListener(SkipNoviceMode);

        uIController.Pause.GetComponent<Button>().onClick.RemoveAllListeners();
        uIController.Pause.GetComponent<Button>().onClick.AddListener(UI_PauseClick);

        uIController.Return.GetComponent<Button>().onClick.RemoveAllListeners();
        uIController.Return.GetComponent<Button>().onClick.AddListener(OnReturnGameMenuScenceClick);

        uIController.Play.GetComponent<Button>().onClick.RemoveAllListeners();
        uIController.Play.GetComponent<Button>().onClick.AddListener(OnResumeGameClickHandler);

        // Subscribed here and removed in OnDisable, which also runs when EndNoviceMode deactivates
        // this object.
        CustomTouch.SwapeEventDispatcher += QuickSwipe;
        CustomTouch.DownEventDispatcher += OnTouchStart;

        // The preference is written as soon as the tutorial opens, as well as when the last level
        // ends.
        PlayerPrefs.SetString("isPassNoviceEvaluate", "true");

        buttonjiaxue.GetComponent<Button>().onClick.RemoveAllListeners();
        buttonjiaxue.GetComponent<Button>().onClick.AddListener(jiamanxue);

        buttonjianxue.GetComponent<Button>().onClick.RemoveAllListeners();
        buttonjianxue.GetComponent<Button>().onClick.AddListener(jianxuewei0);

    }

    void OnDisable()
    {
        CustomTouch.SwapeEventDispatcher -= QuickSwipe;
        CustomTouch.DownEventDispatcher -= OnTouchStart;
        _OnDisable();
    }

    /// <summary>
    /// Counts a perfect hit; when the count equals the level's UnitCellCount, a set is complete.
    /// Example: with UnitCellCount 4 and ToatalLoopCount 3, the fourth hit makes loopCount 1 and
    /// shows "2 more sets". After the third set nothing remains, so Level rises, looping stops,
    /// play pauses and the next step loads one second later.
    /// </summary>
    void OnPerfecthit()
    {
        PerfetHitCount++;
        Debug.LogError("PerfetHitCount " + PerfetHitCount + "loopCount " + loopCount + "Level " + Level);

        if (Level <= config.GetLevelCount())
        {
            if (PerfetHitCount == config.GetLevelDataWitchLevel(Level).UnitCellCount)
            {
                loopCount++;

                if (ToatalLoopCount - loopCount > 0)
                {
                    if (loopCount == 0)
                    {
                        uIController.Countstext.text = string.Empty;
                    }
                    else
                    {
                        UpDate_Novice_Counts_ToatalLoopCount();
                    }
                }
                else
                {
                    uIController.Countstext.text = string.Empty;
                    Level++;
                    loopCount = 0;
                    // With auto loop off, OnMusicEnd only resets the wave index when the paused
                    // song ends, so the level is neither restarted nor advanced a second time.
                    mAutoLoopOn = false;
                    OnPauseGameClickHandler();

                    // Checks the level just entered; for a non-looping level the novice UI is
                    // trimmed, with its second flag off from level 4 upward.
                    if (!config.GetLevelDataWitchLevel(Level).isLoop)
                    {
                        if (Level >= 4)
                        {
                            uIController.SetNoviceGameUI(true, false, false, false);
                        }
                        else
                        {
                            uIController.SetNoviceGameUI(true, true, false, false);
                        }
                    }

                    // Invoked by name after one second; EndNoviceMode cancels it if the tutorial
                    // is left first.
                    Invoke("WaitToLoadNextLevel", 1);
                }
            }
        }
    }

    /// <summary>
    /// Shows the remaining sets: 3 required with 1 done gives "2 more sets". With none left it
    /// clears the text and calls imageEffect.setspritenormal.
    /// </summary>
    protected override void UpDate_Novice_Counts_ToatalLoopCount()
    {
        if (ToatalLoopCount - loopCount > 0)
        {
            uIController.Countstext.text = (ToatalLoopCount - loopCount) + " more sets";
        }
        else
        {
            uIController.Countstext.text = string.Empty;

            imageEffect.setspritenormal();
        }
    }

    /// <summary>
    /// On the last configured level the evaluate card is reopened through
    /// init_NoviceEvaluateUI_State, which also advances its step; otherwise the next guide card is
    /// shown for the new Level.
    /// </summary>
    void WaitToLoadNextLevel()
    {
        if (Level == config.GetLevelCount())
        {
            noviceEvaluateController.init_NoviceEvaluateUI_State();
        }
        else
        {
            noviceEvaluateController.LoadNextlevelOrShowNextGuide(null, Level);
        }
    }

    /// <summary>
    /// Prepares and loads the song for the current Level. It stops playback, resets every per-level
    /// counter and the beat history, and clears notes and effects before LoadSongAsset runs. The
    /// callback is kept in LoadedHandler for LoadNextLevel.
    /// </summary>
    public void LevelUpgrade(System.Action actionCallback = null)
    {
        // ToatalLoopCount takes the level's required set count; loopCount is zeroed again below.
        loopCount = config.GetLevelDataWitchLevel(Level).UnitCount;
        ToatalLoopCount = config.GetLevelDataWitchLevel(Level).UnitCount;

        musicInterface.StopPlay();
        IsGaming = false;
        mAutoLoopOn = true;

        beatDatas.Clear();
        m_Index = -1;

        loopCount = 0;
        CurImaeIndex = 0;
        PerfetHitCount = 0;
        cellCounts = 0;

        ClearAnyNoteList();
        ClearAnyEffectList();
        // Non-looping levels play with the main game UI shown and the level display set to 1, 0.
        if (!config.GetLevelDataWitchLevel(Level).isLoop)
        {
            uIController.SetMainGameUI(true, true);
            uIController.SetNoviceGameUI(false, false, false, true);
            uIController.UpdateLevel(1, 0);
        }

        LoadedHandler = actionCallback;

        LoadSongAsset();

    }

    /// <summary>
    /// Runs the stored LevelUpgrade callback once WaitLoadLevel calls back; with no callback
    /// stored, nothing extra happens.
    /// </summary>
    public override void LoadNextLevel()
    {
        WaitLoadLevel(delegate
        {
            if (LoadedHandler != null)
            {
                LoadedHandler();
            }
        });
    }

    /// <summary>
    /// Reacts to the song finishing only while auto loop is on. Before the last level, a
    /// non-looping level saves its score and moves straight to the next step without OnPerfecthit's
    /// one-second delay, while a looping level starts over. On the last level the tutorial is
    /// cleared and the score saved.
    /// </summary>
    public override void OnMusicEnd()
    {
        // The next song starts from wave 0, because OnMusicNextWave increments this before use.
        m_Index = -1;

        if (mAutoLoopOn)
        {
            if (Level < config.GetLevelCount())
            {
                if (!config.GetLevelDataWitchLevel(Level).isLoop)
                {
                    MusicEndSaveScore();
                    uIController.Countstext.text = string.Empty;
                    Level++;
                    loopCount = 0;
                    mAutoLoopOn = false;
                    OnPauseGameClickHandler();

                    WaitToLoadNextLevel();
                }
                else
                {
                    //重头做一次
                    StartGame();
                }
            }
            else
            {
                PlayerPrefs.SetString("isPassNoviceEvaluate", "true");

                NoviceStageClear();

                MusicEndSaveScore();
            }
        }
    }

    /// <summary>
    /// Grants level 4 access, pins Level to the final level and leaves the tutorial.
    /// </summary>
    void NoviceStageClear()
    {
        SetAuthoritiesGamelevel(4);
        Level = config.GetLevelCount();
        IsGaming = false;
        musicInterface.StopPlay();       
        EndNoviceMode();
        ClearAnyNoteList();
        ClearAnyEffectList();
    }

    /// <summary>
    /// Stores the score and hit data under the main game's music level, then marks the hit data as
    /// stage cleared.
    /// </summary>
    public override void MusicEndSaveScore()
    {
        ScoreManger.GetInstance().SaveScore(GetMainGameMusicLevel(), GameScore);
        AchievementManager.GetInstance().SavaHitDats(GetMainGameMusicLevel(), hitData);
        hitData.IsStageClear = true;
        Debug.Log("MusicEndSaveScore________" + AchievementManager.GetInstance().HitDatas.Count);
    }

    public override void OnAccurateHit()
    {
        OnPerfecthit();
    }

    /// <summary>
    /// Logs the skip with an incremented skip counter, clears saved scores, grants only level 1
    /// access and leaves the tutorial.
    /// </summary>
    void SkipNoviceMode()
    {
        FirebaseAnalytics.LogEvent("Skip", new Parameter[]
        {
            new Parameter("SkipCount",(++FirebaseAnalyticsCount.GetInstance().Analytics_Skip_Count).ToString())
        });

        SetTouchActive(false);
        ScoreManger.GetInstance().Clear();
        SetAuthoritiesGamelevel(1);
        EndNoviceMode();
    }

    /// <summary>
    /// Cancelling the pending WaitToLoadNextLevel keeps a delayed card from opening after leaving.
    /// The main game controller is activated before this object is deactivated, and deactivation
    /// runs OnDisable, which drops the touch subscriptions.
    /// </summary>
    void EndNoviceMode()
    {
        CancelInvoke("WaitToLoadNextLevel");
        noviceEvaluateController.EvaluateAnimation.Play(noviceEvaluateController.EvaluateMoveAniamtionbackward);        
        ClearAnyNoteList();
        ClearAnyEffectList();
        OnPauseGameClickHandler();     
        uIController.SetNoviceGameUI(false, false, false, true);      
        mainGameController.gameObject.SetActive(true);        
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Pulses one image on every second half beat, stepping through eight images: beatIndex 0, 2
    /// and so on up to 14 pulse images 0 to 7, and 16 wraps back to image 0.
    /// </summary>
    public override void OnHalfBeat(int wavIndex, int beatIndex, int value)
    {
        base.OnHalfBeat(wavIndex, beatIndex, value);

        if (beatIndex % 2 == 0)
        {
            imageEffect.EnlargeEffectFunc(CurImaeIndex);
            CurImaeIndex++;
            CurImaeIndex %= 8;
        }
    }

    /// <summary>
    /// Parses every second note of the current and next waves into beatDatas and colours the
    /// matching slot. Current-wave notes map to slot a/2 and next-wave notes to a/2 + 4, so with
    /// eight notes each the slots are 0 to 3 and 4 to 7. Each slot's colour depends on whether an
    /// earlier beat lands on it.
    /// </summary>
    public override void OnMusicNextWave(List<Notes> notes, List<Notes> NextNotes)
    {
        if (notes != null)
        {
            for (int a = 0; a < notes.Count; a += 2)
            {
                beatDatas.Add(GameController.AnalysisBeatValue(int.Parse(notes[a].NotesValue)));
                imageEffect.SetNoviceColor(a / 2, GetCurBeatIsHit(beatDatas.Count - 1), GetCurBeatHitState(beatDatas.Count - 1));
            }
        }

        if (NextNotes != null)
        {
            for (int a = 0; a < NextNotes.Count; a += 2)
            {
                beatDatas.Add(GameController.AnalysisBeatValue(int.Parse(NextNotes[a].NotesValue)));
                imageEffect.SetNoviceColor(a / 2 + 4, GetCurBeatIsHit(beatDatas.Count - 1), GetCurBeatHitState(beatDatas.Count - 1));
            }
        }

        // Marks one more wave as started; Novice_UI_OtherHit uses it to find the wave's start
        // time.
        m_Index++;
    }

    /// <summary>
    /// Looks back up to 20 entries before _Index. An entry a places back counts if either hand's
    /// fly time, from GetbeatDataFlyTime, equals a, meaning that beat lands on _Index. Example: a
    /// left fly time of 2 on entry 3 makes index 5 a hit. Index 0 has no history and returns false.
    /// </summary>
    bool GetCurBeatIsHit(int _Index)
    {
        for (int a = 1; a <= 20 && _Index > 0; a++)
        {
            _Index--;

            if (beatDatas[_Index].LeftBodyType > 0)
            {
                if (GetbeatDataFlyTime(beatDatas[_Index].LeftLeapPosAndCount, beatDatas[_Index].LeftFlyTime) == a)
                {
                    return true;
                }
            }

            if (beatDatas[_Index].RightBodyType > 0)
            {
                if (GetbeatDataFlyTime(beatDatas[_Index].RightLeapPosAndCount, beatDatas[_Index].RightFlyTime) == a)
                {
                    return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Uses the same look-back as GetCurBeatIsHit to name which hands land. It returns "left" or
    /// "Right" for a one-handed beat, "leftAndRight" if either hand of a two-handed beat lands, and
    /// "_null" otherwise. The nearest matching entry wins.
    /// </summary>
    string GetCurBeatHitState(int _Index)
    {
        for (int a = 1; a <= 20 && _Index > 0; a++)
        {
            _Index--;

            if (beatDatas[_Index].RightBodyType == 0 && beatDatas[_Index].LeftBodyType > 0)
            {
                if (GetbeatDataFlyTime(beatDatas[_Index].LeftLeapPosAndCount, beatDatas[_Index].LeftFlyTime) == a)
                {
                    return "left";
                }
            }

            if (beatDatas[_Index].LeftBodyType == 0 && beatDatas[_Index].RightBodyType > 0)
            {
                if (GetbeatDataFlyTime(beatDatas[_Index].RightLeapPosAndCount, beatDatas[_Index].RightFlyTime) == a)
                {
                    return "Right";
                }
            }

            if (beatDatas[_Index].LeftBodyType > 0 && beatDatas[_Index].RightBodyType > 0)
            {
                if (GetbeatDataFlyTime(beatDatas[_Index].LeftLeapPosAndCount, beatDatas[_Index].LeftFlyTime) == a
                    || GetbeatDataFlyTime(beatDatas[_Index].RightLeapPosAndCount, beatDatas[_Index].RightFlyTime) == a)
                {
                    return "leftAndRight";
                }
            }
        }

        return "_null";
    }

    /// <summary>
    /// Places a perfect hint over slot _Index / 2. Its x comes from that ImageEffect image and its
    /// y from the first row for odd wave indices or the fifth-slot row for even ones. Nothing is
    /// drawn while the novice background is hidden.
    /// </summary>
    public void Novice_UI_PerfectHit(int NotewavIndex, int _Index)
    {
        if (!uIController.NoviceBG.activeSelf)
        {
            return;
        }

        int BeatData_Index = _Index / 2;

        Image HintImage = Instantiate(HintInformation);

        // SetParent keeps world position by default, which can change local scale, so the scale is
        // reset to one next.
        HintImage.rectTransform.SetParent(uIController.NoviceBG.GetComponent<RectTransform>());

        HintImage.rectTransform.localScale = Vector3.one;

        HintImage.sprite = perfect_sprite;

        Vector3 ve = Firstchide.anchoredPosition3D;

        if (NotewavIndex % 2 != 0)
        {
            ve = new Vector3(imageEffect.MyAniamtion[BeatData_Index].GetComponent<RectTransform>().anchoredPosition3D.x, Firstchide.anchoredPosition3D.y, Firstchide.anchoredPosition3D.z);
        }
        else
        {
            ve = new Vector3(imageEffect.MyAniamtion[BeatData_Index].GetComponent<RectTransform>().anchoredPosition3D.x, Thefifthchide.anchoredPosition3D.y, Thefifthchide.anchoredPosition3D.z);
        }

        HintImage.rectTransform.anchoredPosition3D = ve;
    }

    /// <summary>
    /// Places a normal hint at the point of the current wave that playback has reached. It skips
    /// when the background is hidden or music is stopped.
    /// </summary>
    public void Novice_UI_OtherHit()
    {
        if (!uIController.NoviceBG.activeSelf)
        {
            return;
        }

        if (!GetMusicPlaying())
        {
            return;
        }

        // One wave spans eight beats. WaveProgress is how far playback is into the current wave,
        // from 0 to 1.
        WaveTime = musicInterface.GetBeatTime() * 8;

        // Playback time shifted by the music offset; subtracting m_Index wave lengths leaves the
        // time into the current wave. Example: a beat time of 0.5 s gives a WaveTime of 4 s, so 9
        // s into wave 2 gives a progress of 0.25.
        float TimeIndex = getCurrentPlayTime() + musicInterface.GetMusicOffset();

        float WavePastTime = TimeIndex - m_Index * WaveTime;

        float WaveProgress = WavePastTime / WaveTime;

        Image HintImage = Instantiate(HintInformation);

        HintImage.rectTransform.SetParent(uIController.NoviceBG.GetComponent<RectTransform>());

        HintImage.rectTransform.localScale = Vector3.one;

        HintImage.sprite = Normal_sprite;

        Vector3 ve = Firstchide.anchoredPosition3D;

        float Index_X;

        // The first half of a wave maps to the upper row and the second half to the lower one. For
        // example, with WaveProgress = 0.25 the x is 0.25/0.5·560 + 40 = 320. The cut at 0.4375
        // instead of 0.5 sends the last eighth to the lower row.
        if (WaveProgress <= 0.4375f)
        {
            Index_X = WaveProgress / 0.5f * WaveWidth + InitPostion;
            ve = new Vector3(Index_X, Firstchide.anchoredPosition3D.y, Firstchide.anchoredPosition3D.z);
        }
        else
        {
            // A progress of 0.75 gives x = 320 on the lower row. Between 0.4375 and 0.5, x falls
            // below InitPostion: 0.45 gives -16.
            Index_X = (WaveProgress - 0.5f) / 0.5f * WaveWidth + InitPostion;
            ve = new Vector3(Index_X, Thefifthchide.anchoredPosition3D.y, Thefifthchide.anchoredPosition3D.z);
        }

        HintImage.rectTransform.anchoredPosition3D = ve;
    }

    /// <summary>
    /// Builds the tutorial's level table and reads the current Level's required set count.
    /// </summary>
    public override void InitConfig()
    {
        config = new NoviceLevelConfig();
        config.InitConfig();
        ToatalLoopCount = config.GetLevelDataWitchLevel(Level).UnitCount;
    }

    /// <summary>
    /// Counts one cell per hand that has a body type. When the count passes UnitCellCount a new set
    /// begins, so it restarts at 1 and the perfect-hit count is cleared. Example with UnitCellCount
    /// 4: two two-handed beats reach 4, and the next hand makes 5, which wraps to 1.
    /// </summary>
    public override void UpdateNoiceCount(BeatData beatData)
    {
        if (beatData.LeftBodyType != 0)
        {
            cellCounts++;

            if (Level <= config.GetLevelCount())
            {
                if (cellCounts > config.GetLevelDataWitchLevel(Level).UnitCellCount)
                {
                    cellCounts = 1;
                    PerfetHitCount = 0;
                }
            }
        }

        if (beatData.RightBodyType != 0)
        {
            cellCounts++;

            if (Level <= config.GetLevelCount())
            {
                if (cellCounts > config.GetLevelDataWitchLevel(Level).UnitCellCount)
                {
                    cellCounts = 1;
                    PerfetHitCount = 0;
                }
            }
        }
    }
}
