/*
 * Generic class constrained to MonoBehaviour types that declares no members.
 */
using UnityEngine;

public class MonoSinglton<T> where T : MonoBehaviour
{

}
