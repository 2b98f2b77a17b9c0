/*
 * Base for condition components; subclasses refresh their data and set MIsComplete.
 */
using UnityEngine;
using UnityEngine.UI;
using UniRx;
public class Withdraw_Condition_base : MonoBehaviour
{
    public bool MIsComplete { get;protected set; }
    public virtual void UpdateConditionData()
    { }
}
