/*
 * Builds and removes air-corridor paths in the scene, driven by the reactive HadShowMovePathIndex.
 * The constructor subscribes to it. A negative value destroys every built path. A non-negative
 * value builds each path index that ShowAirCorridorPath returns for it, or, when that result is
 * null, the path with the value itself. Each built path gets its own root object, recorded in
 * Dic_HadCreatAirCorridor under its index, so a later request for the same index is skipped.
 */
using System.Collections.Generic;
using UniRx;
using UnityEngine;

public class AirCorridorPathControl : Singlton<AirCorridorPathControl>, IAirCorridorPathControl
{
    /// <summary>
    /// 已经创建了的空中通道<int 路径的索引 , GameObject> 空气城道路径根节点
    /// </summary>
    public Dictionary<int, GameObject> Dic_HadCreatAirCorridor { get; set; }
    /// <summary>
    /// 临时显示的工人移动的路径的序号 方便加入到点击事件中来
    /// </summary>
    public ReactiveProperty<int> HadShowMovePathIndex { get; set; } = new ReactiveProperty<int>(-1);

    public AirCorridorPathControl()
    {
        Dic_HadCreatAirCorridor = new Dictionary<int, GameObject>();
        ListenHadShowMovePathIndexChagne();
        
    }


    public void CleanAllAirCorridor()
    {
        // Resetting to -1 notifies the subscriber only when the value actually changes. The
        // subscriber then calls this method again and empties the dictionary, so the loop below
        // may find nothing left.
        HadShowMovePathIndex.Value = -1;

        foreach (var data in Dic_HadCreatAirCorridor)
        {
            if (data.Value != null)
            {
                GameObject.Destroy(data.Value);
            }
        }

        Dic_HadCreatAirCorridor.Clear();
    }

    #region 创建空中通道
    /// <summary>
    /// 创建空中通道路径
    /// </summary>
    /// <param name="pathIndex">路径的索引</param>
    public void CreatAirCorridorPath(int pathIndex)
    {
        // Skipping an index that is already built keeps the Add in SaveHadCreatAircorridor from
        // meeting a duplicate key.
        if (Dic_HadCreatAirCorridor.ContainsKey(pathIndex))
        {
            return;
        }

        List<BrichInfo> list_pathBrich = MapDataGet.GetData(GameDataMgr.Simple.MakingLevel).AirCorridor(pathIndex);

        if ((list_pathBrich == null) || list_pathBrich.Count == 0)
        {
            return;
        }

        GameObject airCorridorBrich = Resources.Load<GameObject>("MapModule/AirCorridor/AirCorridor_brick");

        GameObject louti = Resources.Load<GameObject>("MapModule/AirCorridor/Louti");

        // All paths share one top-level object, found by name or created at the origin on first
        // use; each path then gets its own child named Air_ plus its index.
        GameObject _BarricadeRoot = GameObject.Find("AirCorridorPath");

        if (_BarricadeRoot == null)
        {
            _BarricadeRoot = new GameObject("AirCorridorPath");
            _BarricadeRoot.transform.position = Vector3.zero;
        }

        Transform corridorBarricadeRoot = new GameObject("Air_" + pathIndex).transform;

        corridorBarricadeRoot.SetParent(_BarricadeRoot.transform);

        corridorBarricadeRoot.position = Vector3.zero;

        foreach (var brickInfo in list_pathBrich)
        {
            Transform trans_temp = null;

            // Type 1 places a corridor brick and type 2 a Louti piece; position, rotation and
            // scale then come from the record.
            switch (brickInfo.type)
            {
                case 1:
                    trans_temp = Object.Instantiate(airCorridorBrich, corridorBarricadeRoot, false).transform;
                    break;
                case 2:
                    trans_temp = Object.Instantiate(louti, corridorBarricadeRoot, false).transform;
                    break;
                default:
                    break;
            }

            trans_temp.SetPositionAndRotation(UnitTrans.ToPosition(brickInfo.MPosition), UnitTrans.ToQuaternion(brickInfo.MQuaternion));

            trans_temp.localScale = UnitTrans.Toscale(brickInfo.MScale);

            Singlton<GameAutoCombin>.Instance.Add(trans_temp.gameObject);
        }

        // A path is recorded only after every brick is placed, and never when the brick list is
        // empty or missing, since those cases return earlier.
        SaveHadCreatAircorridor(pathIndex, corridorBarricadeRoot.gameObject);
    }

    public void ListenHadShowMovePathIndexChagne()
    {
        HadShowMovePathIndex.Subscribe(value =>
        {
            IDebug.Log("更新工人路径:" + value);
            if (value < 0)//-1 默认值
            {
                CleanAllAirCorridor();
            }
            else//有数值
            {
                int[] arr_showAirCorridor = MapDataGet.GetData(GameDataMgr.Simple.MakingLevel).ShowAirCorridorPath(value);

                // Null means the value has no list of linked paths, so only the path with that
                // index is built.
                if (arr_showAirCorridor == null)//构建当前工人移动的轨迹
                {
                    CreatAirCorridorPath(value);//构建当前工人移动的轨迹
                }
                else//构建新的轨迹
                {
                    foreach (int item in arr_showAirCorridor)
                    {
                        CreatAirCorridorPath(item);
                    }
                }
            }

        });
    }

    /// <summary>
    /// 保存刚刚创建的空中通道
    /// </summary>
    /// <param name="index"></param>
    /// <param name="obj"></param>
    public void SaveHadCreatAircorridor(int index , GameObject obj)
    {
        Dic_HadCreatAirCorridor.Add(index, obj);
    }
    #endregion

    public void Init()
    {
        IDebug.Log("AirCorridorPathControl.Init");
    }

}
