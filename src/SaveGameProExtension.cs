using UnityEngine;
using SaveGamePro;
/// <summary>
/// Declares no members; it only references the SaveGamePro namespace.
/// </summary>
public class SaveGameProExtension
{

}
