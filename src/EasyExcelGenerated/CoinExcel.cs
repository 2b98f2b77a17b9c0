/*
 * Holds one sheet of spreadsheet data. CoinExcel is a row whose private serialized fields are
 * exposed through read-only properties, and the sheet class keeps the rows in a serialized list.
 * The sheet appends, counts and returns rows by index, and passes OnAfterSerialized to every row,
 * whose own hook does nothing.
 */
using System;
using System.Collections.Generic;

using UnityEngine;


using EasyExcel;

namespace EasyExcelGenerated
{
	//! file:shuzhi.CoinExcel:Sheet
	[Serializable]
	public class CoinExcel:EERowData
{
	#region Members
	
	/// <summary>
	/// Level carries EEKeyField, marking it as the row's key field.
	/// </summary>
	[SerializeField]
	[EEKeyField]
	private int _Level;
	
	[SerializeField]
	private int _IncomeCoin;
	
	[SerializeField]
	private int _WokerCoin;
	
	[SerializeField]
	private int _SpeedCoin;
	
	[SerializeField]
	private int _BrickGetCoin;
	
	[SerializeField]
	private int _DebriGetCoin;
	
	[SerializeField]
	private float _UpCoinMultiple;
	
	[SerializeField]
	private float _DtCoinMulitiple;
	
	[SerializeField]
	private float _MapCoinMultiple;


	

	public int Level { get{ return _Level; }}

	public int IncomeCoin { get{ return _IncomeCoin; }}

	public int WokerCoin { get{ return _WokerCoin; }}

	public int SpeedCoin { get{ return _SpeedCoin; }}

	public int BrickGetCoin { get{ return _BrickGetCoin; }}

	public int DebriGetCoin { get{ return _DebriGetCoin; }}

	public float UpCoinMultiple { get{ return _UpCoinMultiple; }}

	public float DtCoinMulitiple { get{ return _DtCoinMulitiple; }}

	public float MapCoinMultiple { get{ return _MapCoinMultiple; }}


	#endregion



	public override void OnAfterSerialized() {

	}

}

public class shuzhi_CoinExcel_Sheet:EERowDataCollection {
	
	[SerializeField]
	private List<CoinExcel> elements = new List<CoinExcel>();
	
	public override void AddData(EERowData data) {
		// The as cast yields null for a row of another type, and that null is still appended and
		// counted.
		elements.Add(data as CoinExcel);
	}
	
	public override int GetDataCount()
	{
		return elements.Count;
	}
	
	public override EERowData GetData(int index)
	{
		// An index outside 0 to count minus one throws from the list.
		return elements[index];
	}
	
	public override void OnAfterSerialized() {
		foreach (CoinExcel obj in elements) {
			obj.OnAfterSerialized();
		}
	}
}
}
