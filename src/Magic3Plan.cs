/*
 * Aims and fires the third spell. TestDown, called on a button press, spends Energy and spawns a
 * fire marker. While keydown is true and the mouse or touch is held, Update moves the marker to
 * where a ray from the main camera hits the Character layer. TestUp then drops the particle effect
 * above the marker, clears keydown and starts Magic3's cooldown, which sets keydown back when it
 * finishes.
 */
using UnityEngine;

public class Magic3Plan : MonoBehaviour
{

    public GameObject particle;
    RaycastHit hit;
    Ray ray;
    /// <summary>
    /// True while the spell is ready; cleared on a completed cast and set again by Magic3 when its
    /// cooldown ends.
    /// </summary>
    public bool keydown;
    GameObject par;

    public GameObject firesprite;
    public GameObject fire;
    public static Magic3Plan _Instance;
    void Awake()
    {
        _Instance = this;
    }
    // Use this for initialization
    void Start()
    {
        keydown = true;
    }
    public void TestDown()
    {
        if (keydown)
        {
            if (PlayerPrefs.GetInt("Energy") >= Magic3._Instance.Expend)
            {
                PlayerPrefs.SetInt("Energy", PlayerPrefs.GetInt("Energy") - Magic3._Instance.Expend);
                // Only one marker exists at a time, so a marker left from the previous cast is
                // replaced.
                if (fire != null)
                {
                    Destroy(fire);
                }
                fire = Instantiate(firesprite, Vector3.zero, Quaternion.identity);
                // Rotates the sprite 90 degrees about X so it lies flat.
                fire.transform.Rotate(new Vector3(90, 0, 0));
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
    public void TestUp()
    {
        if (keydown)
        {
            if (fire != null)
            {
                // Spawns at height 20 above the marker's x and z and is destroyed after 5 seconds.
                par = Instantiate(particle, new Vector3(fire.transform.position.x, 20, fire.transform.position.z), Quaternion.identity);
                
                Audioman.Instance.OnPlay("YS",80);
                Destroy(par, 5);
                keydown = false;
                Magic3._Instance.SpellCast();
            }
        }
    }
    void Update()
    {
        if (keydown)
        {
            if (Input.GetMouseButton(0))
            {
                int characterLayer = LayerMask.NameToLayer("Character");
                LayerMask mask = 1 << LayerMask.NameToLayer("Character");
                ray = Camera.main.ScreenPointToRay(Input.mousePosition);

                if (Physics.Raycast(ray, out hit, float.MaxValue, 1 << characterLayer))
                {
                    if (hit.collider != null)
                    {
                        Vector3 hitPoint = new Vector3(hit.point.x, hit.point.y, hit.point.z);
                        if (fire != null)
                        {

                            // The marker keeps a fixed height of 0.1 and follows only the hit
                            // point's x and z.
                            fire.transform.position = new Vector3(hitPoint.x, 0.1f, hitPoint.z);
                        }
                    }
                }
            }
        }
    }
}
