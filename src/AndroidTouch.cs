/*
 * Pans the object this component sits on across the world XZ plane, either by holding the middle
 * mouse button or by dragging one finger, and clamps its position into a rectangle after each
 * move. The N and M keys play sounds through Audioman, and also print when GameManager's debug
 * switch is on. Touch panning runs only while UIBool is true, and other scripts can reach this
 * flag through the static _Instance set in Awake.
 */
using UnityEngine;
using DG.Tweening;

public class AndroidTouch : MonoBehaviour
{
    public static AndroidTouch _Instance;
    Vector2 m_screenPos;
    /// <summary>
    /// Gates only the touch branch; mouse panning and the key sounds run either way.
    /// </summary>
    public bool UIBool = true;
    void Awake()
    {
        _Instance = this;
    }
    // Start is called before the first frame update
    void Start()
    {
        Input.multiTouchEnabled = true;
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetMouseButton(2))
        {
            // Translate moves in local space, and the two negations cancel, so a Mouse X of 0.2
            // moves the object 1 unit along its local +x.
            gameObject.transform.Translate(Vector3.left * Input.GetAxis("Mouse X") * -5f);
            gameObject.transform.Translate(Vector3.back * Input.GetAxis("Mouse Y") * -5f);
            // Mouse panning keeps world x within -22 to 24 and z within -15 to 10.
            if (gameObject.transform.position.x <= -22)
            {
                gameObject.transform.position = new Vector3(-22, gameObject.transform.position.y, gameObject.transform.position.z);
            }
            if (gameObject.transform.position.x >= 24)
            {
                gameObject.transform.position = new Vector3(24, gameObject.transform.position.y, gameObject.transform.position.z);
            }
            if (gameObject.transform.position.z >= 10)
            {
                gameObject.transform.position = new Vector3(gameObject.transform.position.x, gameObject.transform.position.y, 10);
            }
            if (gameObject.transform.position.z <= -15)
            {
                gameObject.transform.position = new Vector3(gameObject.transform.position.x, gameObject.transform.position.y, -15);
            }
        }
        if (Input.GetKeyDown(KeyCode.N))
        {
            if(GameManager._Instance.DebugSwitch == true)
            {
                print(22);
            }
            Audioman.Instance.Play("ScoreMedium_SFX");
        }
        if (Input.GetKeyDown(KeyCode.M))
        {
            Audioman.Instance.Play("VOC_Warrior_Combo_001");
            if (GameManager._Instance.DebugSwitch == true)
            {
                print(55);
            }
        }
        if (UIBool)
        {


            // This return ends Update, which is why the key checks above must come before it.
            if (Input.touchCount <= 0)
            {
                return;
            }
            // Two or more fingers are ignored.
            if (Input.touchCount == 1)   //单指
            {
                if (Input.touches[0].phase == TouchPhase.Began)
                {
                    m_screenPos = Input.touches[0].position;
                }
                if (Input.touches[0].phase == TouchPhase.Moved)
                {
                    // The object moves against the finger, scaled by frame time, so a 100-pixel
                    // drag in a 0.02 s frame moves it 2 units along local -x.
                    transform.Translate(new Vector3(-Input.touches[0].deltaPosition.x * Time.deltaTime, 0, -Input.touches[0].deltaPosition.y * Time.deltaTime));

                }
                if (gameObject.transform.position.x <= -22)
                {
                    gameObject.transform.position = new Vector3(-22, gameObject.transform.position.y, gameObject.transform.position.z);
                }
                if (gameObject.transform.position.x >= 24)
                {
                    gameObject.transform.position = new Vector3(24, gameObject.transform.position.y, gameObject.transform.position.z);
                }
                // Touch caps z at 3.5 rather than the mouse's 10. Because the clamps run on every
                // single-touch frame, a stationary finger also snaps a mouse-panned z of 8 back to
                // 3.5.
                if (gameObject.transform.position.z >= 3.5f)
                {
                    gameObject.transform.position = new Vector3(gameObject.transform.position.x, gameObject.transform.position.y, 3.5f);
                }
                if (gameObject.transform.position.z <= -15)
                {
                    gameObject.transform.position = new Vector3(gameObject.transform.position.x, gameObject.transform.position.y, -15);
                }
            }
        }

    }

}
