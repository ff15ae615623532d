// Stand-in for the Unity engine's audio: AudioClip (sample data), AudioSource (plays a clip for its
// length) and Microphone, a device whose write position advances in real time at the asked
// frequency over a looping clip, fed from a 16-bit PCM WAV file that the start program names
// (silence otherwise). Nothing is played out loud.
using System;
using System.Diagnostics;
using System.IO;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        internal float[] m_Data = new float[0];
        internal Action m_BeforeRead;
        public int channels { get; private set; }
        public int frequency { get; private set; }
        public int samples { get { return m_Data.Length / Math.Max(1, channels); } }
        public float length { get { return frequency == 0 ? 0 : samples / (float)frequency; } }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool _3D, bool stream)
        {
            return new AudioClip { name = name, channels = channels, frequency = frequency, m_Data = new float[lengthSamples * channels] };
        }

        /// <summary>Reads from offsetSamples on, wrapping to the clip's start past its end.</summary>
        public bool GetData(float[] data, int offsetSamples)
        {
            m_BeforeRead?.Invoke();
            if (m_Data.Length == 0) return false;
            for (int i = 0; i < data.Length; i++) data[i] = m_Data[(offsetSamples + i) % m_Data.Length];
            return true;
        }

        public bool SetData(float[] data, int offsetSamples)
        {
            if (m_Data.Length == 0) return false;
            for (int i = 0; i < data.Length; i++) m_Data[(offsetSamples + i) % m_Data.Length] = data[i];
            return true;
        }

        /// <summary>Reads a 16-bit PCM WAV file: its first channel, at the file's own rate.</summary>
        internal static AudioClip FromWav(string path, string name)
        {
            byte[] b = File.ReadAllBytes(path);
            int ch = 1, rate = 44100, pos = 12;
            while (pos + 8 <= b.Length)
            {
                string id = System.Text.Encoding.ASCII.GetString(b, pos, 4);
                int size = BitConverter.ToInt32(b, pos + 4);
                if (id == "fmt ") { ch = BitConverter.ToInt16(b, pos + 10); rate = BitConverter.ToInt32(b, pos + 12); }
                else if (id == "data")
                {
                    int count = Math.Min(size, b.Length - pos - 8) / (2 * ch);
                    var clip = Create(name, count, 1, rate, false, false);
                    for (int i = 0; i < count; i++) clip.m_Data[i] = BitConverter.ToInt16(b, pos + 8 + i * 2 * ch) / 32768f;
                    return clip;
                }
                pos += 8 + size + (size & 1);
            }
            return null;
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public bool mute;
        public float pitch = 1f;
        bool m_Playing;
        float m_Start;

        public void Play() { m_Playing = clip != null; m_Start = Time.time; }
        public void Stop() { m_Playing = false; }
        public void Pause() { m_Playing = false; }
        public bool isPlaying { get { return m_Playing && clip != null && (loop || Time.time - m_Start < clip.length); } }
    }

    public static class Microphone
    {
        /// <summary>The samples that the device hears, in order; silence after them.</summary>
        internal static AudioClip s_Feed;
        static AudioClip s_Clip;
        static Stopwatch s_Clock;
        /// <summary>The device's clock in seconds: real time.</summary>
        internal static Func<double> s_Now = () => s_Clock.Elapsed.TotalSeconds;
        static long s_Written;
        static double s_Start;

        public static AudioClip Start(string deviceName, bool loop, int lengthSec, int frequency)
        {
            s_Clip = AudioClip.Create("Microphone", lengthSec * frequency, 1, frequency, false, false);
            s_Clip.m_BeforeRead = Fill;
            s_Clock = Stopwatch.StartNew();
            s_Start = s_Now();
            s_Written = 0;
            return s_Clip;
        }

        public static void End(string deviceName) { if (s_Clip != null) Fill(); s_Clock = null; }
        public static bool IsRecording(string deviceName) { return s_Clock != null; }

        public static int GetPosition(string deviceName)
        {
            if (s_Clock == null) return 0;
            Fill();
            return (int)(s_Written % s_Clip.samples);
        }

        static void Fill()
        {
            if (s_Clock == null) return;
            long total = (long)((s_Now() - s_Start) * s_Clip.frequency);
            int n = s_Clip.samples;
            for (long i = Math.Max(s_Written, total - n); i < total; i++)
            {
                float v = 0;
                if (s_Feed != null && s_Feed.m_Data.Length > 0)
                {
                    long src = (long)(i * (double)s_Feed.frequency / s_Clip.frequency);
                    if (src < s_Feed.m_Data.Length) v = s_Feed.m_Data[src];
                }
                s_Clip.m_Data[i % n] = v;
            }
            s_Written = total;
        }
    }
}
