/*
 * Steps through sibling stages named "0", "1" and "2": AnimLanKuang hides the stage it sits under
 * and shows the next one, wrapping from 2 back to 0 and then starting the tool fly-out.
 */
using UnityEngine;

public class Basket : MonoBehaviour
{
    int i;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    public void AnimLanKuang()
    {
        // The parent's name must parse as an integer.
        int a = int.Parse(transform.parent.name);
        transform.parent.gameObject.SetActive(false);
       
        if(a == 2)
        {
            transform.parent.parent.Find("0").gameObject.SetActive(true);
            IDebug.Log("获得工具碎片");
            if(BuildToolPanel.Instance != null)
            {
                BuildToolPanel.Instance.FlyTools();
            }
        }
        else
        {
            transform.parent.parent.Find((a + 1).ToString()).gameObject.SetActive(true);
        }

        IDebug.Log(a);
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
