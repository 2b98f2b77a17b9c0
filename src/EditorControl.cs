/*
 * Shapes the JSON map file. MapData holds scene objects, path points, brick get points, camera and
 * bus transforms, and air corridor objects, most of them keyed by integer index. BrickGetPointData
 * adds worker and path counts to a point.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class EditorControl
{
    // 所有信息数据，写入json
    [Serializable]
    public class MapData
    {
        // 场景物体
        public Dictionary<int, BrichInfo> MapModuleData;
        // 路径点
        public Dictionary<int, List<PathInfoPos>> PathPoints;
        // 砖块搬运点
        public Dictionary<int, BrickGetPointData> BrickGetPoints;

        // 视角方向
        public TransInfoData CamerInfo;
        public TransInfoData[] BusMovePosInfo;

        public Dictionary<int, BrichInfo> AirCorridorData;
    }

    [SerializeField]
    public class BrickGetPointData 
    {
        public int Workers;
        public int MovePaths;
        public BrickGetPointsInfo Info;
    }

}
