using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;

/// <summary>
/// Holds the current stage's chart and its song. Songs are copied from the streaming assets to the
/// persistent data path; a chart is Songs/SmName/SmName.sm there, with #OFFSET, #BPMS (the first
/// tempo is used) and #NOTES: one row a half-beat, eight a bar, bars split by ',', ended by ';'.
/// </summary>
public class MapController : MonoBehaviour
{
    public AndroidAudioSource _nowPlaying;

    private NoteData currentStage;
    private float currentOffset;
    private float bpm = 120;
    private string musicName;

    void Awake()
    {
        _nowPlaying = new AndroidAudioSource();
    }

    /// <summary>
    /// Copies Songs/_AssetPath/ when it is not there yet, then calls _LoadComplete. A song that the
    /// streaming assets do not hold is an error, and _LoadComplete is not called.
    /// </summary>
    public void LoadSingleAsset(string _AssetPath, Action _LoadComplete)
    {
        string target = Path.Combine(Application.persistentDataPath, "Songs", _AssetPath);
        if (!Directory.Exists(target))
        {
            string source = Path.Combine(Application.streamingAssetsPath, "Songs", _AssetPath);
            if (!Directory.Exists(source))
            {
                Debug.LogError("LoadSingleAsset missing song " + source);
                return;
            }
            Directory.CreateDirectory(target);
            foreach (string file in Directory.GetFiles(source))
            {
                File.Copy(file, Path.Combine(target, Path.GetFileName(file)));
            }
        }
        if (_LoadComplete != null)
        {
            _LoadComplete();
        }
    }

    public void playSampleAudio(string songName, string smName)
    {
        string chart = File.ReadAllText(Application.persistentDataPath + "/Songs/" + smName + "/" + smName + ".sm");
        currentOffset = float.Parse(GetTag(chart, "#OFFSET:"), CultureInfo.InvariantCulture);
        string bpms = GetTag(chart, "#BPMS:").Split(',')[0];
        bpm = float.Parse(bpms.Substring(bpms.IndexOf('=') + 1), CultureInfo.InvariantCulture);

        currentStage = new NoteData();
        foreach (string bar in GetTag(chart, "#NOTES:").Split(','))
        {
            List<Notes> rows = new List<Notes>();
            foreach (string row in bar.Split(new[] { '\n', '\r' }, StringSplitOptions.RemoveEmptyEntries))
            {
                if (row.Trim().Length > 0)
                {
                    rows.Add(new Notes { NotesValue = row.Trim() });
                }
            }
            currentStage.bars.Add(rows);
        }

        musicName = songName;
        _nowPlaying.Load(songName);
        _nowPlaying.Play();
    }

    static string GetTag(string chart, string tag)
    {
        int start = chart.IndexOf(tag) + tag.Length;
        return chart.Substring(start, chart.IndexOf(';', start) - start).Trim();
    }

    public NoteData getCurrentStage()
    {
        return currentStage;
    }

    public float getCurrentOffset()
    {
        return currentOffset;
    }

    public float GetOneBeatTime()
    {
        return 60f / bpm;
    }

    public float getSongTimer()
    {
        return _nowPlaying.time;
    }

    public bool GetMusicPlaying()
    {
        return _nowPlaying.IsPlaying();
    }

    public string GetMusicName()
    {
        return musicName;
    }

    public void SetVolume(float volume)
    {
        _nowPlaying.SetVolume(volume);
    }

    public void PausePlay()
    {
        _nowPlaying.Pause();
    }

    public void ResumePlay()
    {
        _nowPlaying.Resume();
    }

    public void MusicStop()
    {
        _nowPlaying.Stop();
    }

    /// <summary>
    /// The phone's player has no pitch: 0 pauses, any other speed plays on.
    /// </summary>
    public void SetMusicPitch(float speed)
    {
        if (speed == 0)
        {
            _nowPlaying.Pause();
        }
        else
        {
            _nowPlaying.Resume();
        }
    }
}
