/*
 * On Awake, stops game logic, empties the brick pool and the brick store points, then forces
 * garbage collection.
 */
using UnityEngine;

public class ResClean : MonoBehaviour
{
    public void Awake()
    {
        // 让游戏所有逻辑结束
        MainGame.Instance.NeedStopLogic();

        // 销毁砖块管理
        BrickPoolMgr.Instance.CleanAllBrick();

        // 销毁砖块储存点
        BrickParentMgr.Instance.CleanAll();


        // 进行垃圾回收
        System.GC.Collect();
    }


}
