/*
 * Defines a sheet row of four floats, NowMin, NowMax, Min and Max, with the float NowMin as its
 * key field. It also defines the sheet class that keeps the rows in a list, adds, counts and
 * returns them by index, and forwards OnAfterSerialized to each row.
 */
using System;
using System.Collections.Generic;

using UnityEngine;


using EasyExcel;

namespace EasyExcelGenerated
{
	//! file:shuzhi.RedValue_Rmb:Sheet
	[Serializable]
	public class RedValue_Rmb:EERowData
{
	#region Members
	
	[SerializeField]
	[EEKeyField]
	private float _NowMin;
	
	[SerializeField]
	private float _NowMax;
	
	[SerializeField]
	private float _Min;
	
	[SerializeField]
	private float _Max;


	

	public float NowMin { get{ return _NowMin; }}

	public float NowMax { get{ return _NowMax; }}

	public float Min { get{ return _Min; }}

	public float Max { get{ return _Max; }}


	#endregion



	public override void OnAfterSerialized() {

	}

}

public class shuzhi_RedValue_Rmb_Sheet:EERowDataCollection {
	
	[SerializeField]
	private List<RedValue_Rmb> elements = new List<RedValue_Rmb>();
	
	public override void AddData(EERowData data) {
		// A row of another type is appended as null.
		elements.Add(data as RedValue_Rmb);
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
		foreach (RedValue_Rmb obj in elements) {
			obj.OnAfterSerialized();
		}
	}
}
}
