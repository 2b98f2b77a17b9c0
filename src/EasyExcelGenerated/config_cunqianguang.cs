/*
 * Defines one row type of a spreadsheet sheet and the collection that holds its rows. Each row
 * keeps its values in private serialized fields that Unity can fill, and exposes them through
 * read-only properties, with _index marked as the row key. The sheet collection keeps its rows in
 * a serialized list. It counts them, returns them by position, and passes OnAfterSerialized on to
 * each row, whose own handler does nothing.
 */
using System;
using System.Collections.Generic;

using UnityEngine;


using EasyExcel;

namespace EasyExcelGenerated
{
	//! file:shuzhi.config_cunqianguang:Sheet
	[Serializable]
	public class config_cunqianguang:EERowData
{
	#region Members
	
	[SerializeField]
	[EEKeyField]
	private int _index;
	
	[SerializeField]
	private float _Jiner;
	
	[SerializeField]
	private int _IsTrue;
	
	[SerializeField]
	private string _Withdrawkey;
	
	[SerializeField]
	private int[] _Area;
	
	[SerializeField]
	private int _Min;
	
	[SerializeField]
	private int _Max;


	

	public int index { get{ return _index; }}

	public float Jiner { get{ return _Jiner; }}

	public int IsTrue { get{ return _IsTrue; }}

	public string Withdrawkey { get{ return _Withdrawkey; }}

	public int[] Area { get{ return _Area; }}

	public int Min { get{ return _Min; }}

	public int Max { get{ return _Max; }}


	#endregion



	public override void OnAfterSerialized() {

	}

}

public class shuzhi_config_cunqianguang_Sheet:EERowDataCollection {
	
	[SerializeField]
	private List<config_cunqianguang> elements = new List<config_cunqianguang>();
	
	public override void AddData(EERowData data) {
		// The incoming row is cast with as, so the list stores whatever that cast yields for the
		// given object.
		elements.Add(data as config_cunqianguang);
	}
	
	public override int GetDataCount()
	{
		return elements.Count;
	}
	
	public override EERowData GetData(int index)
	{
		// The position is zero-based, and a position outside 0 to Count - 1 throws
		// ArgumentOutOfRangeException from the list indexer.
		return elements[index];
	}
	
	public override void OnAfterSerialized() {
		foreach (config_cunqianguang obj in elements) {
			obj.OnAfterSerialized();
		}
	}
}
}
