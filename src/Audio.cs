using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Audio : MonoBehaviour
{
    /// <summary>
    /// 片段
    /// </summary>
    public AudioClip Clip;

    /// <summary>
    /// 实例化 接收片段
    /// </summary>
    /// <param name="clip"></param>
    public void OnPlay(AudioClip clip)
    {
        Clip = clip;
        AudioSource audioSource = gameObject.GetComponent<AudioSource>();
        audioSource.clip = Clip;
        audioSource.Play();
        // The object destroys itself once Clip.length seconds have passed, so each player object
        // serves one clip.
        StartCoroutine(cliplength());
    }

    /// <summary>
    /// 协程音频播放完毕后 自动销毁
    /// </summary>
    /// <returns></returns>
    private IEnumerator cliplength()
    {
        yield return new WaitForSeconds(Clip.length);
        Destroy(this.gameObject);
    }
}
