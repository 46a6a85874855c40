/*
 * Drives a step-by-step beginner guide: each handler hides or shows guide panels, turns on the
 * mask and points RectGuidanceController at the next Image to highlight. Several steps run only
 * once, remembered through PlayerPrefs flags, and one step shows its panel after a delay.
 */
using UnityEngine;
using UnityEngine.UI;

public class Novice : MonoBehaviour
{
    public GameObject[] NoviceImage;
    public GameObject Mask;
    public GameObject Btn;
    public int Nun;



    public Image Ta;
    public Image TaImage1;
    public GameObject FirstTaBtnBtn;
    //关闭
    public GameObject NewbieClose;

    public Image TaImage2;
    public GameObject FirstTaBtnBtn2;

    //墓碑
    public Image MoFa1;
    //手动打开墓碑界面
    public GameObject Xinshoumf;
    public GameObject FirstCloseBtnBtn;


    //墓碑详情
    public GameObject FirstNewMoFa;
    public Image MoFaImage;


    /// <summary>
    /// Set in Awake to the instance that awoke last, so other code can reach it.
    /// </summary>
    public static Novice _Instance;

    void Awake()
    {
        _Instance = this;
    }

    private void Start()
    {

    }

	void Update()
	{

	}


    public void NoviceBth()
    {
        for (int i = 0; i < NoviceImage.Length; i++)
        {
            NoviceImage[i].SetActive(false);
        }

        // Nun is advanced before showing, so with Nun at 0 the second image (index 1) appears; at
        // step 3 the button is hidden and the guide moves to Ta.
        Nun++;

        NoviceImage[Nun].SetActive(true);
        if (Nun == 3)
        {
            Btn.SetActive(false);
            Mask.SetActive(true);
            RectGuidanceController._Instance.NextTarget(Ta);
        }
    }


    public void FirstTaBtn()
    {
        Mask.SetActive(true);
        // The Image to highlight sits three levels down the first-child chain under TaImage1.
        RectGuidanceController._Instance.NextTarget(TaImage1.transform.GetChild(0).GetChild(0).GetChild(0).GetComponent<Image>());
        FirstTaBtnBtn.SetActive(false);
    }



    public void FirstTaBtn2()
    {
        Mask.SetActive(true);
        RectGuidanceController._Instance.NextTarget(TaImage2.GetComponent<Image>());
        FirstTaBtnBtn2.SetActive(false);
    }


    public void FirstClose()
    {
        // The flag is written before the panel opens, so the panel shows only on the first call,
        // even across sessions.
        if (PlayerPrefs.GetInt("Fisrcl", 0) == 0)
        {
            PlayerPrefs.SetInt("Fisrcl", 1);
            Xinshoumf.SetActive(true);
        }
    }


    public void FirstCloseBtn()
    {
        if (PlayerPrefs.GetInt("FirstCloseBtnint", 0) == 0)
        {
            PlayerPrefs.SetInt("FirstCloseBtnint", 1);
            Mask.SetActive(true);
            RectGuidanceController._Instance.NextTarget(MoFa1.GetComponent<Image>());
            FirstCloseBtnBtn.SetActive(false);
        }
    }



    public void FirstMoFa()
    {
        if (PlayerPrefs.GetInt("FirstMoFa", 0) == 0)
        {
            PlayerPrefs.SetInt("FirstMoFa", 1);
            // ShowNewMofa is called by name 8 seconds later.
            Invoke("ShowNewMofa", 8f);
        }
    }


    public void ShowNewMofa()
    {
        FirstNewMoFa.SetActive(true);
    }


    public void ShowNewMofaBtn()
    {
        Mask.SetActive(true);
        RectGuidanceController._Instance.NextTarget(MoFaImage);
        FirstNewMoFa.SetActive(false);
    }
}
