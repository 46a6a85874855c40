/*
 * Keeps one GunManager in _Instance; any later copy destroys its own GameObject in Awake.
 */
using UnityEngine;

public class GunManager : MonoBehaviour
{
    public static GunManager _Instance;

    private void Awake()
    {
        if (_Instance == null)
        {
            _Instance = this;
        }
        else if (_Instance != this)
        {
            Destroy(this.gameObject);
        }
    }
    private void Start()
    {
    }
}
