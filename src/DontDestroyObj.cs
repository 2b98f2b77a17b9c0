/*
 * Keeps its GameObject alive across scene loads, starting from its first frame.
 */
using UnityEngine;

public class DontDestroyObj : MonoBehaviour
{
    void Start()
    {
        DontDestroyOnLoad(this.gameObject);
    }
}
