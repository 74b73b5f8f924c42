/*
 * Runs a beat clock over the stage's note bars, driven by the playing song's time. It reports each
 * half-beat, beat, upcoming pair of bars and the end of play to the listener held in
 * gameController. StartPlay starts the song through mapController, resets the bar and half-beat
 * cursors and fixes the length of one bar. Update then compares the current play time with
 * SongPlayTime plus Fl_TemTime on every frame. When that mark is reached, it moves the cursors and
 * calls HalfBeat. Pause, resume, stop and rewind act on mapController and on the same cursor
 * fields that Update reads.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MusicSynthController : MonoBehaviour, IMusicInterface
{
    public IMusicBeatsListener gameController;
    /// <summary>
    /// Set only in Awake from the object tagged MapController; if that lookup fails it stays null
    /// and every method that calls through it throws.
    /// </summary>
    private MapController mapController;

    #region PrivateAttribute

    private NoteData thisStage;
    /// <summary>
    /// Index into thisStage.bars; StartPlay and the rewind clamp both set it to 1, so bar 0 is
    /// never reported by Update.
    /// </summary>
    private int MusicWaveIndex;					//当前的小节
    /// <summary>
    /// Position of the next half-beat inside the current bar; it resets to 0 once it reaches the
    /// bar's row count.
    /// </summary>
    private int HalfBeatIndex;					//当前的半拍 每大节8个半拍
    private List<Notes> List_CurWave;			//当前的小节
    private float Fl_WavePastBtTime;			//从初始开始经过的时间
    /// <summary>
    /// Offset of the next half-beat from the current bar's start, e.g. with a 0.5 s beat and
    /// HalfBeatIndex 3 it is 0.25 * 3 = 0.75 s.
    /// </summary>
    private double Fl_TemTime;                  //一个小节后与当前时间偏移
    private bool IsPlayLastWav;					//是否进入最后一个小节
    private float fl_PlayOneBeatTime;			//每拍的时间
    private double SongStartTime;				//歌曲开始时间
    /// <summary>
    /// Start time of the current bar on the play clock, grown by one OneWaveSongTime per bar.
    /// </summary>
    private double SongPlayTime;				//歌曲开始时间偏移
    /// <summary>
    /// Length of one bar, e.g. 4 beats * 0.5 s = 2.0 s; fixed in StartPlay from the beat time at
    /// that moment.
    /// </summary>
    private double OneWaveSongTime;             //一个小节时间

    #endregion

    private bool Boo_IsPlaying = true;              //是否播放中
    private double WaveHaveBeatCount = 4;           //一个小节拥有几拍
    /// <summary>
    /// Number of bars BackForSeconds rewinds.
    /// </summary>
    private int BackForWave = 3;                    //歌曲获得选中后的开始流拍

    private void Awake()
    {
        var mapObj = GameObject.FindWithTag("MapController");
        if (mapObj != null)
        {
            mapController = mapObj.GetComponent<MapController>();
            if (mapController == null)
            {
                Debug.LogError("Cannot find 'MapController' script");
            }
        }
        else
        {
            Debug.LogError("Cannot find 'MapController' script");
        }
    }

    /// <summary>
    /// Resets the cursors so the first Update with a positive play time reports bar 1, half-beat 0,
    /// since SongPlayTime + Fl_TemTime is then 0; gameController is called without a null check, so
    /// it must be set before this runs.
    /// </summary>
    public void StartPlay(LevelData levelData)
    {
        mapController.playSampleAudio(levelData.SongName, levelData.SmName);
        mapController.SetVolume(levelData.Volume);

        MusicWaveIndex = 1;
        HalfBeatIndex = 0;
        SongPlayTime = 0;
        Fl_TemTime = 0;
        Fl_WavePastBtTime = mapController.getCurrentOffset();
        IsPlayLastWav = false;
        Boo_IsPlaying = true;
        thisStage = mapController.getCurrentStage();
        gameController.OnMusicStart();
        Debug.Log("Game Start");

        OneWaveSongTime = WaveHaveBeatCount * GetBeatTime();
    }

    private void Update()
    {
        //当前时间 - 开始时间  目前是 == Fl_WavePastBtTime 
        if (Boo_IsPlaying && GetCurrentPlayTime() > 0 && GetCurrentPlayTime() >= SongPlayTime + Fl_TemTime)
        {
            /* 遍历一个小节内的所有拍子， 遍历后 则换下一个小节*/
            if (thisStage.bars != null && MusicWaveIndex < thisStage.bars.Count)
            {
                //PLayIndex 跳转到下一个小节
                if (HalfBeatIndex >= thisStage.bars[MusicWaveIndex].Count)
                {
                    // With a 0.5 s beat and 8 rows, half-beats fall at 0, 0.25 … 1.75; at 2.0 the
                    // bar advances, SongPlayTime becomes 2.0 and half-beat 0 of the new bar is
                    // reported in this same frame.
                    MusicWaveIndex += 1;
                    HalfBeatIndex = 0;
                    SongPlayTime = SongPlayTime + OneWaveSongTime; //换算根据B小节来的拍子 4 = 1拍时间, OneWaveSongTime 是 = 一个小节
                    // Set once the last bar is entered; from then on Update polls whether the
                    // audio has stopped.
                    if (MusicWaveIndex >= thisStage.bars.Count - 1)
                    {
                        IsPlayLastWav = true;
                    }

                    //最后一拍结束
                    if (MusicWaveIndex >= thisStage.bars.Count)
                    {
                        // Past the final bar the cursor stays at Count, so the outer bounds check
                        // keeps later frames from reporting anything.
                        return;
                    }
                }

                List_CurWave = thisStage.bars[MusicWaveIndex];
                // An empty bar is skipped by exactly one step; an empty last bar ends the bars,
                // and the next bar is read without checking that it is also non-empty.
                if (List_CurWave != null && List_CurWave.Count <= 0)
                {
                    MusicWaveIndex = MusicWaveIndex + 1;
                    if (MusicWaveIndex >= thisStage.bars.Count)
                    {
                        return;
                    }
                    List_CurWave = thisStage.bars[MusicWaveIndex];
                }

                //播放索引
                HalfBeat();
                HalfBeatIndex += 1;
                // After reporting half-beat n the next mark is n + 1 half-beats after the bar
                // start, using the beat time read now rather than the one fixed in
                // OneWaveSongTime.
                Fl_TemTime = mapController.GetOneBeatTime() / 2 * HalfBeatIndex;
            }
        }

        //是否播放结束
        if (Boo_IsPlaying && IsPlayLastWav)
        {
            // End of play is taken from the audio stopping, not from the bar count; MusicPlayEnd
            // clears both flags, so it fires once.
            if (!mapController.GetMusicPlaying())
            {
                MusicPlayEnd();
            }
        }
    }

    private void HalfBeat()
    {
        // NotesValue is parsed with Int32.Parse, so a non-numeric entry throws FormatException
        // here.
        int notesValue = Int32.Parse(List_CurWave[HalfBeatIndex].NotesValue); //获取当前拍子值
        // Two half-beats per beat, so half-beats 0 to 7 map to beats 0 to 3; beat b is row b * 2.
        int curBeatIndex = HalfBeatIndex / 2;   //当前索引
        int curBeatIndexValue = Int32.Parse(List_CurWave[curBeatIndex * 2].NotesValue); //当前值的拍子

        //当前拍数的下一拍值
        int nextBeatIndex = (curBeatIndex + 1 <= 3) ? curBeatIndex + 1 : 0;
        //nextBeatIndexValue 如果下一个小节的第一个值
        int nextBeatIndexValue;
        if (curBeatIndex < 3)
        {
            nextBeatIndexValue = Int32.Parse(List_CurWave[nextBeatIndex * 2].NotesValue);
        }
        else
        {
            int nextWaveIndex = MusicWaveIndex + 1;
            if (nextWaveIndex < thisStage.bars.Count && thisStage.bars[nextWaveIndex].Count > 0)
            {
                nextBeatIndexValue = Int32.Parse(thisStage.bars[nextWaveIndex][0].NotesValue);
            }
            else
            {
                nextBeatIndexValue = 0;
            }
        }


        // Only even half-beats are beats, so OnBeat fires once per beat while OnHalfBeat fires on
        // every call.
        if (HalfBeatIndex % 2 == 0 && gameController != null)
        {
            /*  
			 * 当前小节
			 * 当前半拍
			 * 当前一拍的值
			 * 下一拍的序索引
			 * 下一拍的值
			 * */
            gameController.OnBeat(MusicWaveIndex, curBeatIndex, curBeatIndexValue, nextBeatIndex, nextBeatIndexValue);
        }

        if (gameController != null)
        {
            gameController.OnHalfBeat(MusicWaveIndex, HalfBeatIndex, notesValue);

            // Bars 1 and 2 are announced at the very first half-beat; after that, half-beat 7 of
            // each even bar announces the two bars after it, e.g. bar 2 announces bars 3 and 4,
            // with null for any bar past the end.
            if (MusicWaveIndex == 1 && HalfBeatIndex == 0)
            {
                gameController.OnMusicNextWave(thisStage.bars[MusicWaveIndex], thisStage.bars[MusicWaveIndex + 1]);
            }
            else if (MusicWaveIndex % 2 == 0 && HalfBeatIndex == 7)
            {
                int nextIndex1 = MusicWaveIndex + 1;
                int nextIndex2 = MusicWaveIndex + 2;
                List<Notes> n1 = null;
                List<Notes> n2 = null;
                if (nextIndex1 < thisStage.bars.Count)
                {
                    n1 = thisStage.bars[nextIndex1];
                }

                if (nextIndex2 < thisStage.bars.Count)
                {
                    n2 = thisStage.bars[nextIndex2];
                }

                gameController.OnMusicNextWave(n1, n2);
            }
        }
    }

    /// <summary>
    /// 播放结束
    /// </summary>
    void MusicPlayEnd()
    {
        Boo_IsPlaying = false;
        IsPlayLastWav = false;
        gameController.OnMusicEnd();
        Debug.Log("MusicPlayEnd");
    }

    #region 音效接口

    public void AddBeatsListener(IMusicBeatsListener listener)
    {
    }

    public void RemoveBeatsListener(IMusicBeatsListener listener)
    {
    }

    public void SetBgmSMFile(string smPath)
    {
    }

    void InitAtt()
    {
        MusicWaveIndex = 0;
    }

    public void PausePlay()
    {
        mapController.PausePlay();
        // Clearing the flag stops Update from advancing while the cursors keep their values, so
        // Resume continues from the same bar and half-beat.
        Boo_IsPlaying = false;
        Debug.Log("PausePlay");
    }

    public void Resume()
    {
        mapController.ResumePlay();
        Boo_IsPlaying = true;
        Debug.Log("Resume");
    }

    public void StopPlay()
    {
        mapController.MusicStop();
        // The cursors are left as they are; a later StartPlay resets them.
        Boo_IsPlaying = false;
        Debug.Log("StopPlay");
    }

    public string GetMusicName()
    {
        //返回正在播放的音乐
        return mapController.GetMusicName();
    }

    public float GetBeatTime()
    {
        return mapController.GetOneBeatTime();
    }

    /// <summary>
    /// 歌曲现在播放的时间
    /// </summary>
    /// <returns>The current play time.</returns>
    public float GetCurrentPlayTime()
    {
        // The clock that Update compares against SongPlayTime + Fl_TemTime.
        return mapController.getSongTimer() + GetMusicOffset();
    }

    //后退三小节
    public void BackForSeconds()
    {
        // With OneWaveSongTime 2.0 s this is 6.0 s; from audio time 10 s the song moves to 4 s and
        // the bar cursor moves back three, while HalfBeatIndex keeps its value.
        float backSecond = (float) (BackForWave * OneWaveSongTime);

        // Rewinding past the start clamps to time 0 and restarts from bar 1, where StartPlay
        // begins, and half-beat 0.
        if (mapController._nowPlaying.time - backSecond <= 0)
        {
            mapController._nowPlaying.time = 0;
            MusicWaveIndex = 1;
            HalfBeatIndex = 0;
        }
        else
        {
            mapController._nowPlaying.time -= backSecond;
            MusicWaveIndex = MusicWaveIndex - BackForWave;
        }

        SongPlayTime = SongPlayTime - backSecond > 0 ? SongPlayTime - backSecond : 0;
        // Rebuilding the offset from the kept HalfBeatIndex puts the next half-beat mark at the
        // same position inside the rewound bar.
        Fl_TemTime = HalfBeatIndex * GetBeatTime() / 2;
    }

    /* 设置当前歌曲的速度，0为暂停 */
    public void SetCurrentSpeed(float speed)
    {
        //音乐设置速度
        mapController.SetMusicPitch(speed);
    }

    public bool GetMusicPlaying()
    {
        return mapController.GetMusicPlaying();
    }

    public float GetMusicOffset()
    {
        return mapController.getCurrentOffset();
    }

    public MapController GetMapcontroller()
    {
        return mapController;
    }

    public int GetTargetWaveIndex()
    {
        return MusicWaveIndex;
    }

    /// <summary>
    /// After Update this points one past the half-beat just reported.
    /// </summary>
    public int GetTargetHalfBeatIndex()
    {
        return HalfBeatIndex;
    }

    public void LoadSingleAsset(string _AssetPath, Action _LoadComplete)
    {
        mapController.LoadSingleAsset(_AssetPath, _LoadComplete);
    }

    public void SetGameController(IMusicBeatsListener gameController)
    {
        this.gameController = gameController;
    }

    public NoteData GetNoteData()
    {
        return thisStage;
    }

    #endregion
}
