/*
 * Stores a serializable row of two ints and two strings, each exposed through a read-only
 * property. A sheet class holds such rows in a list with add, count and index lookup, and passes
 * OnAfterSerialized on to every row, which does nothing for this type.
 */
using System;
using System.Collections.Generic;

using UnityEngine;


using EasyExcel;

namespace EasyExcelGenerated
{
	//! file:shuzhi.HouseData:Sheet
	[Serializable]
	public class HouseData:EERowData
{
	#region Members
	
	[SerializeField]
	[EEKeyField]
	private int _Level;
	
	[SerializeField]
	private string _LevelName;
	
	[SerializeField]
	private int _IncomeLevel;
	
	[SerializeField]
	private string _NextLock;


	

	public int Level { get{ return _Level; }}

	public string LevelName { get{ return _LevelName; }}

	public int IncomeLevel { get{ return _IncomeLevel; }}

	public string NextLock { get{ return _NextLock; }}


	#endregion



	public override void OnAfterSerialized() {

	}

}

public class shuzhi_HouseData_Sheet:EERowDataCollection {
	
	[SerializeField]
	private List<HouseData> elements = new List<HouseData>();
	
	public override void AddData(EERowData data) {
		// An argument that is not a HouseData becomes a null list entry because of the as cast.
		elements.Add(data as HouseData);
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
		foreach (HouseData obj in elements) {
			obj.OnAfterSerialized();
		}
	}
}
}
