/*
 * Holds the button and text label for one row of the debug panel's list.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameQAItem : MonoBehaviour
{
    public Button Btn;
    public Text Dir;
}
