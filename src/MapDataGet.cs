/*
 * Loads level map data from JSON text assets and caches it. GetData turns a level number into its
 * real layout number through LoopMapMgr, loads "LevelConfig/Level{n}" from Resources and wraps it
 * in a DataMgr. During play it caches the result per requested level and records that level's
 * brick count in the shared game data. DataMgr keeps the deserialized tables. It groups path
 * points by brick pile once in its constructor, and it converts point positions lazily on request,
 * caching the converted lists.
 */
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;

public class MapDataGet
{
    /// <summary>
    /// Keyed by the requested level, not the real layout. Levels 30 and 40 that both map to layout
    /// 5 therefore each get their own DataMgr.
    /// </summary>
    static Dictionary<int, DataMgr> mDic_DataMgr = new Dictionary<int, DataMgr>(30);
    public static void Init() {
		IDebug.Log ("MapDataGet.Init");
        // Preloads the level currently being built so its data is cached and its brick count is
        // registered.
        GetData(GameDataMgr.Simple.MakingLevel);
    }

    public static DataMgr GetData(int level) {
        // Outside play mode nothing is read from or added to the cache, so each call parses the
        // asset again.
        if (Application.isPlaying)
        {
            if (mDic_DataMgr.ContainsKey(level))
            {
                return mDic_DataMgr[level];
            }
        }

        ProfilerSample.BeginSample("ResourceLoad");
        int trulevel = LoopMapMgr.Instance.GetTrueLevel(level);
        string fileData = Resources.Load<TextAsset>(string.Format("LevelConfig/Level{0}", trulevel))?.text;
        ProfilerSample.EndSample();
        // A missing asset yields null and is not cached, so a later call tries to load it again.
        if (fileData == null)
        {
            return null;
        }

		ProfilerSample.BeginSample("NewDataMgr");
        DataMgr mdata = new DataMgr(fileData);
		ProfilerSample.EndSample();

        if (Application.isPlaying)
        {
            mDic_DataMgr.Add(level, mdata);
            // The brick count is recorded only the first time a level is seen and is never
            // overwritten.
            if (!GameDataMgr.Complex.Data.mDic_brickAllBricks.ContainsKey(level))
            {
                GameDataMgr.Complex.Data.mDic_brickAllBricks.Add(level, mdata.BrickCounts);
            }
        }

        return mdata;
    }

    /// <summary>
    /// Holds one level's map tables as deserialized, plus lookups and caches built on top of them.
    /// The path lists it returns are the cached instances, so changes a caller makes to them are
    /// seen by later callers.
    /// </summary>
    public class DataMgr {
		/// <summary>
		/// 地图层信息
		/// </summary>
        Dictionary<int, BrichInfo> MapModuleData;
		/// <summary>
		/// 航线cell信息 
		/// </summary>
        Dictionary<int, BrichInfo> AirCorridorData;
		/// <summary>
		/// 路点信息
		/// </summary>
        Dictionary<int, List<PathInfoPos>> PathPoints;
        /// <summary>
        ///  砖块Get点信息
        /// </summary>
        Dictionary<int, EditorControl.BrickGetPointData> BrickGetPoints;
        /// <summary>
        ///  路点信息
        /// </summary>
        Dictionary<int, Dictionary<int, List<PathInfoPos>>> mDic_Pile_PathPoints;

        /// <summary>
        /// Equals the number of entries in the map-layer table, read once at construction.
        /// </summary>
        public int BrickCounts { get; private set; }

        /// <summary>
        /// Cache of converted paths by path index, filled by MovePaths(int).
        /// </summary>
        Dictionary<int, List<GamePathInfoPos>> mdic = new Dictionary<int, List<GamePathInfoPos>>();
        //<垛Index，<路点Index,路径信息>>
        Dictionary<int, Dictionary<int, List<GamePathInfoPos>>> mDic_GetData = new Dictionary<int, Dictionary<int, List<GamePathInfoPos>>>(10);
        /// <summary>
        /// 相机位置信息
        /// </summary>
        public TransInfoData CamerInfo;
        public TransInfoData[] BusMovePosInfo;


        /// <summary>
        /// The JSON is deserialized into EditorControl.MapData and its tables are taken over by
        /// reference.
        /// </summary>
        public DataMgr(string data) {
            EditorControl.MapData mdata = JsonConvert.DeserializeObject<EditorControl.MapData>(data);

            MapModuleData = mdata.MapModuleData;
            AirCorridorData = mdata.AirCorridorData;
            PathPoints = mdata.PathPoints;
            BrickGetPoints = mdata.BrickGetPoints;
            CamerInfo = mdata.CamerInfo;
            BusMovePosInfo = mdata.BusMovePosInfo;

            BrickCounts = MapModuleData.Count;


            ProfilerSample.BeginSample("BrickPileNew");
            // Each path is registered under every distinct pile that any of its points names.
            // Example: path 0 with points on piles 1, 1 and 2 gives pile 1 → {0: path0} and pile 2
            // → {0: path0}. The ContainsKey checks keep a repeated pile from adding the same path
            // twice.
            mDic_Pile_PathPoints = new Dictionary<int, Dictionary<int, List<PathInfoPos>>>(4);
            foreach (var pathData in PathPoints)
            {
                foreach (var pilePointData in pathData.Value)
                {
                    if (!mDic_Pile_PathPoints.ContainsKey(pilePointData.BrickPilePoint))
                    {
                        mDic_Pile_PathPoints.Add(pilePointData.BrickPilePoint, new Dictionary<int, List<PathInfoPos>>());
                    }
                    var mpointData = mDic_Pile_PathPoints[pilePointData.BrickPilePoint];
                    if (!mpointData.ContainsKey(pathData.Key))
                    {
                        mpointData.Add(pathData.Key, pathData.Value);
                    }
                }
            }

			ProfilerSample.EndSample();
        }


