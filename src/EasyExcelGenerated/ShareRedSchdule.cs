/*
 * Defines a sheet row keyed on an integer Index, carrying a withdraw key, a float AddSchdule and
 * four integer counts. It also defines the sheet class that stores such rows in a list, adds,
 * counts and returns them by index, and hands OnAfterSerialized to each row, whose hook is empty.
 */
using System;
using System.Collections.Generic;

using UnityEngine;


using EasyExcel;

namespace EasyExcelGenerated
{
	//! file:shuzhi.ShareRedSchdule:Sheet
	[Serializable]
	public class ShareRedSchdule:EERowData
{
	#region Members
	
	/// <summary>
	/// Index carries EEKeyField; the other six fields are read-only through their properties.
	/// </summary>
	[SerializeField]
	[EEKeyField]
	private int _Index;
	
	[SerializeField]
	private string _WithdrawKey;
	
	[SerializeField]
	private float _AddSchdule;
	
	[SerializeField]
	private int _Times;
	
	[SerializeField]
	private int _Number;
	
	[SerializeField]
	private int _LastNumber;
	
	[SerializeField]
	private int _Last;


	

	public int Index { get{ return _Index; }}

	public string WithdrawKey { get{ return _WithdrawKey; }}

	public float AddSchdule { get{ return _AddSchdule; }}

	public int Times { get{ return _Times; }}

	public int Number { get{ return _Number; }}

	public int LastNumber { get{ return _LastNumber; }}

	public int Last { get{ return _Last; }}


	#endregion



	public override void OnAfterSerialized() {

	}

}

public class shuzhi_ShareRedSchdule_Sheet:EERowDataCollection {
	
	[SerializeField]
	private List<ShareRedSchdule> elements = new List<ShareRedSchdule>();
	
	public override void AddData(EERowData data) {
		// A row of another type becomes a null entry through the as cast.
		elements.Add(data as ShareRedSchdule);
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
		foreach (ShareRedSchdule obj in elements) {
			obj.OnAfterSerialized();
		}
	}
}
}
