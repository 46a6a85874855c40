using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The castle, on the scene object named "My" that every enemy looks up. Its maximum health is the
/// saved MyHP (default 5000) raised by BigCB percent, and it starts full.
/// </summary>
public class My : MonoBehaviour
{
    public static My _Instance;
    [Header("血量")]
    public float hp;
    public int totalHp;
    private Slider hpSlider;

    void Awake()
    {
        _Instance = this;
    }

    void Start()
    {
        // Read in Start, after GameManager.Awake has written the starter profile.
        totalHp = (int)(PlayerPrefs.GetInt("MyHP", 5000) * (1 + PlayerPrefs.GetInt("BigCB", 1) / 100f));
        hp = totalHp;
        hpSlider = GetComponentInChildren<Slider>();
        if (hpSlider != null)
        {
            hpSlider.value = 1;
        }
    }

    /// <summary>
    /// A negative damage heals, never above totalHp. At 0 the match is over: the Over panel shows
    /// and time stops until UIManager.OverBtn restarts.
    /// </summary>
    public void TakeDamage(float damage)
    {
        // Once the castle has fallen, further hits are ignored.
        if (hp <= 0)
        {
            return;
        }
        hp = Mathf.Min(hp - damage, totalHp);
        if (hpSlider != null)
        {
            hpSlider.value = hp / totalHp;
        }
        if (hp <= 0)
        {
            UIManager._Instance.Over.SetActive(true);
            Time.timeScale = 0;
        }
    }
}
