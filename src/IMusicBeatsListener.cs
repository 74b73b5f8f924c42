using System.Collections.Generic;

/// <summary>
/// What MusicSynthController tells the game as the song plays.
/// </summary>
public interface IMusicBeatsListener
{
    void OnMusicStart();

    void OnBeat(int wavIndex, int beatIndex, int beatValue, int nextBeatIndex, int nextBeatValue);

    void OnHalfBeat(int wavIndex, int halfBeatIndex, int value);

    void OnMusicNextWave(List<Notes> notes, List<Notes> NextNotes);

    void OnMusicEnd();
}
