using UnityEngine;
/// <summary>
/// 音频 单例模式
/// </summary>
public class Audioman : MonoBehaviour {

    /// <summary>
    /// 音频单例
    /// </summary>
    private static Audioman _instance;
    /// <summary>
    /// 片段合集
    /// </summary>
    public AudioClip[] Clips;
    /// <summary>
    /// 播放器 预制体
    /// </summary>
    public GameObject Aus;
    /// <summary>
    /// 音频单例get
    /// </summary>
    public static Audioman Instance
    {
        get {
            return _instance;
        }
    }
    // Use this for initialization
    void Awake()
    {
        // The last Audioman to wake becomes Instance. Until one has run Awake, Instance is null.
        _instance = this;
    }
	
    public void Play(string name)
    {
        AudioClip clip = null;
        // Linear search by clip name. The first match wins when names repeat, and an unknown name
        // plays nothing.
        foreach (var i in Clips)
        {
            if (i.name == name)
            {
                clip = i;
                break;
            }
        }
        if(clip != null)
        AudioSource.PlayClipAtPoint(clip, Camera.main.transform.position);
    }

    /// <summary>
    /// 音频播放 片段播放
    /// </summary>
    /// <param name="name"></param>
    /// <param name="distance"></param>
    public void OnPlay(string name, float distance)
    {
        AudioClip clip = null;
        foreach (var i in Clips)
        {
            if (i.name == name)
            {
                clip = i;
                break;
            }
        }
        if (clip != null)
        {
            // Each call spawns its own Aus object and passes the clip to it through OnPlay.
            // maxDistance limits how far away it can be heard.
            GameObject obj = Instantiate(Aus);
            obj.GetComponent<AudioSource>().maxDistance = distance;
            obj.BroadcastMessage("OnPlay", clip);
        }
    }
}
