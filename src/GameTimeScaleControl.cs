/*
 * Pushes the inspector-set TimeScale into Unity's global Time.timeScale when the component starts,
 * and again whenever the value is changed later.
 */
using UnityEngine;
using UnityEngine.Profiling;
public class GameTimeScaleControl : MonoBehaviour
{
    public float TimeScale = 1;
    float LastTimeScale;

    void Start()
    {
        Time.timeScale = TimeScale;
        LastTimeScale = TimeScale;
    }
    public void Update()
    {
        // Comparing against the last applied value means the global time scale is written only on
        // frames where TimeScale actually changed.
        if (LastTimeScale != TimeScale)
        {
            LastTimeScale = TimeScale;

            Time.timeScale = TimeScale;
        }
    }
}
