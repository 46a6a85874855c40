/*
 * Shows a message on this object's Text for one second; Awake registers the latest instance in
 * _Instance and starts hidden.
 */
using UnityEngine;
using UnityEngine.UI;

public class MagicTips : MonoBehaviour
{
    public static MagicTips _Instance;
    // Use this for initialization
    void Awake()
    {
        _Instance = this;
        gameObject.GetComponent<Text>().enabled=false;
    }

    public void ShowMagicTips(string st)
    {
        gameObject.GetComponent<Text>().enabled = true;
        gameObject.GetComponent<Text>().text = st;
        // Cancelling the pending Close keeps each new message up a full second rather than letting
        // an earlier timer hide it.
        CancelInvoke("Close");
        Invoke("Close", 1);
    }

    public void Close()
    {
        gameObject.GetComponent<Text>().enabled = false;
    }
}
