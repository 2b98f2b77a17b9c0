/*
 * Keeps its canvas object alive across scene loads and, on start, logs and opens the main panel
 * through the panel manager.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
public class MianCanvas : MonoBehaviour
{
    void Start()
    {
        IDebug.LogError("MainCanvas");
        DontDestroyOnLoad(gameObject);
        UIPanelManager.Instance.PushPanel(PanelType.MainPanel);
      

    }

    // Update is called once per frame
    void Update()
    {
 
    }
}
