// Stand-in for the phone's native sound-pool plugin (com.gamestar.nativesoundpool.UnityAndroidPlugin)
// reached through the engine's AndroidJavaObject. Nothing is heard: Load reads the song's length
// with NVorbis, and the play position moves on with the engine's unscaled simulated time.
using System;
using System.IO;
using NVorbis;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        static float length, position, playedFrom;
        static bool playing;

        /// <summary>
        /// className and args are ignored, where Unity creates an instance of that Java class;
        /// every instance shares the one static player above.
        /// </summary>
        public AndroidJavaObject(string className, params object[] args) { }

        /// <summary>A new phone: nothing loaded.</summary>
        internal static void ResetPlugin()
        {
            length = position = playedFrom = 0;
            playing = false;
        }

        static float Current
        {
            get { return playing ? Math.Min(length, position + Time.unscaledTime - playedFrom) : position; }
        }

        public void CallStatic(string methodName, params object[] args)
        {
            // A method name not listed here does nothing, where Unity would call the Java method
            // of that name.
            switch (methodName)
            {
                case "Play":
                case "Resume":
                    if (!playing && position < length) { playing = true; playedFrom = Time.unscaledTime; }
                    break;
                case "Pause":
                    position = Current;
                    playing = false;
                    break;
                case "Stop":
                    playing = false;
                    position = 0;
                    break;
                case "Seek":
                    position = Math.Max(0, Math.Min(length, Convert.ToSingle(args[0])));
                    playedFrom = Time.unscaledTime;
                    break;
            }
        }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            object result = null;
            switch (methodName)
            {
                case "Load":
                    CallStatic("Stop");
                    length = 0;
                    if (File.Exists((string)args[0]))
                        using (var reader = new VorbisReader((string)args[0]))
                            length = (float)reader.TotalTime.TotalSeconds;
                    result = length > 0;
                    break;
                case "GetCurrentTime":
                    result = Current;
                    break;
                case "IsPlaying":
                    if (playing && Current >= length) { position = length; playing = false; }
                    result = playing;
                    break;
            }
            return (T)result;
        }
    }
}
