/*
 * Destroys its GameObject in Awake unless the flag at the current platform's enum value is set.
 */
using UnityEngine;

public class AvailableOnPlatform : MonoBehaviour {
    public bool[] available;
    void Awake()
    {
        if(!available[(int)Application.platform])
        {
            Destroy(gameObject);
        }
    }
}
