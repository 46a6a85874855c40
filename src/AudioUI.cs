/*
 * Keeps the soundOff marker in step with AudioListener.pause, the global flag that pauses all
 * audio: Start copies the current state onto the marker, and SoundOnOff flips both together.
 */
using UnityEngine;

public class AudioUI : MonoBehaviour
{
    public GameObject soundOff;
    // Use this for initialization
    void Start()
    {
        if (AudioListener.pause)
        {
            soundOff.SetActive(true);
        }
        else
        {
            soundOff.SetActive(false);
        }
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// 音量开关
    /// </summary>
    public void SoundOnOff()
    {
        if (AudioListener.pause)
        {
            soundOff.SetActive(false);
            AudioListener.pause = false;
        }
        else
        {
            soundOff.SetActive(true);
            AudioListener.pause = true;
        }
    }
}
