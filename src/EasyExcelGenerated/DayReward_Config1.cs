/*
 * Defines the rows of one spreadsheet sheet and the list-backed sheet that holds them. The sheet
 * adds rows, counts them, returns them by index and forwards OnAfterSerialized to each row, which
 * has nothing to do.
 */
using System;
using System.Collections.Generic;

using UnityEngine;


using EasyExcel;

namespace EasyExcelGenerated
{
	//! file:shuzhi.DayReward_Config1:Sheet
	[Serializable]
	public class DayReward_Config1:EERowData
{
	#region Members
	
	[SerializeField]
	private int _ID;
	
	/// <summary>
	/// The string Key, not the numeric ID, carries EEKeyField.
	/// </summary>
	[SerializeField]
	[EEKeyField]
	private string _Key;
	
	[SerializeField]
	private float _Withdraw;
	
	[SerializeField]
	private int _IsTrueWithdraw;
	
	/// <summary>
	/// The array properties return the stored array itself, so changing an element through them
	/// changes the row.
	/// </summary>
	[SerializeField]
	private float[] _SchduleInfo1;
	
	[SerializeField]
	private float[] _SchduleInfo2;
	
	[SerializeField]
	private float[] _SchduleInfo3;
	
	[SerializeField]
	private float[] _SchduleInfo4;


	

	public int ID { get{ return _ID; }}

	public string Key { get{ return _Key; }}

	public float Withdraw { get{ return _Withdraw; }}

	public int IsTrueWithdraw { get{ return _IsTrueWithdraw; }}

	public float[] SchduleInfo1 { get{ return _SchduleInfo1; }}

	public float[] SchduleInfo2 { get{ return _SchduleInfo2; }}

	public float[] SchduleInfo3 { get{ return _SchduleInfo3; }}

	public float[] SchduleInfo4 { get{ return _SchduleInfo4; }}


	#endregion



	public override void OnAfterSerialized() {

	}

}

public class shuzhi_DayReward_Config1_Sheet:EERowDataCollection {
	
	[SerializeField]
	private List<DayReward_Config1> elements = new List<DayReward_Config1>();
	
	public override void AddData(EERowData data) {
		// A row of another type becomes null through the as cast and is still added.
		elements.Add(data as DayReward_Config1);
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
		foreach (DayReward_Config1 obj in elements) {
			obj.OnAfterSerialized();
		}
	}
}
}
