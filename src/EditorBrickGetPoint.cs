/*
 * Scene marker giving a brick get point its index among cargo points.
 */
using UnityEngine;

public class EditorBrickGetPoint : MonoBehaviour
{
   [Header("第几个货运点")]public int Index;
}
