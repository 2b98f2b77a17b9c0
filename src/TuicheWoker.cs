/*
 * Cycles a three-step state that reveals children of head, and when ended at step two hides them
 * and calls FlyTools on the tool panel if one exists.
 */
using UnityEngine;

public class TuicheWoker : MonoBehaviour
{
    public Transform head;

    public int step;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    public void SetSetp()
    {
        // step goes 1, 2, 3 and back to 0: step 1 shows child 1, step 2 child 2, and step 3 shows
        // child 0 and resets, so head needs at least three children.
        step++;
        if (step == 3)
        {
            StepThree();
            step = 0;
        }
        if (step == 1)
        {
            StepOne();
        }
        if (step == 2)
        {
            StepTwo();
        }
    }

    public void EendStep()
    {
        if (step == 2)
        {
            for (int i = 0; i < head.childCount; i++)
            {
                head.GetChild(i).gameObject.SetActive(false);
            }
            IDebug.Log("获得碎片");
            if (BuildToolPanel.Instance != null)
                BuildToolPanel.Instance.FlyTools();
        }
    }

    public void StepOne()
    {
        head.GetChild(1).gameObject.SetActive(true);
    }

    public void StepTwo()
    {
        head.GetChild(2).gameObject.SetActive(true);
    }

    public void StepThree()
    {
        head.GetChild(0).gameObject.SetActive(true);
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
