/*
 * Describes a serializable row keyed by an int id, holding a second int, an int array and two
 * floats. A sheet class gathers such rows in a list, returns them by count and position, and
 * passes OnAfterSerialized on to each row.
 */
using System;
using System.Collections.Generic;

using UnityEngine;


using EasyExcel;

namespace EasyExcelGenerated
{
	//! file:shuzhi.WithdrawRedSchduleExcel:Sheet
	[Serializable]
	public class WithdrawRedSchduleExcel:EERowData
{
	#region Members
	
	[SerializeField]
	[EEKeyField]
	private int _id;
	
	[SerializeField]
	private int _linesId;
	
	[SerializeField]
	private int[] _progressAlue;
	
	[SerializeField]
	private float _min_a;
	
	[SerializeField]
	private float _max_a;


	

	public int id { get{ return _id; }}

	public int linesId { get{ return _linesId; }}

	/// <summary>
	/// Returns the stored array itself, so edits made through this property change the row in
	/// place.
	/// </summary>
	public int[] progressAlue { get{ return _progressAlue; }}

	public float min_a { get{ return _min_a; }}

	public float max_a { get{ return _max_a; }}


	#endregion



	public override void OnAfterSerialized() {

	}

}

public class shuzhi_WithdrawRedSchduleExcel_Sheet:EERowDataCollection {
	
	[SerializeField]
	private List<WithdrawRedSchduleExcel> elements = new List<WithdrawRedSchduleExcel>();
	
	public override void AddData(EERowData data) {
		elements.Add(data as WithdrawRedSchduleExcel);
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
		foreach (WithdrawRedSchduleExcel obj in elements) {
			obj.OnAfterSerialized();
		}
	}
}
}
