/*
 * Records every callback a MusicSynthController sends to its listener as an event name stamped
 * with the song time, then compares those strings against Sugar's chart as frames advance.
 * StartSugar builds a scene, hides the tutorial, attaches a Recorder and copies Sugar into
 * persistent storage. It optionally rewrites the copied chart, and only then calls StartPlay with
 * level 1's data. The other tests drive MapController's song copying and chart parsing, and
 * AndroidAudioSource's clock, directly.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// Music sequencing (MusicSynthController on MapController), chart loading and song copying, and
/// the phone's audio source on the plugin stand-in. Sugar's chart: 120 bpm, a lead-in bar and three
/// bars; its silent song lasts 7 s.
/// </summary>
public class MusicTests
{
    class Recorder : IMusicBeatsListener
    {
        public readonly List<string> Events = new List<string>();
        public MusicSynthController Music;

        /// <summary>
        /// Times are formatted with the invariant culture so the decimal separator is always a dot,
        /// which the test later parses back the same way.
        /// </summary>
        void Add(string e) { Events.Add(e + " @" + Music.GetCurrentPlayTime().ToString("0.00", System.Globalization.CultureInfo.InvariantCulture)); }
        public void OnMusicStart() { Add("start"); }
        public void OnBeat(int wave, int beat, int beatValue, int nextBeat, int nextBeatValue) { Add("beat " + wave + "." + beat + "=" + beatValue + ">" + nextBeat + "=" + nextBeatValue); }
        public void OnHalfBeat(int wave, int halfBeat, int value) { Add("half " + wave + "." + halfBeat + "=" + value); }
        /// <summary>
        /// Find with an always-true predicate yields the first note or null, so "-" stands for a
        /// missing or empty list.
        /// </summary>
        public void OnMusicNextWave(List<Notes> notes, List<Notes> nextNotes) { Add("wave " + (notes?.Find(n => true)?.NotesValue ?? "-") + " " + (nextNotes?.Find(n => true)?.NotesValue ?? "-")); }
        public void OnMusicEnd() { Add("end"); }
    }

    static Recorder StartSugar(System.Func<string, string> chart = null)
    {
        GameScene scene = Helpers.Scene();
        scene.Tutorial.gameObject.SetActive(false);
        var recorder = new Recorder { Music = scene.Music };
        scene.Music.SetGameController(recorder);
        scene.Music.LoadSingleAsset("Sugar", null);
        // The chart is edited in its copied location after LoadSingleAsset and before StartPlay,
        // so the edit is already on disk when StartPlay runs.
        if (chart != null)
        {
            string sm = Path.Combine(Application.persistentDataPath, "Songs", "Sugar", "Sugar.sm");
            File.WriteAllText(sm, chart(File.ReadAllText(sm)));
        }
        var level = new LevelConfig();
        level.InitConfig();
        scene.Music.StartPlay(level.GetLevelDataWitchLevel(1));
        return recorder;
    }

    [Fact]
    public void BeatsAndBarsFollowTheSongClock()
    {
        Recorder recorder = StartSugar();
        Helpers.Frames(8);

        List<string> e = recorder.Events;
        Assert.Equal("start @0.00", e[0]);
        // Splitting on " @" drops the timestamp, so the six events after start are compared by
        // content only.
        Assert.Equal(new[] { "beat 1.0=102000>1=0", "half 1.0=102000", "wave 102000 000302", "half 1.1=0", "beat 1.1=0>2=502", "half 1.2=0" }, e.GetRange(1, 6).ConvertAll(x => x.Split(" @")[0]));
        foreach (string half in e.FindAll(x => x.StartsWith("half")))
        {
            string[] parts = half.Split(' ', '.', '=', '@');
            // A half beat's due time is ((wave - 1) * 8 + half) * 0.25 s, a quarter second at 120
            // bpm. For "half 2.4" that is 12 * 0.25 = 3.00, and the logged 3.02 lies in the
            // allowed range of 2.999 to 3.021.
            float due = ((int.Parse(parts[1]) - 1) * 8 + int.Parse(parts[2])) * 0.25f;
            Assert.InRange(float.Parse(half.Split('@')[1], System.Globalization.CultureInfo.InvariantCulture), due - 0.001f, due + 0.021f);
        }
        Assert.Contains("half 1.4=502 @1.02", e);
        Assert.Contains("half 2.4=402000 @3.02", e);
        // The last wave is reported with no following notes, which shows as "-".
        Assert.Contains("wave 000000 - @3.76", e);
        Assert.Equal(3 * 8, e.FindAll(x => x.StartsWith("half")).Count);
        Assert.Equal(3 * 4, e.FindAll(x => x.StartsWith("beat")).Count);
        // A beat's value is its bar's row beat * 2; after a bar's last beat, the next bar's first row.
        Assert.Equal(new[] { "beat 1.2=502>3=0", "beat 1.3=0>0=302", "beat 2.0=302>1=0", "beat 2.1=0>2=402000", "beat 2.2=402000>3=0", "beat 2.3=0>0=0", "beat 3.0=0>1=0", "beat 3.1=0>2=0", "beat 3.2=0>3=0", "beat 3.3=0>0=0" },
            e.FindAll(x => x.StartsWith("beat")).ConvertAll(x => x.Split(" @")[0]).GetRange(2, 10));
        Assert.Equal("end @7.00", e[e.Count - 1]);
        Assert.Single(e.FindAll(x => x.StartsWith("end")));

        // An empty last bar ends the bars; the end still comes when the song stops.
        recorder = StartSugar(sm => sm.TrimEnd().TrimEnd(';') + ",\n;\n");
        Helpers.Frames(8);
        Assert.Equal("end @7.00", recorder.Events[recorder.Events.Count - 1]);
    }

    [Fact]
    public void PauseResumeStopRewindAndSpeed()
    {
        Recorder recorder = StartSugar();
        IMusicInterface music = recorder.Music;
        Helpers.Frames(1.1f);
        music.PausePlay();
        int count = recorder.Events.Count;
        Helpers.Frames(1);
        Assert.Equal(count, recorder.Events.Count);
        Assert.False(music.GetMusicPlaying());

        music.Resume();
        Helpers.Frames(0.2f);
        // Half 1.5 is due at 5 * 0.25 = 1.25 s. After pausing at about 1.1 s, the first callback
        // after resuming comes at 1.26, so the song clock did not run during the pause.
        Assert.Equal("half 1.5=0 @1.26", recorder.Events[count]);

        music.SetCurrentSpeed(0);
        Assert.False(music.GetMusicPlaying());
        music.SetCurrentSpeed(1);
        Assert.True(music.GetMusicPlaying());

        Helpers.Frames(5.3f);
        Assert.Equal(4, music.GetTargetWaveIndex());
        music.BackForSeconds();
        Assert.Equal(1, music.GetTargetWaveIndex());
        Assert.InRange(music.GetCurrentPlayTime(), 0.5f, 0.7f);

        music.StopPlay();
        count = recorder.Events.Count;
        Helpers.Frames(8);
        // After StopPlay, eight seconds of frames bring no callback, not even the end event.
        Assert.Equal(count, recorder.Events.Count);
        Assert.False(music.GetMusicPlaying());

        // Rewinding within the first bars starts again from bar 1, which time 0 maps to.
        recorder = StartSugar();
        Helpers.Frames(1.1f);
        recorder.Music.BackForSeconds();
        count = recorder.Events.Count;
        Helpers.Frames(0.1f);
        Assert.StartsWith("beat 1.0=102000", recorder.Events[count]);
    }

    [Fact]
    public void MapControllerCopiesSongsAndReadsCharts()
    {
        GameScene scene = Helpers.Scene();
        int done = 0;
        string log = Helpers.Log(() => scene.Map.LoadSingleAsset("No Such Song", () => done++));
        // An unknown song logs an error and does not invoke the completion callback.
        Assert.Contains("Error: LoadSingleAsset missing song", log);
        Assert.Equal(0, done);

        scene.Map.LoadSingleAsset("Train02_2", () => done++);
        string chart = Path.Combine(Application.persistentDataPath, "Songs", "Train02_2", "Train02_2.sm");
        Assert.Equal(1, done);
        Assert.True(File.Exists(Path.ChangeExtension(chart, "ogg")));
        // The replacement chart has a 0.25 s offset and 150 bpm from beat 0, so one beat is 60 /
        // 150 = 0.4 s. Its bars split at the commas into 2, 3 and 1 rows.
        File.WriteAllText(chart, "#OFFSET:0.250;\n#BPMS:0.000=150.000,8.000=90.000;\n#NOTES:\n0\n0\n,\n102000\n000111\n0\n,\n0\n;\n");
        scene.Map.LoadSingleAsset("Train02_2", () => done++);
        Assert.Equal(2, done);

        scene.Map.playSampleAudio("Train02_2", "Train02_2");
        NoteData stage = scene.Map.getCurrentStage();
        // These values match the edited text, so the second load left the already copied chart as
        // written.
        Assert.Equal(0.25f, scene.Map.getCurrentOffset());
        Assert.Equal(0.4f, scene.Map.GetOneBeatTime(), 3);
        Assert.Equal(new[] { 2, 3, 1 }, stage.bars.ConvertAll(b => b.Count));
        Assert.Equal("000111", stage.bars[1][1].NotesValue);
        Assert.True(scene.Map.GetMusicPlaying());
        Assert.Equal("Train02_2", scene.Map.GetMusicName());
    }

    [Fact]
    public void AndroidAudioSourcePlaysOnThePlugin()
    {
        GameScene scene = Helpers.Scene();
        scene.Map.LoadSingleAsset("Sugar", null);
        scene.Music.gameObject.SetActive(false);
        var audio = new AndroidAudioSource();

        Assert.Contains("isLoadSuccess=False", Helpers.Log(() => audio.Load("Missing")));
        Assert.Contains("isLoadSuccess=True", Helpers.Log(() => audio.Load("Sugar")));
        Assert.False(audio.IsPlaying());
        audio.Play();
        Helpers.Frames(1);
        Assert.Equal(1f, audio.time, 3);
        audio.Pause();
        Helpers.Frames(1);
        Assert.False(audio.IsPlaying());
        Assert.Equal(1f, audio.time, 3);
        audio.Resume();
        // This jumps to 6.5 s of the 7 s song. It is still playing 0.4 s later; 0.2 s more carries
        // it past the end, where it stops with its time held at 7.
        audio.time = 6.5f;
        Helpers.Frames(0.4f);
        Assert.True(audio.IsPlaying());
        Helpers.Frames(0.2f);
        Assert.False(audio.IsPlaying());
        Assert.Equal(7f, audio.GetCurrentTime(), 2);
        audio.Stop();
        Assert.Equal(0f, audio.time);
    }
}
