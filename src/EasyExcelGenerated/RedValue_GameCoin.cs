/*
 * Defines a sheet row of four integers, NowMin, NowMax, Min and Max, keyed on NowMin. It also
 * defines the sheet that stores such rows in a list, adds, counts and returns them by index, and
 * forwards OnAfterSerialized to each row, whose hook is empty.
 */
using System;
using System.Collections.Generic;

using UnityEngine;


using EasyExcel;

namespace EasyExcelGenerated
{
	//! file:shuzhi.RedValue_GameCoin:Sheet
	[Serializable]
	public class RedValue_GameCoin:EERowData
{
	#region Members
	
	[SerializeField]
	[EEKeyField]
	private int _NowMin;
	
	[SerializeField]
	private int _NowMax;
	
	[SerializeField]
	private int _Min;
	
	[SerializeField]
	private int _Max;


	

	public int NowMin { get{ return _NowMin; }}

	public int NowMax { get{ return _NowMax; }}

	public int Min { get{ return _Min; }}

	public int Max { get{ return _Max; }}


	#endregion



	public override void OnAfterSerialized() {

	}

}

public class shuzhi_RedValue_GameCoin_Sheet:EERowDataCollection {
	
	[SerializeField]
	private List<RedValue_GameCoin> elements = new List<RedValue_GameCoin>();
	
	public override void AddData(EERowData data) {
		elements.Add(data as RedValue_GameCoin);
	}
	
	public override int GetDataCount()
	{
		return elements.Count;
	}
	
	public override EERowData GetData(int index)
	{
		// Throws when index is negative or not below the count.
		return elements[index];
	}
	
	public override void OnAfterSerialized() {
		foreach (RedValue_GameCoin obj in elements) {
			obj.OnAfterSerialized();
		}
	}
}
}
