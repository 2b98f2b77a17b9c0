/*
 * Defines one serializable row type whose private fields Unity stores and whose values are read
 * through properties. It also defines a sheet class that keeps such rows in a list. Rows enter the
 * sheet through AddData and are read back by position through GetDataCount and GetData. The
 * sheet's OnAfterSerialized passes the call on to each stored row. Most values are read-only once
 * stored; three string properties also have setters.
 */
using System;
using System.Collections.Generic;

using UnityEngine;


using EasyExcel;

namespace EasyExcelGenerated
{
	//! file:shuzhi.Config_Talkdir:Sheet
	[Serializable]
	public class Config_Talkdir:EERowData
{
	#region Members
	
	/// <summary>
	/// _id is the only field here marked EEKeyField; it and _plot_id are the only int columns,
	/// while every other column is a string.
	/// </summary>
	[SerializeField]
	[EEKeyField]
	private int _id;
	
	[SerializeField]
	private string _name;
	
	[SerializeField]
	private string _acceptname;
	
	[SerializeField]
	private string _type;
	
	[SerializeField]
	private string _request;
	
	[SerializeField]
	private string _prev;
	
	[SerializeField]
	private string _behavior_type;
	
	[SerializeField]
	private string _event_trigger;
	
	[SerializeField]
	private string _is_unlock_next;
	
	[SerializeField]
	private int _plot_id;
	
	[SerializeField]
	private string _UnlockNextType;
	
	[SerializeField]
	private string _StepType;
	
	[SerializeField]
	private string _Condition1;
	
	[SerializeField]
	private string _start1;
	
	[SerializeField]
	private string _Condition2;
	
	[SerializeField]
	private string _start2;
	
	[SerializeField]
	private string _Condition3;
	
	[SerializeField]
	private string _start3;
	
	[SerializeField]
	private string _Think;
	
	[SerializeField]
	private string _Think_moji;
	
	[SerializeField]
	private string _Think_status;
	
	[SerializeField]
	private string _Think_icon;
	
	[SerializeField]
	private string _videoToCoin;
	
	[SerializeField]
	private string _Think_headImg;


	

	public int id { get{ return _id; }}

	public string name { get{ return _name; }}

	public string acceptname { get{ return _acceptname; }}

	public string type { get{ return _type; }}

	public string request { get{ return _request; }}

	public string prev { get{ return _prev; }}

	public string behavior_type { get{ return _behavior_type; }}

	public string event_trigger { get{ return _event_trigger; }}

	public string is_unlock_next { get{ return _is_unlock_next; }}

	public int plot_id { get{ return _plot_id; }}

	public string UnlockNextType { get{ return _UnlockNextType; }}

	public string StepType { get{ return _StepType; }}

	public string Condition1 { get{ return _Condition1; }}

	public string start1 { get{ return _start1; }}

	public string Condition2 { get{ return _Condition2; }}

	public string start2 { get{ return _start2; }}

	public string Condition3 { get{ return _Condition3; }}

	public string start3 { get{ return _start3; }}

	public string Think { get{ return _Think; }}

	public string Think_moji { get{ return _Think_moji; }}

	public string Think_status { get{ return _Think_status; }}


	/// <summary>
	/// Unlike the getters above, these three also have setters, so code holding a row can replace
	/// these values after loading; VideoToCoin reads and writes the field _videoToCoin.
	/// </summary>
	public string Think_icon { get => _Think_icon; set => _Think_icon = value; }
	public string VideoToCoin { get => _videoToCoin; set => _videoToCoin = value; }
    public string Think_headImg { get => _Think_headImg; set => _Think_headImg = value; }

    #endregion



    /// <summary>
    /// Empty override, so the sheet's loop over rows does nothing for this row type.
    /// </summary>
    public override void OnAfterSerialized() {

	}

}

public class shuzhi_Config_Talkdir_Sheet:EERowDataCollection {
	
	[SerializeField]
	private List<Config_Talkdir> elements = new List<Config_Talkdir>();
	
	public override void AddData(EERowData data) {
		// Because of the as cast, an argument of any other type is added as a null entry rather
		// than throwing.
		elements.Add(data as Config_Talkdir);
	}
	
	public override int GetDataCount()
	{
		return elements.Count;
	}
	
	public override EERowData GetData(int index)
	{
		// The List indexer throws ArgumentOutOfRangeException for an index below 0 or not less
		// than GetDataCount().
		return elements[index];
	}
	
	public override void OnAfterSerialized() {
		// Visits rows in insertion order; a null entry left by AddData would throw
		// NullReferenceException here.
		foreach (Config_Talkdir obj in elements) {
			obj.OnAfterSerialized();
		}
	}
}
}
