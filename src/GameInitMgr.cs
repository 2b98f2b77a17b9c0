/*
 * Survives scene loads and runs one coroutine that polls every 0.02 seconds until MainGame reports
 * it is initialized. It then starts a fixed list of subsystems in order, waiting 0.02 seconds
 * between each.
 */
using Tool.Utils;
using UnityEngine;

/// <summary>
/// 所有需要处理一些东西，增加流程在此处
/// 
/// 并用唯一的协成控制
/// </summary>
public class GameInitMgr : MonoBehaviour
{
    private WaitForSeconds delay = new WaitForSeconds(0.02f);
    private void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }
    public void Start()
    {
        // The coroutine is started by its method name as a string, so renaming IE_Start without
        // updating this string stops it from running.
        StartCoroutine("IE_Start");
    }

    System.Collections.IEnumerator IE_Start()
    {
        while (!Singlton<MainGame>.Instance.IsGameInited)
        {
            yield return delay;
        }
        yield return delay;
        Singlton<MainGame>.Instance.InitBuildingSchduleReward();

        yield return delay;
        UIMapMgr.Instance.Init();

        yield return delay;
        Singlton<ShareRedSchduleData>.Instance.Init();

    
        yield return delay;
        Singlton<AirCorridorPathControl>.Instance.Init();
        yield return delay;
        SignInItemMgr.Instance.Init();
        //初始化自动铺展SDK
        yield return delay;
        ListenAutoShowInitAD.AutoCreat();
        yield return delay;
        //监听键盘
        InitKeyMgr.Instance.Init();
        yield return delay;
        //自动初始化
        UtilsInit.AutoRunInit();
        yield return delay;
  
        PublicLogInfo.Init();
        yield return delay;

        yield return null;
    }
}
