/*
 * Describes a serializable row holding an int index, a string key and a string text. It also
 * defines a sheet class that collects such rows in a list, counts them, returns them by position
 * and forwards OnAfterSerialized to each.
 */
using System;
using System.Collections.Generic;

using UnityEngine;


using EasyExcel;

namespace EasyExcelGenerated
{
	//! file:shuzhi.GameRuleExcelData:Sheet
	[Serializable]
	public class GameRuleExcelData:EERowData
{
	#region Members
	
	[SerializeField]
	private int _index;
	
	/// <summary>
	/// The key field is the string _Key, not the int _index declared before it.
	/// </summary>
	[SerializeField]
	[EEKeyField]
	private string _Key;
	
	[SerializeField]
	private string _Text;


	

	public int index { get{ return _index; }}

	public string Key { get{ return _Key; }}

	public string Text { get{ return _Text; }}


	#endregion



	public override void OnAfterSerialized() {

	}

}

public class shuzhi_GameRuleExcelData_Sheet:EERowDataCollection {
	
	[SerializeField]
	private List<GameRuleExcelData> elements = new List<GameRuleExcelData>();
	
	public override void AddData(EERowData data) {
		elements.Add(data as GameRuleExcelData);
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
		foreach (GameRuleExcelData obj in elements) {
			obj.OnAfterSerialized();
		}
	}
}
}
