/*
 * Detects speech from the default microphone and plays it back. The mic records into a looping
 * 3-second clip; every CHECK_INTERVAL_TIME, Update calls StopRecord, which reads the samples
 * written since lastPos and takes their peak absolute value. A peak above RECORD_TRIGGER_LEVEL
 * plus ambientLevel starts a capture in mSamps, later chunks are appended, and the first quiet
 * chunk hands mSamps to PlayRecord. PlayRecord ends the mic, so once playback finishes Update sees
 * the mic idle and restarts it.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections.Generic;

public class AudioRecord : MonoBehaviour {
    public const int FREQUENCY = 44100;
    public const int MAX_SAMPLES_TIME_LIMIT = 3;
    /// <summary>
    /// Size of the looping mic buffer in samples: 44100 * 3 = 132300.
    /// </summary>
    public const int MAX_SAMPLES_LIMIT = FREQUENCY * MAX_SAMPLES_TIME_LIMIT;
    public const float RECORD_TRIGGER_LEVEL = 0.2f;
    public const float CHECK_INTERVAL_TIME = 0.5f;
    public const int MAX_AMBIENT_SAMPLE_LIMIT = 30;
    private AudioSource speaker;
    private AudioClip clipRecord;
    private List<float> mSamps = new List<float>();
    private float lastAmplitude;
    private bool sampleReady;
    private float stopTime;
    /// <summary>
    /// Mic write position at the last check; the next chunk starts here.
    /// </summary>
    private int lastPos;
    private float lastTime = 0;
    private List<float> mAmbientSamps;
    private float ambientLevel;
    GUIStyle style;
    private float initY;
    private float initWidth;
    private float initHeight;

    void Start()
    {
        style = new GUIStyle();
        style.fontSize = MAX_AMBIENT_SAMPLE_LIMIT;
        style.normal.textColor = Color.white;
        speaker = AudioManager.Instance.GetMicrophone;
        StartRecord();
    }

    void Update()
    {
        // Returning here also keeps the mic off during playback, so the playback is not recorded
        // back in.
        if(speaker.isPlaying)   //playing;don't respond
        {
            return ;
        }
        if (!Microphone.IsRecording(null))
        {
            StartRecord();
        }
        // lastTime starts at 0, so the first check runs once Time.time reaches 0.5 s.
        if (Time.time - lastTime >= CHECK_INTERVAL_TIME) {
            StopRecord();
            return;
        }
    }
    //Now we are recording
    private void StartRecord()
    {
        mSamps.Clear();
        clipRecord = Microphone.Start(null, true, MAX_SAMPLES_TIME_LIMIT, FREQUENCY);
        // Blocks the frame until the mic has written its first sample, so a later GetPosition is
        // meaningful.
        while (Microphone.GetPosition(null) <= 0)
        {
            Debug.Log(Microphone.GetPosition(null));
        }
    }

    private void PlayRecord()
    {
        Microphone.End(null);
        sampleReady = false;
        float[] samps = mSamps.ToArray();
        AudioClip clip = AudioClip.Create("mPlayRecordSound", samps.Length, 1, FREQUENCY, false, false);
        clip.SetData(samps, 0);
        speaker.clip = clip;
        speaker.Play();
        speaker.loop = false;
        speaker.pitch = 1f;

        // Clip length in seconds, e.g. 22050 samples / 44100 = 0.5 s.
        stopTime = samps.Length / (float)FREQUENCY;
    }

    void StopRecord()
    {
        float[] needSamples;
        int start = lastPos;
        int micPos = Microphone.GetPosition(null);

        int deltaSamples = micPos - start;

        // The looping clip wrapped past its end. Example: lastPos 130000, micPos 2000 gives
        // -128000 + 132300 = 4300 samples, copied as 2300 from the tail and 2000 from the start. A
        // delta of 0 reads a whole buffer.
        if (deltaSamples <= 1)
        {
            //Array overstep boundary
            deltaSamples += MAX_SAMPLES_LIMIT;
            needSamples = new float[deltaSamples];
            float[] bufSamples = new float[MAX_SAMPLES_LIMIT];

            clipRecord.GetData(bufSamples, 0);

            // Samples from start up to the buffer end; the remaining micPos samples come from the
            // buffer start.
            int tailLength = MAX_SAMPLES_LIMIT - start;
            Array.Copy(bufSamples, start, needSamples, 0, tailLength);
            Array.Copy(bufSamples, 0, needSamples, tailLength, micPos);
        }
        else
        {
            needSamples = new float[deltaSamples];
            clipRecord.GetData(needSamples, start);
        }

        if (needSamples.Length > 0)
        {
            float curAmplitude = 0f;
            float fa = 0;

            foreach (float amp in needSamples)
            {
                //Amplitude
                if (amp < 0)
                    fa = -amp;
                else
                    fa = amp;
                // Keeps the largest absolute sample, so curAmplitude is the chunk's peak.
                if (!(curAmplitude > fa))
                {
                    curAmplitude = fa;
                }
            }

            lastAmplitude = curAmplitude;

            if (sampleReady)
            {
                // A chunk whose peak falls below the threshold ends the capture; that chunk is not
                // added.
                if (lastAmplitude < (RECORD_TRIGGER_LEVEL + ambientLevel))
                {
                    PlayRecord();   //play the voice.
                }
                else
                {
                    mSamps.AddRange(needSamples);
                }
            }
            else if (lastAmplitude > (RECORD_TRIGGER_LEVEL + ambientLevel))
            {
                // Drops any earlier samples so the capture begins with the chunk that crossed the
                // threshold.
                mSamps.Clear();
                sampleReady = true;
                mSamps.AddRange(needSamples);
            }
        }

        // Saving micPos even when nothing was captured keeps the next chunk contiguous.
        lastPos = micPos;
        lastTime = Time.time;
    }

    void OnGUI()
    {
        GUI.Label(new Rect(60, initY * 1, initWidth, initHeight), "Is playing:" + speaker.isPlaying, style);
        GUI.Label(new Rect(60, initY * 2, initWidth, initHeight), "Sample index:" + Microphone.GetPosition(null), style);
        GUI.Label(new Rect(60, initY * 3, initWidth, initHeight), "Sample Length:" + lastAmplitude, style);
        GUI.Label(new Rect(60, initY * 4, initWidth, initHeight), "Ambient length:" + mSamps.Count, style);
    }
}
