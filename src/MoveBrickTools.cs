/*
 * Holds an inspector list of brick type numbers paired with resource path strings.
 */
using UnityEngine;

public class MoveBrickTools : MonoBehaviour
{
	public BrickResInfo[] AllBrckInfoRes;
}

[System.Serializable]
public class BrickResInfo {
    public int Type;
    public string Path;
}

public class EditorBrickInfo {
}
