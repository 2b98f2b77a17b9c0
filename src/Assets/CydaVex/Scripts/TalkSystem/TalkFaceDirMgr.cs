/*
 * Picks a random face entry for a mood and hands it out in a pooled TalkInfo object. GetInfo looks
 * up the mood's table of string keys to TalkFaceType, chooses an entry by its position in the
 * dictionary's enumeration order, then takes a TalkInfo from the pool list and fills it. Callers
 * hand the object back with Recycle_Talkinfo, which returns it to the pool and clears its isUse
 * flag.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.CydaVex.Scripts.TalkSystem
{
    public class TalkFaceDirMgr
    {
        #region 单例
        private static TalkFaceDirMgr mInstance;
        public static TalkFaceDirMgr Instance {
            get {
                if (mInstance == null)
                {
                    mInstance = new TalkFaceDirMgr();
                }
                return mInstance; }
        }
        #endregion
        #region 变量
        /// <summary>
        /// Each mood has its own table of string keys to face types, and GetInfo reads from it. The
        /// 50 is only the starting capacity.
        /// </summary>
        private Dictionary<MoodType, Dictionary<string, TalkFaceType>> mDic_Dir_Type = new Dictionary<MoodType, Dictionary<string, TalkFaceType>>(50);
        /// <summary>
        /// Idle TalkInfo objects. GetNoUseTalkinfo takes them from the front and Recycle_Talkinfo
        /// appends them at the back.
        /// </summary>
        private List<TalkInfo> mList_TalkInfoMgr = new List<TalkInfo>();


        #endregion

        #region 数据表
        public void LoadExcelData()
        {

        }
        #endregion

        #region 对象池
        /// <summary>
        /// When the pool is empty, a new object is added first, so both paths go through the same
        /// take-and-remove step. The returned object leaves the pool and belongs to the caller
        /// until it is recycled.
        /// </summary>
        public TalkInfo GetNoUseTalkinfo(string mdir,TalkFaceType mtype)
        {
            if(mList_TalkInfoMgr.Count == 0)
            {
                TalkInfo mNew = new TalkInfo();
                mList_TalkInfoMgr.Add(mNew);
            }

            TalkInfo info = mList_TalkInfoMgr[0];
            mList_TalkInfoMgr.RemoveAt(0);
            info.Add(mdir, mtype);
            return info;
        }

        public void Recycle_Talkinfo(TalkInfo info)
        {
            mList_TalkInfoMgr.Add(info);
            info.Remove();
        }
        #endregion

        #region 调用接口
        public TalkInfo GetInfo(MoodType moodType) {
            Dictionary<string, TalkFaceType> outDic = mDic_Dir_Type.TryGet(moodType);
            if(outDic == null)
            {
                return null;
            }

            // The integer Random.Range excludes its maximum. For example, Count 3 gives 0, 1 or 2,
            // and the loop stops at the entry in that enumeration position.
            int index = UnityEngine.Random.Range(0, outDic.Count);
            int start = 0;
            string key = null;
            foreach (var item in outDic)
            {
                if(start == index)
                {
                    key = item.Key;
                    break;
                }
                start++;
            }
            return GetNoUseTalkinfo(key, outDic[key]);
        }
        #endregion

        #region 子类
        /// <summary>
        /// Holds one picked key and face type. Add sets isUse and Remove clears it.
        /// </summary>
        public class TalkInfo
        {
            public bool isUse;
            public string dir;
            public TalkFaceType faceType;

            public void Add(string mdir,TalkFaceType mtype)
            {
                dir = mdir;
                faceType = mtype;
                isUse = true;
            }
            public void Remove()
            {
                isUse = false;
            }
        }
        #endregion
    }
}
