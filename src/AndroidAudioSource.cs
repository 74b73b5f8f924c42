/*
 * Wraps a Java plugin object for song playback on Android. The constructor creates the object only
 * when running on Android, and each other method calls a static method of the same name on it.
 * Load stops any current playback before loading the new file. The time property reads through
 * GetCurrentTime and writes through Seek.
 */
using UnityEngine;

public class AndroidAudioSource
{
    private AndroidJavaObject m_activity;

    public AndroidAudioSource()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            if (m_activity == null)
            {
                m_activity = new AndroidJavaObject("com.gamestar.nativesoundpool.UnityAndroidPlugin");
            }
        }
    }

    public void Load(string name)
    {
        if (IsPlaying())
        {
            Stop();
        }

        // For the name "Sugar" this gives persistentDataPath + "/Songs/Sugar/Sugar.ogg", so each
        // song needs its own folder named after the file.
        string path = Application.persistentDataPath + "/Songs/" + name + "/" + name + ".ogg";
        bool isLoadSuccess = m_activity.CallStatic<bool>("Load", path);

        Debug.Log("UnityAndroidPlugin Load() isLoadSuccess=" + isLoadSuccess);
        Debug.Log("UnityAndroidPlugin Load() " + path);
    }

    public void Play()
    {
        m_activity.CallStatic("Play");
    }

    public void Resume()
    {
        m_activity.CallStatic("Resume");
    }

    public void Pause()
    {
        m_activity.CallStatic("Pause");
    }

    public void Stop()
    {
        m_activity.CallStatic("Stop");
    }

    public void Seek(float s)
    {
        m_activity.CallStatic("Seek", s);
    }

    public float time
    {
        get { return GetCurrentTime(); }
        set { Seek(value); }
    }
    public float GetCurrentTime()
    {
        float t = m_activity.CallStatic<float>("GetCurrentTime");
        // Negative values from the plugin are reported as 0, so callers never see a time below
        // zero.
        if (t < 0)
        {
            return 0;
        }
        return t;
    }

    public bool IsPlaying()
    {
        return m_activity.CallStatic<bool>("IsPlaying");
    }

    public void SetVolume(float volume)
    {
        m_activity.CallStatic("SetVolume", volume);
    }
}
