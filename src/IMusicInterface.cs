/*
 * Declares what the game asks of the music sequencer: start a LevelData's song and chart, add or
 * remove beat listeners, pause, resume, stop, step back and change speed, and read back play time,
 * beat length, offset, the chart and the MapController.
 */
using System;

/// <summary>
/// The music sequencer as the game calls it (MusicSynthController).
/// </summary>
public interface IMusicInterface
{
    void StartPlay(LevelData levelData);
    void AddBeatsListener(IMusicBeatsListener listener);
    void RemoveBeatsListener(IMusicBeatsListener listener);
    void SetBgmSMFile(string smPath);
    void PausePlay();
    void Resume();
    void StopPlay();
    string GetMusicName();
    float GetBeatTime();
    float GetCurrentPlayTime();
    void BackForSeconds();
    void SetCurrentSpeed(float speed);
    bool GetMusicPlaying();
    float GetMusicOffset();
    MapController GetMapcontroller();
    int GetTargetWaveIndex();
    int GetTargetHalfBeatIndex();
    void LoadSingleAsset(string _AssetPath, Action _LoadComplete);
    void SetGameController(IMusicBeatsListener gameController);
    NoteData GetNoteData();
}
