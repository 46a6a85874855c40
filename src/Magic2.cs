/*
 * A healing spell button with a cooldown. Clicking spends saved Energy, starts the cooldown
 * overlay and heals the My instance by a level-based percentage of its maximum HP. Awake works out
 * the heal percentage and Energy cost from Magic2LV, Start hooks the Button to SpellCast, and
 * Update counts the cooldown down. Upgrades trades Coin for a level and recomputes those values.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/* 技能2 */
public class Magic2 : MonoBehaviour, IPointerDownHandler,IPointerUpHandler
{
    public static Magic2 _Instance;
    private float m_CD_Left;// 技能2剩余冷却时间
    private bool CD_Trigger;// 冷却触发器
    private Image m_Masks;
    private Text m_Texts;
    [Header("恢复血量倍率")]
    public int HPMultiplying;
    [Header("治愈魔法特效")]
    public GameObject HPEff;
    /* 魔法冷却时间 */
    [Header("魔法冷却时间")]
    public float m_CD_0 = 50f;
    /* 消耗魔力 */
    [Header("消耗魔力")]
    public int Expend = 100;

    

    private void Awake()
    {
        _Instance = this;//将对象赋值给变量。可以全局调用UI
        // Level 1 heals 20% and costs 1*5+95 = 100 Energy; each further level adds 1 percent and 5
        // Energy.
        HPMultiplying = PlayerPrefs.GetInt("Magic2LV", 1)+19;
        m_CD_0 = 50f;
        Expend = PlayerPrefs.GetInt("Magic2LV", 1) * 5+95;
    }

    void Start()
    {
        CD_Trigger = false;
        m_CD_Left = m_CD_0;
        m_Masks = gameObject.transform.GetChild(0).GetComponent<Image>();
        m_Masks.enabled = false;
        m_Texts = gameObject.transform.GetChild(1).GetComponentInChildren<Text>();
        m_Texts.enabled = false;
        transform.GetComponent<Button>().onClick.RemoveAllListeners();
        transform.GetComponent<Button>().onClick.AddListener(() =>
        {
           
            SpellCast();
            
        });
    }

    void Update()
    {
        if (CD_Trigger)
        {
            m_CD_Left -= Time.deltaTime; // 剩余时间=剩余时间-间隔
            // The mask drains from full to empty as the remaining time falls.
            m_Masks.fillAmount = m_CD_Left / m_CD_0;
            m_Texts.text = string.Format("{0:F1}", m_CD_Left); // 剩余时间%.1f
            if (m_CD_Left < 0)
            {
                CD_Trigger = false;
                m_CD_Left = m_CD_0;
                m_Masks.enabled = false;
                m_Texts.enabled = false;
            }
        }
    }

	/* 释放魔法 */
	public void SpellCast()
    {
        if (!CD_Trigger)
        {
            if (PlayerPrefs.GetInt("Energy") >= Expend)
            {
                PlayerPrefs.SetInt("Energy", PlayerPrefs.GetInt("Energy") - Expend);
                CD_Trigger = true;
                m_Masks.enabled = true;
                m_Masks.fillAmount = 1.0f;
                m_Texts.enabled = true;
                if (GameManager._Instance.DebugSwitch)
                {
                    print("可以释放技能");
                }
                SpeedAlter();
                
            }
            else
            {
                if (GameManager._Instance.DebugSwitch)
                {
                    print("能量不足");
                }
                MagicTips._Instance.ShowMagicTips("能量不足");
            }                
        }
        else
        {
            if (GameManager._Instance.DebugSwitch)
            {
                print("技能冷却中");
            }
            MagicTips._Instance.ShowMagicTips("技能冷却中");
        }
            
        
    }

    public bool Upgrades()
    {
        if (GameManager._Instance.DebugSwitch)
        {
            print((int)(PlayerPrefs.GetInt("Magic2LV", 1) * 1.2 * 600));
        }
        // Cost is level * 1.2 * 600 truncated to int, for example 720 Coin at level 1.
        if (PlayerPrefs.GetInt("Coin") >= (int)(PlayerPrefs.GetInt("Magic2LV", 1) * 1.2 * 600))
        {
            PlayerPrefs.SetInt("Coin", PlayerPrefs.GetInt("Coin") - (int)(PlayerPrefs.GetInt("Magic2LV", 1) * 1.2 * 600));
            PlayerPrefs.SetInt("Magic2LV", PlayerPrefs.GetInt("Magic2LV", 1) + 1);
            HPMultiplying = PlayerPrefs.GetInt("Magic2LV", 1) + 19;
            m_CD_0 = 50f;
            Expend = PlayerPrefs.GetInt("Magic2LV", 1) * 5 + 95;
            return true;
        }
        else
            return false;
    }
    public void OnPointerDown(PointerEventData eventData)
    {
    }

    public void OnPointerUp(PointerEventData eventData)
    {
    }
    /// <summary>
    /// Applies the heal, spawns the effect and plays the sound for a successful cast.
    /// </summary>
    public void SpeedAlter()
    {
        // Maximum HP is MyHP raised by BigCB percent; with the defaults that is 5000*(1+1/100) =
        // 5050, and 20% of it heals 1010.
        int heal = (int)(PlayerPrefs.GetInt("MyHP", 5000) * (1 + PlayerPrefs.GetInt("BigCB", 1) / 100f) * (HPMultiplying * 0.01f));
        // Sets totalHp to that same maximum before the heal is applied.
        My._Instance.totalHp = (int)(PlayerPrefs.GetInt("MyHP", 5000) * (1 + PlayerPrefs.GetInt("BigCB", 1) / 100f));
        print(heal);
        // The heal is passed to TakeDamage as negative damage.
        My._Instance.TakeDamage(-heal);
        // If the heal pushed hp past the maximum, hp is capped at it.
        if (My._Instance.hp >=(PlayerPrefs.GetInt("MyHP", 5000) * (1 + PlayerPrefs.GetInt("BigCB", 1) / 100f)))
        {
            My._Instance.hp = (PlayerPrefs.GetInt("MyHP", 5000) * (1 + PlayerPrefs.GetInt("BigCB", 1) / 100f));
        }
        Instantiate(HPEff, Vector3.zero, Quaternion.identity, My._Instance.gameObject.transform);
        Audioman.Instance.OnPlay("ZY",80);
    }
}
