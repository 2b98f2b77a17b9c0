/*
 * Defines a serializable row keyed by an int index, holding two string values and three numbered
 * groups of a string, an int and another string. A sheet class stores such rows in a list. It adds
 * rows, reports their count and returns one by position. It forwards OnAfterSerialized to every
 * row, which does nothing for this type.
 */
using System;
using System.Collections.Generic;

using UnityEngine;


using EasyExcel;

namespace EasyExcelGenerated
{
	//! file:shuzhi.WithdrawExcelData:Sheet
	[Serializable]
	public class WithdrawExcelData:EERowData
{
	#region Members
	
	[SerializeField]
	[EEKeyField]
	private int _Index;
	
	[SerializeField]
	private string _WithdrawKey;
	
	[SerializeField]
	private string _withdrawValue;
	
	/// <summary>
	/// Groups 1, 2 and 3 share one layout: a string, then an int, then a string, each read through
	/// its own getter.
	/// </summary>
	[SerializeField]
	private string _condition1;
	
	[SerializeField]
	private int _value1;
	
	[SerializeField]
	private string _Dir1;
	
	[SerializeField]
	private string _condition2;
	
	[SerializeField]
	private int _value2;
	
	[SerializeField]
	private string _Dir2;
	
	[SerializeField]
	private string _condition3;
	
	[SerializeField]
	private int _value3;
	
	[SerializeField]
	private string _Dir3;


	

	public int Index { get{ return _Index; }}

	public string WithdrawKey { get{ return _WithdrawKey; }}

	public string withdrawValue { get{ return _withdrawValue; }}

	public string condition1 { get{ return _condition1; }}

	public int value1 { get{ return _value1; }}

	public string Dir1 { get{ return _Dir1; }}

	public string condition2 { get{ return _condition2; }}

	public int value2 { get{ return _value2; }}

	public string Dir2 { get{ return _Dir2; }}

	public string condition3 { get{ return _condition3; }}

	public int value3 { get{ return _value3; }}

	public string Dir3 { get{ return _Dir3; }}


	#endregion



	public override void OnAfterSerialized() {

	}

}

public class shuzhi_WithdrawExcelData_Sheet:EERowDataCollection {
	
	[SerializeField]
	private List<WithdrawExcelData> elements = new List<WithdrawExcelData>();
	
	public override void AddData(EERowData data) {
		elements.Add(data as WithdrawExcelData);
	}
	
	public override int GetDataCount()
	{
		return elements.Count;
	}
	
	public override EERowData GetData(int index)
	{
		// index is a list position from 0 to GetDataCount() - 1, unrelated to the row's own Index
		// key; out-of-range values throw ArgumentOutOfRangeException.
		return elements[index];
	}
	
	public override void OnAfterSerialized() {
		foreach (WithdrawExcelData obj in elements) {
			obj.OnAfterSerialized();
		}
	}
}
}
