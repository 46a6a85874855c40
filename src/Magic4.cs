using UnityEngine;

/* 技能4 */
public class Magic4 : MonoBehaviour
{
    public static Magic4 _Instance;

    [Header("魔法4伤害")]
    public int Magic4Harm = 300;

    /* 消耗魔力 */
    [Header("消耗魔力")]
    public int Expend = 50;

    private void Awake()
    {
        _Instance = this;//将对象赋值给变量。可以全局调用UI
        // Damage grows by 30 per level: level 1 deals 300, level 2 deals 330.
        Magic4Harm = PlayerPrefs.GetInt("Magic4LV", 1) * 30 + 270;
        // Energy cost grows by five per level: level 1 costs 50, level 2 costs 55.
        Expend = PlayerPrefs.GetInt("Magic4LV", 1) * 5 + 45;
    }

    public bool Upgrades()
    {
        // Price is level times 600, truncated: level 1 costs 600 coins, level 2 costs 1200.
        if (PlayerPrefs.GetInt("Coin") >= (int)(PlayerPrefs.GetInt("Magic4LV", 1) * 1.2 * 500))
        {
            PlayerPrefs.SetInt("Coin", PlayerPrefs.GetInt("Coin") - (int)(PlayerPrefs.GetInt("Magic4LV", 1) * 1.2 * 500));
            PlayerPrefs.SetInt("Magic4LV", PlayerPrefs.GetInt("Magic4LV", 1) + 1);
            Magic4Harm = PlayerPrefs.GetInt("Magic4LV", 1) * 30 + 270;
            Expend = PlayerPrefs.GetInt("Magic4LV", 1) * 5 + 45;
            return true;
        }
        else
            return false;
    }
}
