using UnityEngine;
/// <summary>
/// Boos出动动画
/// </summary>
public class BoosMain : MonoBehaviour
{
    /// <summary>
    /// 获得动画组件
    /// </summary>
    public Animator Anima;
    // Use this for initialization
    void Start()
    {

    }

    private void OnEnable()
    {
        // Fallback: the object hides after 5 seconds even if the animation check never fires.
        Invoke("Close", 5f);
    }

    public void Close()
    {
        gameObject.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        if(Anima.GetCurrentAnimatorClipInfo(0)[0].clip.name.Equals("BoosAnimation"))
        {
            // Hides once more than 90% of BoosAnimation has played.
            if(Anima.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.9f)
            {
                gameObject.SetActive(false);
            }
        }
    }
}
