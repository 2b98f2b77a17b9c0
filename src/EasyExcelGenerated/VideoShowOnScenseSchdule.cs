/*
 * Holds a serializable row keyed by an int level, with an int array and a float array. A sheet
 * class keeps such rows in a list and serves them by count and by index.
 */
using System;
using System.Collections.Generic;

using UnityEngine;


using EasyExcel;

namespace EasyExcelGenerated
{
	//! file:shuzhi.VideoShowOnScenseSchdule:Sheet
	[Serializable]
	public class VideoShowOnScenseSchdule:EERowData
{
	#region Members
	
	[SerializeField]
	[EEKeyField]
	private int _level;
	
	[SerializeField]
	private int[] _Schdule;
	
	[SerializeField]
	private float[] _RewardInfo;


	

	public int level { get{ return _level; }}

	/// <summary>
	/// These getters return the stored arrays themselves, not copies, so a caller that writes into
	/// one changes the loaded row's data for every other reader.
	/// </summary>
	public int[] Schdule { get{ return _Schdule; }}

	public float[] RewardInfo { get{ return _RewardInfo; }}


	#endregion



	public override void OnAfterSerialized() {

	}

}

public class shuzhi_VideoShowOnScenseSchdule_Sheet:EERowDataCollection {
	
	[SerializeField]
	private List<VideoShowOnScenseSchdule> elements = new List<VideoShowOnScenseSchdule>();
	
	public override void AddData(EERowData data) {
		elements.Add(data as VideoShowOnScenseSchdule);
	}
	
	public override int GetDataCount()
	{
		return elements.Count;
	}
	
	public override EERowData GetData(int index)
	{
		return elements[index];
	}
	
	public override void OnAfterSerialized() {
		foreach (VideoShowOnScenseSchdule obj in elements) {
			obj.OnAfterSerialized();
		}
	}
}
}
