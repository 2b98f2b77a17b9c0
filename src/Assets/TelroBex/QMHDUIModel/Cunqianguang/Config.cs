/*
 * Reads the config_cunqianguang rows from EasyExcelExtension's data manager and groups them by
 * their index field into mDic, once per run via Init. GetYuanbao(haves) finds the row whose Area
 * range holds an amount and returns a random value between that row's Min and Max. GetWithdrawKey
 * returns the Withdrawkey of the first row in a group. mDic stays empty until Init runs, so
 * GetWithdrawKey and CunqianguanData.InitData depend on Init. GetYuanbao(haves) reads the row list
 * directly and does not.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using EasyExcelGenerated;
using static EasyExcelExtension;

namespace Assets.TelroBex.QMHDUIModel.Cunqianguang
{
    /// <summary>
    /// 配置表存储
    /// </summary>
    public class Config
    {
        /// <summary>
        /// Rows are grouped by index in the order the data manager returns them. The first row of
        /// each group is the one GetWithdrawKey and CunqianguanData.InitData read.
        /// </summary>
        public static Dictionary<int, List<config_cunqianguang>> mDic { get; private set; } = new Dictionary<int, List<config_cunqianguang>>();
        public static bool IsInited { get; private set; } 

        #region magic
        /// <summary>
        /// 初始化
        /// </summary>
        public static void Init()
        {
            if (IsInited)
                return;
            // The flag is set before loading, so a repeated call returns at once and never appends
            // the rows to the lists a second time.
            IsInited = true;
            LoadConfigInfo();
        }
        #endregion

        #region 内部方法

        private static void LoadConfigInfo()
        {
            List<config_cunqianguang> list = EasyExcelExtension.EffDataMgr.GetList<config_cunqianguang>();
            foreach (var item in list)
            {
                if(!mDic.ContainsKey(item.index))
                {
                    mDic.Add(item.index, new List<config_cunqianguang>(5));
                }
                mDic[item.index].Add(item);
            }

        }
        #endregion

        #region 外部调用

        /// <summary>
        /// The Obsolete attribute's second argument is true, so any call to this overload fails to
        /// compile.
        /// </summary>
        [Obsolete("无效调用",true)]
        public static int GetYuanbao(int index, int haves)
        {
            if (!mDic.ContainsKey(index))
            {
                Debug.Log($"输入异常:{index}");
                return 0;
            }
            //总数(在那个区间)
            //在那一区间随机取值

            int value = 0;
            List<config_cunqianguang> mlist1 = mDic[index];
            for (int i = 0; i < mlist1.Count; i++)
            {
                config_cunqianguang temp = mlist1[i];
                if (temp.Area[0] <= haves && haves < temp.Area[1])
                {
                    value = UnityEngine.Random.Range(temp.Min, temp.Max);
                }
            }

            return value;
        }

        /// <summary>
        /// 计算每日获得元宝 总数
        /// </summary>
        /// <returns></returns>
        public static int GetYuanbao(int haves)
        {
            int value = 0;
            Debug.Log($"输入值:{haves}");
            List<config_cunqianguang> list = EasyExcelExtension.EffDataMgr.GetList<config_cunqianguang>();
            int count = list.Count;
            for (int i = 0; i < count; i++)
            {
                var item = list[i];
                Debug.Log($"{item.Area[0]}-{item.Area[1]}");
                // The range is half-open: with Area {0,1000}, haves 1000 does not match. The first
                // matching row wins because of the break. The integer Random.Range excludes Max,
                // so Min 10 and Max 20 give 10 to 19. If no row matches, the result is 0.
                if (item.Area[0] <= haves && haves < item.Area[1])
                {
                    value = UnityEngine.Random.Range(item.Min, item.Max);
                    Debug.Log($"取值:{value}");
                    break;
                } 
            }

            return value;
        }

        /// <summary>
        /// 提现key
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public static string GetWithdrawKey(int index, float withdrawValue)
        {
            // An unknown index gives null after logging. Otherwise the result is the key of the
            // group's first row.
            if (!mDic.ContainsKey(index))
            {
                Debug.Log($"输入异常:{index}");
                return  null;
            }
            return mDic[index][0].Withdrawkey;
        }
        #endregion
    }

}
