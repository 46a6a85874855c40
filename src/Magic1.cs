/*
 * A spell button with a cooldown that spends saved Energy to set a temporary attack multiplier.
 * Awake works out the multiplier and cost from the saved Magic1LV, Start wires the Button click to
 * SpellCast, and SpellCast checks the cooldown and then Energy before starting the cooldown
 * overlay and SpeedAlter. Update runs two separate timers: the cooldown countdown that drives the
 * mask and text, and the buff timer that calls RestoreSpeed once SpeedattackRateTime has passed.
 * Upgrades spends Coin to raise the level and recomputes the same values.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/* 技能1 */
public class Magic1 : MonoBehaviour,IPointerDownHandler,IPointerUpHandler
{
    public static Magic1 _Instance;

    private float m_CD_Left;
    private bool CD_Trigger;
    private Image m_Masks;
    private Text m_Texts;

    [Header("增强攻击倍率")]
    public int MagicMultiplying;
    
    [Header("是否在增强攻击倍率")]
    public int Multiplying;
    private float Speedtimer;
    bool SpeedtimerBool;
    [Header("增强攻击倍率持续时间")]
    public float SpeedattackRateTime=10;
    /// <summary>
    /// True when no buff is running; SpeedAlter clears it, so a second call only restarts the buff
    /// timer instead of assigning Multiplying again.
    /// </summary>
    bool Setspeed = true;
    [Header("鼓舞魔法特效")]
    public GameObject GWEff;
    GameObject eff;



    [Header("魔法冷却时间")]
    public float m_CD_0 = 30f;
    [Header("消耗魔力")]
    public int Expend=50;

   

    private void Awake()
    {
        _Instance = this;
        // Level 1 gives a multiplier of 30 and a cost of 1*2+48 = 50 Energy; each further level
        // adds 1 and 2.
        MagicMultiplying = PlayerPrefs.GetInt("Magic1LV", 1)+29;
        m_CD_0 = 30f;
        Expend = PlayerPrefs.GetInt("Magic1LV", 1)*2+48;
    }

    void Start()
    {
        CD_Trigger = false;
        m_CD_Left = m_CD_0;
        // Expects child 0 to hold the mask Image and child 1 to contain the countdown Text; both
        // stay hidden until a cast.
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
            m_CD_Left -= Time.deltaTime;
            // The mask drains from full to empty; for example, 15 s left of 30 gives a fillAmount
            // of 0.5.
            m_Masks.fillAmount = m_CD_Left / m_CD_0;
            m_Texts.text = string.Format("{0:F1}", m_CD_Left);
            // Once the time drops below zero the button is ready again and the counter is refilled
            // for the next cast.
            if (m_CD_Left < 0)
            {
                CD_Trigger = false;
                m_CD_Left = m_CD_0;
                m_Masks.enabled = false;
                m_Texts.enabled = false;
            }
        }
        if (SpeedtimerBool)
        {
            Speedtimer += Time.deltaTime;
            if (Speedtimer >= SpeedattackRateTime)
            {
                RestoreSpeed();
            }
        }
    }


    public void SpellCast()
    {
        if (!CD_Trigger)
        {
            // Energy is a saved PlayerPrefs value, so a cast spends it persistently; a missing key
            // reads as 0 and fails the check.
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

    public bool  Upgrades()
    {
        if (GameManager._Instance.DebugSwitch)
        {
            print((int)(PlayerPrefs.GetInt("Magic1LV", 1) * 1.2 * 300));
        }
        // Cost is level * 1.2 * 300 truncated to int, for example 360 Coin at level 1 and 720 at
        // level 2.
        if (PlayerPrefs.GetInt("Coin")>=(int)(PlayerPrefs.GetInt("Magic1LV", 1) * 1.2 * 300))
        {
            PlayerPrefs.SetInt("Coin", PlayerPrefs.GetInt("Coin") - (int)(PlayerPrefs.GetInt("Magic1LV", 1) * 1.2 * 300));
            PlayerPrefs.SetInt("Magic1LV", PlayerPrefs.GetInt("Magic1LV", 1) + 1);
            MagicMultiplying = PlayerPrefs.GetInt("Magic1LV", 1) + 29;
            m_CD_0 = 30f;
            Expend = PlayerPrefs.GetInt("Magic1LV", 1) * 2 + 48;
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
    public void SpeedAlter()
    {
        SpeedtimerBool = true;
        if (Setspeed)
        {
            Multiplying =  MagicMultiplying;
            Setspeed = false;
        } 
        else
        {
            Speedtimer = 0;
        }
        // The effect is parented to the My instance, and RestoreSpeed destroys it when the buff
        // ends.
        eff = Instantiate(GWEff, Vector3.zero, Quaternion.identity, My._Instance.gameObject.transform);
        Audioman.Instance.OnPlay("Xl",80);
    }
    public void RestoreSpeed()
    {
        Multiplying = 0;
        Speedtimer = 0;
        Setspeed = true;
        SpeedtimerBool = false;
        Destroy(eff);
    }

}
