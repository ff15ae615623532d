/*
 * Tracks one sound for the audio manager. A non-looping sound destroys its GameObject once its
 * clip length has passed since Start, and destruction tells the manager to drop its id.
 */
using UnityEngine;
using UnityEngine.UI;


public class SoundData : MonoBehaviour
{
    public int id;
    public AudioSource audioSource;
    public new string name;
    public bool isLoop = false;

    private float createTime_Server;

    public void Initialize(int id, string name, bool isLoop, AudioSource audioSource)
    {
        this.id = id;
        this.name = name;
        this.isLoop = isLoop;
        this.audioSource = audioSource;
    }

    private void Start()
    {
        createTime_Server = Time.time;
    }

    private void Update()
    {
        //如果不是循环播放
        if (!isLoop)
        {
            //播放时长已达到音频长度，移除本身
            if (Time.time - createTime_Server >= audioSource.clip.length)
            {
                // Timing comes from Time.time, so pausing the AudioSource does not extend this
                // lifetime.
                Destroy(gameObject);
                return;
            }
        }
    }

    /// <summary>
    /// 销毁时
    /// </summary>
    private void OnDestroy()
    {
        AudioManager.Instance.RemoveSound(id);//通知管理器移除自己的引用
    }
}
