using UnityEngine;

public class BuildWoker : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    /// <summary>
    /// Called from an animation event. Fragments only fly while a BuildToolPanel instance exists.
    /// </summary>
    public void AnimFun()
    {
        IDebug.Log("动画帧时间 加碎片");
        if (BuildToolPanel.Instance != null)
            BuildToolPanel.Instance.FlyTools();
    }


    
    // Update is called once per frame
    void Update()
    {
        
    }
}
