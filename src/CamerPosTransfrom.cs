/*
 * Moves a RectTransform to the world point under a screen position, projected through the main
 * camera onto the rectangle's plane; if the projection fails, the transform stays where it is.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;

public class CamerPosTransfrom
{
    public static void ScreenPointToWorldPointInRectangle(Vector2 pos, RectTransform rectTransform)
    {
        Vector3 worldPoint;
        if (RectTransformUtility.ScreenPointToWorldPointInRectangle(rectTransform, pos, Camera.main, out worldPoint))
        {
            rectTransform.position = worldPoint;
        }
    }
}
