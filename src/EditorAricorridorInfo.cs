/*
 * Scene marker giving an air corridor object its path index and type.
 */
using UnityEngine;

public class EditorAricorridorInfo : MonoBehaviour
{
    [Tooltip("隶属于第几条路径")]
    public int PathIndex;

    [Tooltip("类型")]
    public int AirCorridorType;

}
