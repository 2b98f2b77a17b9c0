/*
 * Defines a sheet row with the integer key linesId and five more serialized fields exposed
 * read-only. It also defines the sheet class, which stores such rows in a list, adds, counts and
 * returns them by index, and forwards OnAfterSerialized.
 */
using System;
using System.Collections.Generic;

using UnityEngine;


using EasyExcel;

namespace EasyExcelGenerated
{
	//! file:shuzhi.RedSchduleTabel:Sheet
	[Serializable]
	public class RedSchduleTabel:EERowData
{
	#region Members
	
	[SerializeField]
	[EEKeyField]
	private int _linesId;
	
	[SerializeField]
	private int _isUnlock;
	
	[SerializeField]
	private string _conditions;
	
	[SerializeField]
	private float _lines;
	
	[SerializeField]
	private string _describe_b;
	
	[SerializeField]
	private string _WithdrawKey;


	

	/// <summary>
	/// The properties keep the lower-case field names, so callers use linesId, isUnlock and so on.
	/// </summary>
	public int linesId { get{ return _linesId; }}

	public int isUnlock { get{ return _isUnlock; }}

	public string conditions { get{ return _conditions; }}

	public float lines { get{ return _lines; }}

	public string describe_b { get{ return _describe_b; }}

	public string WithdrawKey { get{ return _WithdrawKey; }}


	#endregion



	public override void OnAfterSerialized() {

	}

}

public class shuzhi_RedSchduleTabel_Sheet:EERowDataCollection {
	
	[SerializeField]
	private List<RedSchduleTabel> elements = new List<RedSchduleTabel>();
	
	public override void AddData(EERowData data) {
		// The as cast turns a row of another type into a null entry that still counts.
		elements.Add(data as RedSchduleTabel);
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
		foreach (RedSchduleTabel obj in elements) {
			obj.OnAfterSerialized();
		}
	}
}
}
