/*
 * Editor debug aid that draws one level's movement paths as colored lines. Three seconds after
 * Start it subscribes to a reactive copy of MovePath_Level. That subscription reloads the level's
 * paths 0 to 9 immediately and again whenever the inspector value changes. Update draws every
 * loaded path each frame.
 */
using System;
using System.Collections.Generic;
using UniRx;
using UnityEngine;

public class WorkerMoveLine : MonoBehaviour
{
    [Header("正在显示第几关的路线图")]
    public int MovePath_Level = 1;

    /// <summary>
    /// Update copies the inspector value in every frame. ReactiveProperty notifies only when the
    /// value differs, so the paths reload only after an actual change.
    /// </summary>
    ReactiveProperty<int> MovePathLevel_UnRix = new ReactiveProperty<int>();

    Dictionary<int, List<GamePathInfoPos>> mDic_Data = new Dictionary<int, List<GamePathInfoPos>>();

    Dictionary<int ,Color> mDic_LineColor = new Dictionary<int, Color>();

	private void Start()
	{
		// Before this timer fires, Update still writes the value, but there is no subscriber yet,
		// so nothing loads.
		Observable.Timer(TimeSpan.FromSeconds(3)).Subscribe(_ =>
        {
            MovePathLevel_UnRix.Value = MovePath_Level;
		    // Subscribing to a ReactiveProperty emits its current value at once, which performs
		    // the first load here.
		    MovePathLevel_UnRix.Subscribe(value =>
		    {
				mDic_Data.Clear();
				MapDataGet.DataMgr mdata = MapDataGet.GetData(MovePath_Level);
		        if (mdata == null)
		        {
		            return;
		        }
				// Path indices 0 to 9 are probed, and indices that do not exist return null and
				// are skipped.
				for (int i = 0; i < 10; i++)
				{
				    List<GamePathInfoPos> mlist = mdata.MovePaths(i);
				    if (mlist != null)
				    {
				        mDic_Data.Add(i, mlist);
				    }
				}
			}).AddTo(this);

		    InitLineColor();
		}).AddTo(this);
	}

    public void Update()
    {
        // Debug.DrawLine lasts one frame by default, so the lines must be drawn again every frame.
        MovePathLevel_UnRix.Value = MovePath_Level;

        ShowLine();
    }

    private void InitLineColor()
    {
        mDic_LineColor.Add(0, Color.black);
        mDic_LineColor.Add(1, Color.green);
        mDic_LineColor.Add(2, Color.red);
        mDic_LineColor.Add(3, Color.white);
        mDic_LineColor.Add(4, Color.yellow);
        mDic_LineColor.Add(5, Color.blue);
    }

    /// <summary>
    /// Paths 0 to 5 have fixed colors. Any other index, or any path drawn before the colors are
    /// initialized, is cyan.
    /// </summary>
    private Color GetColor(int index)
    {
        if (mDic_LineColor.ContainsKey(index))
        {
            return mDic_LineColor[index];
        }
        return Color.cyan;
    }

    private void ShowLine()
	{
		foreach (var item in mDic_Data)
		{
		    List<GamePathInfoPos> mlist = item.Value;
		    int count = item.Value.Count;

            Color mLineColor = GetColor(item.Key);
            for (int i = 0; i < count - 1; i++)
			{
			    Debug.DrawLine(mlist[i].Pos, mlist[i + 1].Pos, mLineColor);
			}
            // A closing segment joins the last point to the first, so each path is drawn as a
            // loop. Example: 3 points give 0→1, 1→2 and 2→0.
            Debug.DrawLine(mlist[count - 1].Pos, mlist[0].Pos, mLineColor);
		}
	}
}
