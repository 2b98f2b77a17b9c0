/*
 * Pairs an integer N, the key field, with a string Unit for each row of one sheet. The sheet class
 * stores the rows in a list, adds, counts and returns them by index, and passes OnAfterSerialized
 * on to rows whose hook is empty.
 */
using System;
using System.Collections.Generic;

using UnityEngine;


using EasyExcel;

namespace EasyExcelGenerated
{
	//! file:shuzhi.GameUnit:Sheet
	[Serializable]
	public class GameUnit:EERowData
{
	#region Members
	
	[SerializeField]
	[EEKeyField]
	private int _N;
	
	[SerializeField]
	private string _Unit;


	

	public int N { get{ return _N; }}

	public string Unit { get{ return _Unit; }}


	#endregion



	public override void OnAfterSerialized() {

	}

}

public class shuzhi_GameUnit_Sheet:EERowDataCollection {
	
	[SerializeField]
	private List<GameUnit> elements = new List<GameUnit>();
	
	public override void AddData(EERowData data) {
		elements.Add(data as GameUnit);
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
		foreach (GameUnit obj in elements) {
			obj.OnAfterSerialized();
		}
	}
}
}
