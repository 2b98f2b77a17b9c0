using UnityEngine;
/// <summary>
/// Declares no members; it only references the SaveGamePro namespace.
/// </summary>
public class SaveGameProExtension
{

}