        public BrichInfo MapScense(int index) {
            // Only the upper bound is checked. The dictionary is then indexed by key, so an index
            // that is below Count but is not a key throws.
            if (index >= MapModuleData.Count) {
                return null;
            }

            return MapModuleData[index];
        }


        /// <summary>
        /// Scans every corridor cell and returns a new list each call, which is empty when no cell
        /// belongs to the given path.
        /// </summary>
        public List<BrichInfo> AirCorridor(int pathIndex) {
            List<BrichInfo> mlist = new List<BrichInfo>();

            foreach (var info in AirCorridorData) {
                if (info.Value.PathPointIndex == pathIndex)
                {
                    mlist.Add(info.Value);
                }

            }
            return mlist;
        }

        /// <summary>
        /// Returns the ShowPathIndex array of the first matching cell in dictionary enumeration
        /// order, or null when there is none.
        /// </summary>
        public int[] ShowAirCorridorPath(int pathIndex)
        {
            int[] ShowpathIndexs = null;

            foreach (var info in AirCorridorData)
            {
                if (info.Value.PathPointIndex == pathIndex)
                {
                    ShowpathIndexs = info.Value.ShowPathIndex;
                    break;
                }
            }

            return ShowpathIndexs;
        }

        /// <summary>
        /// Converts the raw points of one path into game positions with UnitTrans.ToPosition and
        /// caches the list. A missing path returns null and is not cached.
        /// </summary>
        public List<GamePathInfoPos> MovePaths(int pathindex) {
            if (mdic.ContainsKey(pathindex)) {
                return mdic[pathindex];
            }
            
            if (PathPoints.ContainsKey(pathindex))
            {
                List<PathInfoPos> mPoints = PathPoints[pathindex];
                List<GamePathInfoPos> mlist = new List<GamePathInfoPos>(mPoints.Count);
                for(int index = 0; index < mPoints.Count; index++)
                {
                    // Besides the converted position, the get-point flag and the pile number are
                    // copied onto the game-side point.
                    GamePathInfoPos minfo = new GamePathInfoPos(UnitTrans.ToPosition(mPoints[index].MPosition), mPoints[index].IsBrichiGetPoint, mPoints[index].BrickPilePoint);
                    mlist.Add(minfo);
                }
                mdic.Add(pathindex, mlist);

                return mlist;
            }

            return null;
        }

        /// <summary>
        /// 获取垛子的运砖路点的个数
        /// </summary>
        /// <param name="pileIndex"></param>
        /// <returns></returns>
        public int GetBrickPileMovePaths(int pileIndex)
        {
            // Counts how many distinct paths pass through a pile. When the lookup yields null it
            // logs an error and reports 0.
            Dictionary<int, List<PathInfoPos>> mdata_Pile = mDic_Pile_PathPoints.TryGet(pileIndex);
            if (mdata_Pile == null)
            {
                IDebug.LogError("获取路点路径数为空:" + pileIndex);
                return 0;
            }
            return mdata_Pile.Count;
        }

        /// <summary>
        /// 是否包含Pile号
        /// </summary>
        /// <param name="pileIndex"></param>
        /// <returns></returns>
        public bool IsContainPile(int pileIndex)
        {
            // True only for piles that some path point references in the loaded data.
            return mDic_Pile_PathPoints.ContainsKey(pileIndex);
        }

        /// <summary>
        /// Returns the path with key index within a pile's path group, converted to game positions.
        /// Results are cached in mDic_GetData, per pile and then per path.
        /// </summary>
        public List<GamePathInfoPos> MovePaths(int pileIndex,int index)
        {
            Dictionary<int, List<GamePathInfoPos>> mdata = mDic_GetData.TryGet(pileIndex);
            List<GamePathInfoPos> mlist;
            if (mdata != null)
            {
                mlist = mdata.TryGet(index);
                if (mlist != null)
                {
                    return mlist;
                }
            }

            List<PathInfoPos> mPoints = mDic_Pile_PathPoints.TryGet(pileIndex).TryGet(index);

            mlist = new List<GamePathInfoPos>(mPoints.Count);
            for (int index1 = 0; index1 < mPoints.Count; index1++)
            {
                var pos = mPoints[index1];
                GamePathInfoPos minfo = new GamePathInfoPos(UnitTrans.ToPosition(pos.MPosition), pos.IsBrichiGetPoint, pos.BrickPilePoint);
                mlist.Add(minfo);

                // The list is registered in the cache during the first loop pass, and later passes
                // only find it already present. The cached entry is the same instance that is
                // returned.
                if (!mDic_GetData.ContainsKey(pileIndex))
                {
                    mDic_GetData.Add(pileIndex, new Dictionary<int, List<GamePathInfoPos>>());
                }
                var mdata_index = mDic_GetData.TryGet(pileIndex);
                if(!mdata_index.ContainsKey(index))
                {
                    mdata_index.Add(index, mlist);
                }
            }
            return mlist;
        }

        /// <summary>
        /// Returns null for an index with no brick get point.
        /// </summary>
        public EditorControl.BrickGetPointData BrickGetPointInfo(int index)
        {
            if (!BrickGetPoints.ContainsKey(index))
            {
                return null;
            }
            return BrickGetPoints[index];
        }


    }
}
