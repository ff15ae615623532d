/*
 * Plays cached background music and sound effects, and runs a voice-activated microphone loop that
 * records sound louder than the ambient level and plays it straight back. Start looks up the SFX,
 * BGM and Microphone children of a scene object named "AudioManager" and fills two clip caches; if
 * a child is missing it stops early and Update stays idle. Effects are spawned as child objects
 * and tracked by integer id, and the shared mute flag is applied to every source. EnableRecording
 * starts capture, Update calls JudgeRecordVoice every half second, and TriggerRecordVoice ends the
 * mic and plays the trimmed take.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AudioManager : MonoBehaviour
{
    /// <summary>
    /// Sample rate for both the mic capture and the playback clip, so a buffer length divided by it
    /// gives seconds.
    /// </summary>
    public const int FREQUENCY                  = 44100;
    public const int MAX_SAMPLES_TIME_LIMIT     = 3;
    /// <summary>
    /// The sample length of the looping mic clip (44100 * 3 = 132300), which the wrap-around math
    /// depends on.
    /// </summary>
    public const int MAX_SAMPLES_LIMIT          = FREQUENCY * MAX_SAMPLES_TIME_LIMIT;
    /// <summary>
    /// Absolute amplitude margin above the ambient average that a chunk's peak must exceed to start
    /// or continue a take.
    /// </summary>
    public const float RECORD_TRIGGER_LEVEL     = 0.2f;
    /// <summary>
    /// Minimum seconds between JudgeRecordVoice calls; at 44100 Hz each chunk is then roughly 22050
    /// samples.
    /// </summary>
    public const float CHECK_INTERVAL_TIME      = 0.5f;
    /// <summary>
    /// Number of recent quiet-chunk means kept for the ambient average.
    /// </summary>
    public const int MAX_AMBIENT_SAMPLE_LIMIT   = 10;
    /// <summary>
    /// Three seconds at FREQUENCY; it is checked before a chunk is appended, so the buffer can pass
    /// it by up to one chunk before playback.
    /// </summary>
    public const int MAX_RECORD_SAMPLE_LIMIT    = 132300;
    /// <summary>
    /// Seconds StartRecord waits before starting the microphone.
    /// </summary>
    public const float RECORD_START_DELAY       = 0.3f;

    private static AudioManager _instance       = null;

    /// <summary>
    /// Lazily creates a new "AudioManager" object with this component if none is registered yet;
    /// Start later sets the field to the component on its own object.
    /// </summary>
    public static AudioManager Instance
    {
        get 
        {
            if (_instance == null)
            {
                GameObject lAudio = new GameObject("AudioManager");
                _instance = lAudio.AddComponent<AudioManager>();
            }
            return _instance;
        }
    }

    private AudioListener           mAudioListener  = null;
    private Dictionary<string, AudioClip>
                                    mResourceCaches = new Dictionary<string, AudioClip>();
    
    private AudioSource             mMusicSource    = null;
    private Dictionary<string, AudioClip>
                                    mBGMCaches      = new Dictionary<string, AudioClip>();

    private Transform               mSFXParent      = null;
    /// <summary>
    /// Last id handed out; pre-incremented so the first sound gets 1, which keeps ids apart from
    /// CreateSound's -1 and -2 error codes.
    /// </summary>
    private int                     mSFXKey         = 0;
    private Dictionary<int, AudioSource>
                                    mSFXPlayers     = new Dictionary<int, AudioSource>();

    private bool                    mIsInitialized      = false;
    private bool                    mIsMute             = false;

    //Microphone
    private AudioSource             mMicSource          = null;
    private AudioClip               mMicClip            = null;

    //Contains list of recorded buffers (this is per frame samples)
    private List<float>             mMicBuffer          = new List<float>();
    /// <summary>
    /// Peak absolute amplitude of the most recently judged chunk.
    /// </summary>
    private float                   mCurrentSample      = 0.0F;
    private bool                    mRecordStarted      = false;
    private float                   mRecordLength       = 0.0F;
    /// <summary>
    /// Microphone write position at the previous check, where the next chunk starts.
    /// </summary>
    private int                     mLastMicPos         = 0;
    /// <summary>
    /// Time of the last check or of mic start, used by Update for the half-second pacing.
    /// </summary>
    private float                   mRecordStopTime     = 0.0F;
    private List<float>             mBufferSamples      = new List<float>();
    /// <summary>
    /// Moving average of mean absolute amplitude over recent quiet chunks, the ambient level that
    /// both the trigger and the trimming compare against.
    /// </summary>
    private float                   mAvgSample          = 0.0F;
    private bool                    mConstantRecording  = false;
    /// <summary>
    /// Set only once StartRecord has seen the mic position advance, so JudgeRecordVoice never reads
    /// a clip that has not started filling.
    /// </summary>
    private bool                    mIsMicRecording     = false;

    private Coroutine               mCoroutine          = null;

    private int                     mLastSampleCount    = 0;

    // Use this for initialization
    void Start()
    {
        _instance = this.gameObject.GetComponent<AudioManager>();

        mAudioListener = this.gameObject.GetComponent<AudioListener>();

        //Load all necessary, include BGM, SFX
        GameObject lBGMSFX = GameObject.Find("AudioManager");

        // Each early return happens before mIsInitialized is set, so Update does nothing and the
        // later fields stay null.
        if (lBGMSFX == null)
        {
            return;
        }

        //SFX parent
        Transform lTransform = lBGMSFX.transform.FindChild("SFX");
        if (lTransform == null)
        {
            return;
        }

        mSFXParent = lTransform;

        //Load BGM
        lTransform = lBGMSFX.transform.FindChild("BGM");
        if (lTransform == null)
        {
            return;
        }

        //Get AudioSource
        mMusicSource = lTransform.GetComponent<AudioSource>();

        //Microphone
        lTransform = lBGMSFX.transform.FindChild("Microphone");
        if (lTransform == null)
        {
            return;
        }

        mMicSource = lTransform.GetComponent<AudioSource>();

        LoadAllResources();
        LoadAllBGMs();

        mIsInitialized = true;
    }

    void LoadAllResources()
    {
        // Each folder path is loaded as a single clip and cached under the path string itself, so
        // CreateSound must be passed one of these exact strings.
        string[] PATHS = new string[] { "Audio/SFX/Ambient/", "Audio/SFX/Dialog/" };

        foreach (string path in PATHS)
        {
            string lBundle = string.Format("mySound/{0}", path);

            AudioClip lAudio = Resources.Load<AudioClip>(lBundle);

            if (lAudio != null)
            {
                if (!mResourceCaches.ContainsKey(path))
                {
                    mResourceCaches.Add(path, lAudio);
                }
            }
        }
    }


    void LoadAllBGMs()
    {
        //Currently there are 16 bgms
        string[] BGM_PATHS = new string[] { "SONG_01", "SONG_02",
                                            "SONG_03", "SONG_04",
                                            "SONG_05", "SONG_06",
                                            "SONG_07", "SONG_08",
                                            "SONG_09", "SONG_10",
                                            "SONG_11", "SONG_12",
                                            "SONG_13", "SONG_14",
                                            "SONG_15", "SONG_16" };

        foreach (string path in BGM_PATHS)
        {
            // Keys already cached are skipped, so a second call only loads songs that are still
            // missing.
            if (!mBGMCaches.ContainsKey(path))
            {
                string lBundle = string.Format("Audio/BGM/{0}", path);

                AudioClip lAudio = Resources.Load<AudioClip>(lBundle);

                if (lAudio != null)
                {
                    mBGMCaches.Add(path, lAudio);
                }

            }
        }


    }

    public void PlayMusic(string name)
    {
        if (mMusicSource == null)
        {
            return;
        }

        // Returns without restarting when the assigned clip already has the requested name, even
        // if playback was stopped.
        if (mMusicSource.clip != null && mMusicSource.clip.name == name)
        {
            return;
        }

        AudioClip lAudioClip;
        if (!mBGMCaches.TryGetValue(name, out lAudioClip))
        {
            return;
        }

        mMusicSource.clip = lAudioClip;
        mMusicSource.mute = mIsMute;
        mMusicSource.Play();
    }

    public void StopMusic()
    {
        if (mMusicSource == null)
        {
            return;
        }

        mMusicSource.Stop();
    }

    /// <summary>
    /// Returns -2 when the SFX parent was never found, -1 when the name is not cached, and
    /// otherwise the new sound's positive id for StopSound or RemoveSound.
    /// </summary>
    public int CreateSound(string name, bool isLoop)
    {
        if (mSFXParent == null)
        {
            return -2;
        }

        //AudioClip
        AudioClip lAudioClip;
        if (!mResourceCaches.TryGetValue(name, out lAudioClip))
        {
            return -1;
        }

        GameObject lGameObject = new GameObject(name);

        lGameObject.transform.SetParent(mSFXParent);

        AudioSource lAudioSource = lGameObject.AddComponent<AudioSource>();
        lAudioSource.loop = isLoop;
        lAudioSource.clip = lAudioClip;

        SoundData lSoundData = lGameObject.AddComponent<SoundData>();
        lSoundData.Initialize(++mSFXKey, name, isLoop, lAudioSource);

        // The source is registered under the id SoundData exposes, which PlaySound and PauseSound
        // look up later.
        mSFXPlayers.Add(lSoundData.id, lAudioSource);

        lAudioSource.mute = mIsMute;
        lAudioSource.Play();

        return lSoundData.id;
    }

    public void PlaySound(SoundData data)
    {
        if (data == null)
        {
            return;
        }

        AudioSource lAudioSource;
        if (mSFXPlayers.TryGetValue(data.id, out lAudioSource))
        {
            lAudioSource.mute = mIsMute;
            lAudioSource.Play();
        }

    }

    public void PauseSound(SoundData data)
    {
        if (data == null)
        {
            return;
        }

        AudioSource lAudioSource;
        if (mSFXPlayers.TryGetValue(data.id, out lAudioSource))
        {
            lAudioSource.Pause();
        }
    }

    public void StopSound(int id)
    {
        AudioSource lAudioSource;
        if (mSFXPlayers.TryGetValue(id, out lAudioSource))
        {
            lAudioSource.Stop();
        }
    }

    public void StopAllSound()
    {
        foreach (KeyValuePair<int, AudioSource> pair in mSFXPlayers)
        {
            AudioSource lSource = pair.Value;

            if (lSource.isPlaying)
            {
                lSource.Stop();
            }

            // Destroying the child object also removes its AudioSource; the dictionary is cleared
            // only after the loop because changing it during enumeration would throw.
            Destroy(lSource.gameObject);
        }

        mSFXPlayers.Clear();
    }

    public void RemoveSound(int id)
    {
        AudioSource lAudioSource;
        if (mSFXPlayers.TryGetValue(id, out lAudioSource))
        {
            if (lAudioSource.isPlaying)
            {
                lAudioSource.Stop();
            }

            Destroy(lAudioSource.gameObject);
        }

        // Removing an absent key is a no-op, so this runs whether or not the id was found.
        mSFXPlayers.Remove(id);
    }

    /// <summary>
    /// 1 mutes and 0 unmutes; any other value keeps the current flag but still reapplies it to
    /// every effect, the mic playback and the music.
    /// </summary>
    public void MuteAudio(int enabled)
    {
        if (enabled == 1)
        {
            mIsMute = true;
        }
        else if (enabled == 0)
        {
            mIsMute = false;
        }
        
        //Look for sfx
        foreach (KeyValuePair<int, AudioSource> pair in mSFXPlayers)
        {
            AudioSource lAudioSource = pair.Value;

            lAudioSource.mute = mIsMute;
        }


        //Microphone
        if (mMicSource != null)
            mMicSource.mute = mIsMute;

        //BGM
        if (mMusicSource != null)
            mMusicSource.mute = mIsMute;

    }

    public AudioSource GetMicrophone
    {
        get { return mMicSource; }
    }

    /// <summary>
    /// Turning it off ends the microphone, stops playback, cancels a pending start and discards any
    /// partial take.
    /// </summary>
    public void EnableRecording(bool enabled)
    {
        mConstantRecording = enabled;

        if (mConstantRecording)
        {
            EnableMicrophoneRecord();
        }
        else
        {
            DisableMicrophoneRecord();
        }
    }

    void Update()
    {
        if (!mIsInitialized)
        {
            return;
        }

        //If disabled, don't do anything
        if (!mConstantRecording)
        {
            return;
        }

        //Check if recorded voice is currently playing, if so, wait
        if (mMicSource.isPlaying)
        {
            return;
        }

        //Restart the microphone when it has been stopped
        if (!Microphone.IsRecording(null) && mCoroutine == null)
        {
            // Reached after TriggerRecordVoice has ended the mic and its playback has finished;
            // the null-coroutine check prevents a second start while StartRecord is still waiting.
            EnableMicrophoneRecord();
        }

        //NOTE: check the recorded samples every 0.5s
        if (Time.time - mRecordStopTime < CHECK_INTERVAL_TIME)
        {
            return;
        }

        // Still waiting for StartRecord to see the mic position move.
        if (!mIsMicRecording)
        {
            return;
        }

        JudgeRecordVoice();
    }

    IEnumerator StartRecord()
    {
        yield return new WaitForSeconds(RECORD_START_DELAY);

        // A looping three-second clip, so the write position cycles through 0 to 132299, which the
        // wrap branch in JudgeRecordVoice relies on.
        mMicClip = Microphone.Start(null, true, MAX_SAMPLES_TIME_LIMIT, FREQUENCY);

        int lMicPos = 0;
        // The position stays at 0 until the device delivers data, so this polls once per frame.
        while ((lMicPos = Microphone.GetPosition(null)) <= 0)
        {
            yield return null;
        }

        mLastMicPos = lMicPos;
        mRecordStopTime = Time.time;
        mIsMicRecording = true;

        // Clearing the handle lets Update issue a restart again once the mic stops.
        mCoroutine = null;
    }


    void DisableMicrophoneRecord()
    {
        //stop microphone
        if (Microphone.IsRecording(null))
        {
            Microphone.End(null);
        }

        //Stop playing
        if (mMicSource.isPlaying)
        {
            mMicSource.Stop();
        }

        if (mCoroutine != null)
        {
            StopCoroutine(mCoroutine);
        }

        mRecordStarted = false;
        mMicBuffer.Clear();
        mCurrentSample = 0.0F;
    }

    void EnableMicrophoneRecord()
    {
        if (Microphone.IsRecording(null))
        {
            return;
        }

        // Update skips judging until the new coroutine sets this back to true.
        mIsMicRecording = false;
        mMicBuffer.Clear();

        if (mCoroutine != null)
        {
            StopCoroutine(mCoroutine);
        }

        mCoroutine = StartCoroutine(StartRecord());
    }

    void JudgeRecordVoice()
    {
        float[] lSamples = null;

        int lMicPos = Microphone.GetPosition(null);
        // Count of new samples written since the last check.
        int lDelta = lMicPos - mLastMicPos;

        // A delta of 1 or less is treated as the position having passed the end of the looping
        // clip and restarted from 0.
        if (lDelta > 1)
        {
            lSamples = new float[lDelta];
            mMicClip.GetData(lSamples, mLastMicPos);
        }
        else
        {
            //The microphone position wrapped around the looping clip
            lDelta += MAX_SAMPLES_LIMIT;
            // Example: last position 130000, now 2000; delta -128000 + 132300 = 4300, so the tail
            // copy takes 2300 samples from 130000 and the head copy takes 2000 from 0.
            lSamples = new float[lDelta];

            // The full clip is read once, then the unread tail and the new head are copied into
            // one chunk in recording order.
            float[] lClipData = new float[MAX_SAMPLES_LIMIT];
            mMicClip.GetData(lClipData, 0);

            //Copy Tail
            int lTailLength = MAX_SAMPLES_LIMIT - mLastMicPos;
            System.Array.Copy(lClipData, mLastMicPos, lSamples, 0, lTailLength);

            //Copy Head
            System.Array.Copy(lClipData, 0, lSamples, lTailLength, lMicPos);
        }

        if (lSamples != null && lSamples.Length > 0)
        {
            #region Calculate max and sum of the samples
            float lMax = 0.0F;
            float lSum = 0.0F;
            int lLength = lSamples.Length;

            for (int i = 0; i < lLength; i++)
            {
                float f = lSamples[i];

                if (f < 0)
                {
                    f = -f;
                }

                lMax = Mathf.Max(lMax, f);
                lSum += f;
            }

            // The peak decides the trigger, while lSum feeds the ambient average below.
            mCurrentSample = lMax;
            #endregion

            if (!mRecordStarted)
            {
                //Voice exceeds the ambient level, start recording
                if (mCurrentSample > RECORD_TRIGGER_LEVEL + mAvgSample)
                {
                    // A take starts with the chunk that crossed the threshold; with an ambient
                    // level of 0.05, a peak above 0.25 starts it.
                    mMicBuffer.Clear();
                    mRecordStarted = true;
                    mMicBuffer.AddRange(lSamples);
                    mLastSampleCount = lSamples.Length;
                }
                else
                {
                    //Update the ambient level
                    if (lLength < FREQUENCY)
                    {
                        // Only quiet chunks shorter than one second update the ambient level.
                        AverateSample(lSum / lLength);
                    }

                    mLastSampleCount = 0;
                }
            }
            else if (mCurrentSample < RECORD_TRIGGER_LEVEL + mAvgSample ||
                     mMicBuffer.Count > MAX_RECORD_SAMPLE_LIMIT)
            {
                //Voice stopped or buffer is full, play it back
                TriggerRecordVoice();
                mLastSampleCount = 0;
            }
            else
            {
                // While the audio stays loud and under the cap, each chunk is appended; the chunk
                // that falls below the threshold is not added to the take.
                mMicBuffer.AddRange(lSamples);
                mLastSampleCount = lSamples.Length;
            }
        }

        // The read position and check time advance on every pass, quiet or not, so the next chunk
        // is contiguous and the pacing stays at half-second steps.
        mLastMicPos = lMicPos;
        mRecordStopTime = Time.time;
    }

    void TriggerRecordVoice()
    {
        //stop microphone
        if (Microphone.IsRecording(null))
        {
            // Nothing is captured while the take plays; Update restarts capture after playback
            // ends.
            Microphone.End(null);
        }

        //for recording mic
        mRecordStarted = false;

        // Trims mMicBuffer in place before copying it out.
        float[] buffer = ConvertToFloatArray(mMicBuffer);

        // A mono, non-streamed clip at FREQUENCY, sized to the trimmed buffer.
        AudioClip lClip = AudioClip.Create("AMicSample", buffer.Length, 1, FREQUENCY, false, false);

        lClip.SetData(buffer, 0);
        mMicSource.clip = lClip;

        mMicSource.mute = mIsMute;
        mMicSource.Play();
        mMicSource.loop = false;
        mMicSource.pitch = 1.0F;

        // Length in seconds, e.g. 66150 samples / 44100 = 1.5.
        mRecordLength = buffer.Length / (float)FREQUENCY;
    }

    //Helper Method
    float[] ConvertToFloatArray(List<float> list)
    {
        // Drops leading and trailing samples whose absolute value is at or below the ambient
        // level, changing the passed list, then copies it out. Example with ambient 0.05: [0.01,
        // -0.3, 0.5, 0.02] gives start 1 and end 2 and returns [-0.3, 0.5]. If no sample exceeds
        // the level, both indices keep their defaults and nothing is removed.
        int bufferSize = list.Count;
        float f = 0.0F;

        int startIndex = 0;
        for (int i = 0; i < bufferSize; i++)
        {
            f = list[i];

            if (f < 0)
            {
                f = -f;
            }

            if (f > mAvgSample)
            {
                startIndex = i;
                break;
            }
        }


        int endIndex = bufferSize - 1;
        for (int i = endIndex; i >= 0; i--)
        {
            f = list[i];

            if (f < 0)
            {
                f = -f;
            }

            //Check if not match, stop removing
            if (f > mAvgSample)
            {
                endIndex = i;
                break;
            }
        }



        // The tail is removed first so that startIndex still points into the unshifted front.
        list.RemoveRange(endIndex + 1, bufferSize - endIndex - 1);
        list.RemoveRange(0, startIndex);

        
        return list.ToArray();
    }

    void AverateSample(float sample)
    {
        // Keeps a sliding window of the last 10 chunk means; e.g. 0.02, 0.04 and 0.06 average to
        // 0.04. The count is at least 1 after the add, so the division below never divides by
        // zero.
        mBufferSamples.Add(sample);

        if (mBufferSamples.Count > MAX_AMBIENT_SAMPLE_LIMIT)
        {
            mBufferSamples.RemoveAt(0);
        }
        
        //Calcu the average value
        int lCounts = mBufferSamples.Count;
        float lAverage = 0.0F;
        for (int i = 0; i < lCounts; i++)
        {
            lAverage += mBufferSamples[i];
        }

        lAverage /= (lCounts);

        mAvgSample = lAverage;
    }
}
