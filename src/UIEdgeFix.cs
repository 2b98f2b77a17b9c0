/*
 * For each listed RectTransform stretched across its parent, shifts one edge inward by how far
 * value sits from 0.5, at 200 units per whole step.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIEdgeFix : MonoBehaviour
{
    [SerializeField] private List<RectTransform> roots = new List<RectTransform>();

    void Start()
    {
    }


    public void FixEdge(float value)
    {
        foreach (var root in roots)
        {
            if (root.anchorMin == Vector2.zero && root.anchorMax == Vector2.one)
            {
                // Example: 0.6 gives a 20-unit left inset, 0.3 a 40-unit right inset, and 0.5
                // clears both offsets. Roots with other anchors are left alone.
                if (value > 0.5f)
                {
                    root.offsetMin = new Vector2((value - 0.5f) * 200f, 0f);
                    root.offsetMax = new Vector2(0f, 0f);
                }
                else
                {
                    root.offsetMax = new Vector2(-(0.5f - value) * 200f, 0f);
                    root.offsetMin = new Vector2(0f, 0f);
                }
            }
        }
    }
}
