/*
 * Keeps one object alive across scene loads that fetches the current Android activity once and
 * calls static Java methods on it by name for ads, banners, start and quit. It also stores an
 * integer switch parsed from a string, records in PlayerPrefs which calendar days have been seen,
 * and rolls percentage chances.
 */
using System;
using UnityEngine;

public class UIData : MonoBehaviour //安卓初始化
{
   
    /// <summary>
    /// The first instance to wake is kept across scene loads; any later one destroys its own
    /// object.
    /// </summary>
    public static UIData _Instance = null;
    public int Switch = 0;

    /// <summary>
    /// Static, so the activity is fetched once and shared by every instance.
    /// </summary>
    public static AndroidJavaObject s_jo;
    private void Awake()
    {

        if (_Instance == null)
        {
            DontDestroyOnLoad(gameObject); //场景切换时该物体不被切换
            _Instance = this; //实例在此初始化
        }
        else if(_Instance!=this)//判断场景内是否有实体 如有则销毁 只保留一个实例
        {
            Destroy(gameObject);
        }
        // This still runs on an instance that was just destroyed, because Destroy takes effect at
        // the end of the frame. GameManager._Instance must already be set when this Awake runs.
        AndroidSingle();
        if (GameManager._Instance.DebugSwitch)
        {
            print("awake");
        }
      
    }
    public void AndroidSingle()
    {
        if (s_jo == null)
        {
            // Reads UnityPlayer.currentActivity; ShowAd, ShowBanner, ColseBanner, UnityStar and
            // QuitGame all call methods on s_jo and need it set.
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            s_jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            if (s_jo == null)
            {
                Debug.LogError("get static object fail***");
            }
            else
            {
                Debug.Log("jni init finish");
            }
        }
    }
    public void ShowAd()
    {
        s_jo.CallStatic("TableScreenAd");
        Debug.Log("显示插屏广告");
    }

    public void ShowBanner()
    {
        s_jo.CallStatic("ShowBanner");
        Debug.Log("显示Banner");
    }
    public void ColseBanner()
    {
        s_jo.CallStatic("ColseBanner");
        Debug.Log("广告ColseBanner");
    }

    public void SwitchPay(string b)
    {
        // int.Parse throws on text that is not a whole number.
        Switch = int.Parse(b);
        Debug.Log("==========java调用Unity+++++++++==call set ad switchUnity" + b);
    }

    public void UnityStar()
    {
        s_jo.CallStatic("JavaStar");
        Debug.Log("==========调用java+++++++++==JavaStar");
    }

    public static bool isNewDay()

    {
        // The first call on a given day appends '/' and the date to AllDay and returns true; later
        // calls that day return false. Contains matches any substring of the stored text.
        if (!PlayerPrefs.GetString("AllDay").Contains(DateTime.Now.ToLongDateString().ToString()))
        {
            string allDays = PlayerPrefs.GetString("AllDay");
            PlayerPrefs.SetString("AllDay", allDays + '/' + DateTime.Now.ToLongDateString().ToString());
            return true;
        }
        return false;
    }

    public void QuitGame()
    {
        Debug.Log("开始调用安卓");
        s_jo.CallStatic("QuitGame");
        Debug.Log("退出游戏");
    }
    // Update is called once per frame
    void Update()
    {

    }
    //概率
    public bool Probability(int id)
    {
        // Random.Range with ints excludes 101, giving 1 to 100; true for values up to id, so id 30
        // gives 30%.
        int roll = UnityEngine.Random.Range(1, 101);
        if (roll <= id)
        {
            return true;
        }
        return false;
    }
}
