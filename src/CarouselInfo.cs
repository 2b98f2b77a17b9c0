/*
 * Scrolls a row of UI texts sideways in a loop, each showing a congratulation line built from a
 * table of prize entries with generated names. Start fills the table, records each text's starting
 * world position as a numbered slot, then InfoMove writes the first messages and starts a
 * repeating UniRx timer. On each tick every text slides one slot down. The text wrapping from slot
 * 0 to the last slot is hidden, refilled with the next entry, and shown again when its tween ends.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 恭喜 ： xxxxx 领取 XXX
/// 多条滚动显示
/// </summary>
public class CarouselInfo : MonoBehaviour {

    /// <summary>
    /// Maps a slot number to the world position its text had at Start. The slots stay fixed; only
    /// the texts move between them.
    /// </summary>
    Dictionary<int, Vector2> mDic_Index_Pos = new Dictionary<int, Vector2>();
    /// <summary>
    /// Each text's current slot. Every tick lowers each value by one, and 0 wraps to the last slot.
    /// </summary>
    Dictionary<Transform, int> mDic_text_index = new Dictionary<Transform, int>();
    [Tooltip("展示文本信息集")]
    public Text[] ShowInfoTexts;
    [Tooltip("滑动速度")]
    public float MoveSpeed;
    [Tooltip("停留时间")]
    public float StopTime;
    // Start is called before the first frame update

    void Start() {
        InitInfo();
        for (int i = 0; i < ShowInfoTexts.Length; i++) {
            var index = i;
            mDic_Index_Pos.Add(index, ShowInfoTexts[i].transform.position);
            this.mDic_text_index.Add(this.ShowInfoTexts[i].transform, index);
        }
        InfoMove();
    }

    void InfoMove() {
        // Slide duration in seconds. A MoveSpeed of 2 gives 0.5 s per slide and a tick period of
        // 0.5 + StopTime.
        float mspeed = 1 / this.MoveSpeed;
      int infodirIndex = 0;
        for (int i1 = 0; i1 < ShowInfoTexts.Length; i1++) {
            // Entries are keyed from 1, so text i gets entry i+1. After this loop infodirIndex
            // equals the text count, so with three texts the first refill uses entry 4.
            infodirIndex = infodirIndex + 1;
            SetInfo(infodirIndex, ShowInfoTexts[i1]);
        }
        var timer= Observable.Interval(TimeSpan.FromSeconds(mspeed + StopTime)).Subscribe(_ => {

            foreach (var item in this.mDic_text_index) {

                int mindex = item.Value - 1;
                if (mindex < 0) {
                    mindex = this.ShowInfoTexts.Length - 1;
                }
                mDic_Index_Pos.TryGetValue(mindex, out Vector2 mTarPos);
                // The wrapping text is hidden before it slides back across the others. It gets its
                // next message while hidden, so the change is not seen.
                if (mindex == this.ShowInfoTexts.Length - 1) {
                    item.Key.HideCanvasGroup();  
                    infodirIndex++;
                    // Entries cycle through 1..mConfigDataCount, so with six entries, 6 is
                    // followed by 1.
                    if(infodirIndex>this.mConfigDataCount) {
                        infodirIndex=1;
                    }
                    SetInfo(infodirIndex, item.Key.GetComponent<Text>());
                }
                // Only x is tweened, linearly over mspeed, so each text keeps its own y.
                item.Key.DOMoveX(mTarPos.x, mspeed).SetEase(Ease.Linear).OnComplete(() => {
                    if (mindex == this.ShowInfoTexts.Length - 1) {
                        item.Key.ShowCanvasGroup();

                    }
                });
            }

            // Slots are updated only after every tween has started, so each tween above used the
            // old slot.
            for (int i = 0; i < ShowInfoTexts.Length; i++) {
                this.mDic_text_index.TryGetValue(ShowInfoTexts[i].transform, out int mindex);
                mindex--;
                if (mindex < 0) {
                    mindex = this.ShowInfoTexts.Length - 1;
                }
                mDic_text_index[ShowInfoTexts[i].transform] = mindex;
            }


        });
        // Ties the subscription to this component, so the timer stops when the object is
        // destroyed.
        timer.AddTo(this);
    }
    /// <summary>
    /// 设置滚动字幕内容
    /// </summary>
    /// <param name="index"></param>
    private void SetInfo(int index, Text mtext) {
        // An index with no entry falls back to the first non-null entry in the table.
        this.mDic_infoMgr.TryGetValue(index, out InfoAttribute info);
        if (info == null) {
            foreach (var item in mDic_infoMgr) {
                if (item.Value != null) {
                    info = item.Value;
                    break;
                }
            }
        }
        mtext.text = string.Format("恭喜 {0} 获得珍贵的 {1} ", info.Name, info.Dir);
    }
    public class InfoAttribute {
        public int Index;
        public string Name;
        public string Dir;
    }
    /// <summary>
    /// 滚动字幕名称存储
    /// </summary>
    private Dictionary<int, InfoAttribute> mDic_infoMgr = new Dictionary<int, InfoAttribute>();
    /// <summary>
    /// 信息数量
    /// </summary>
    private int mConfigDataCount;
    /// <summary>
    /// 滚动字幕初始化
    /// </summary>
    private void InitInfo() {
        this.mDic_infoMgr.Add(1, new InfoAttribute() { Name = RandomName.GetName_3(true), Dir = "Mater40" });
        this.mDic_infoMgr.Add(2, new InfoAttribute() { Name =RandomName.GetName_3(true), Dir = "Iphone12 Pro MAX" });
        this.mDic_infoMgr.Add(3, new InfoAttribute() { Name = RandomName.GetName_3(true), Dir = "电话卡x200元" });
        this.mDic_infoMgr.Add(4, new InfoAttribute() { Name = RandomName.GetName_3(true), Dir = "小米电视" });
        this.mDic_infoMgr.Add(5, new InfoAttribute() { Name = RandomName.GetName_3(true), Dir = "Airpods2" });
        this.mDic_infoMgr.Add(6, new InfoAttribute() { Name = RandomName.GetName_3(true), Dir = "现金红包0.3元" });
        this.mConfigDataCount = mDic_infoMgr.Count;
    }


}
