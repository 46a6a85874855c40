/*
 * Shows the cooldown for an aimed area spell whose casting runs through Magic3Plan. Pressing the
 * button passes the touch to Magic3Plan.TestDown, which spends Energy, and releasing it calls
 * TestUp, which on a completed cast calls SpellCast here to start the cooldown. When the cooldown
 * ends, Update sets Magic3Plan.keydown so the spell can be aimed again. Magic3Harm and Expend come
 * from Magic3LV and are recomputed by Upgrades.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/* 技能3 */
public class Magic3 : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    public static Magic3 _Instance;
    private float m_CD_Left;// 技能3剩余冷却时间
    private bool CD_Trigger;// 冷却触发器
    private Image m_Masks;
    private Text m_Texts;

    [Header("魔法3伤害")]
    public int Magic3Harm = 500;


    /* 魔法冷却时间 */
    public float m_CD_0 = 20f;
    /* 消耗魔力 */
    [Header("消耗魔力")]
    public int Expend = 80;

    

    private void Awake()
    {
        _Instance = this;//将对象赋值给变量。可以全局调用UI
        // Level 1 deals 500 damage and costs 80 Energy; each further level adds 50 and 8.
        Magic3Harm = PlayerPrefs.GetInt("Magic3LV", 1) * 50+450;
        m_CD_0 = 20f;
        Expend = PlayerPrefs.GetInt("Magic3LV", 1) * 8+72;
    }

    void Start()
    {
        CD_Trigger = false;
        m_CD_Left = m_CD_0;
        m_Masks = gameObject.transform.GetChild(0).GetComponent<Image>();
        m_Masks.enabled = false;
        m_Texts = gameObject.transform.GetChild(1).GetComponentInChildren<Text>();
        m_Texts.enabled = false;
    }

    void Update()
    {
        if (CD_Trigger)
        {
            m_CD_Left -= Time.deltaTime; // 剩余时间=剩余时间-间隔
            m_Masks.fillAmount = m_CD_Left / m_CD_0;
            m_Texts.text = string.Format("{0:F1}", m_CD_Left); // 剩余时间%.1f
            if (m_CD_Left < 0)
            {
                CD_Trigger = false;
                m_CD_Left = m_CD_0;
                m_Masks.enabled = false;
                m_Texts.enabled = false;
                // Allows aiming again in Magic3Plan, which refuses presses while keydown is false.
                Magic3Plan._Instance.keydown = true;
            }
        }
    }
    /* 释放魔法 */
    public void SpellCast()
    {
        // Energy is not checked here because Magic3Plan.TestDown has already spent it.
        if (!CD_Trigger)
        {
            CD_Trigger = true;
            m_Masks.enabled = true; // 图层【Masks】显示
            m_Masks.fillAmount = 1.0f; // 图层显示
            m_Texts.enabled = true; // 文本【Texts】显示
        }
    }

    public bool Upgrades()
    {
        if (GameManager._Instance.DebugSwitch)
        {
            print((int)(PlayerPrefs.GetInt("Magic3LV", 1) * 1.2 * 800));
        }
        // Cost is level * 1.2 * 800 truncated to int, for example 960 Coin at level 1.
        if (PlayerPrefs.GetInt("Coin") >= (int)(PlayerPrefs.GetInt("Magic3LV", 1) * 1.2 * 800))
        {
            PlayerPrefs.SetInt("Coin", PlayerPrefs.GetInt("Coin") - (int)(PlayerPrefs.GetInt("Magic3LV", 1) * 1.2 * 800));
            PlayerPrefs.SetInt("Magic3LV", PlayerPrefs.GetInt("Magic3LV", 1) +1);
            Magic3Harm = PlayerPrefs.GetInt("Magic3LV", 1) * 50+450;
            m_CD_0=20f;
            Expend = PlayerPrefs.GetInt("Magic3LV", 1) * 8+72;

            return true;
        }
        else
            return false;
    }
    public void OnPointerDown(PointerEventData eventData)
    {
        // UIBool stays false for the length of the press and returns to true on release.
        AndroidTouch._Instance.UIBool = false;
        Magic3Plan._Instance.TestDown();
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        AndroidTouch._Instance.UIBool = true;
        Magic3Plan._Instance.TestUp();
    }
}
