namespace Google2u {
	using System;
	using System.Collections.Generic;
	using System.Globalization;
	using UnityEngine;

	/// <summary>
	/// One spreadsheet row of monster stats. The constructor converts each text cell and logs a bad
	/// number instead of throwing.
	/// </summary>
	[Serializable]
	public class monsterRow: IGoogle2uRow {
		//explicity cast these values
		public string _id;
		//explicity cast these values
		public string _name;
		//explicity cast these values
		public int _type;
		//explicity cast these values
		public int _level;
		//explicity cast these values
		public int _a_type;
		//explicity cast these values
		public int _damage;
		//explicity cast these values
		public float _damage_add;
		//explicity cast these values
		public float _a_spd;
		//explicity cast these values
		public float _a_spd_add;
		//explicity cast these values
		public int _hp;
		//explicity cast these values
		public float _hp_add;
		//explicity cast these values
		public float _m_spd;
		//explicity cast these values
		public float _m_spd_add;
		//explicity cast these values
		public float _heal;
		//explicity cast these values
		public int _indexArray;
		
		public monsterRow(string __G2U_ID, string __id, string __name, string __type, string __level, string __a_type, string __damage, string __damage_add, string __a_spd, string __a_spd_add, string __hp, string __hp_add, string __m_spd, string __m_spd_add, string __heal, string __indexArray)  {
			 // A null id or name cell throws here, since Trim is called on it directly.
			 _id = __id.Trim();
			 _name = __name.Trim();
			 // Parsing uses the invariant culture, so decimal cells must use a point whatever the
			 // device locale is.
			 int _typeTryValue = 0;
			//if the trying to convert is a succes set it. if it isn't something went wrong and we should log a message
			if(int.TryParse(__type,NumberStyles.AllowExponent | NumberStyles.Float | NumberStyles.Integer,CultureInfo.InvariantCulture, out _typeTryValue))	{
				_type = _typeTryValue;
			}
			else	{
				Debug.LogError("Failed To Convert _type string: " + __type + " to int");
			}
			 int _levelTryValue = 0;
			//if the trying to convert is a succes set it. if it isn't something went wrong and we should log a message
			if(int.TryParse(__level,NumberStyles.AllowExponent | NumberStyles.Float | NumberStyles.Integer,CultureInfo.InvariantCulture, out _levelTryValue))	{
				_level = _levelTryValue;
			}
			else	{
				Debug.LogError("Failed To Convert _level string: " + __level + " to int");
			}
			 int _a_typeTryValue = 0;
			//if the trying to convert is a succes set it. if it isn't something went wrong and we should log a message
			if(int.TryParse(__a_type,NumberStyles.AllowExponent | NumberStyles.Float | NumberStyles.Integer,CultureInfo.InvariantCulture, out _a_typeTryValue))	{
				_a_type = _a_typeTryValue;
			}
			else	{
				Debug.LogError("Failed To Convert _a_type string: " + __a_type + " to int");
			}
			 int _damageTryValue = 0;
			//if the trying to convert is a succes set it. if it isn't something went wrong and we should log a message
			if(int.TryParse(__damage,NumberStyles.AllowExponent | NumberStyles.Float | NumberStyles.Integer,CultureInfo.InvariantCulture, out _damageTryValue))	{
				_damage = _damageTryValue;
			}
			else	{
				Debug.LogError("Failed To Convert _damage string: " + __damage + " to int");
			}
			 float _damage_addTryValue = 0;
			//if the trying to convert is a succes set it. if it isn't something went wrong and we should log a message
			if(float.TryParse(__damage_add,NumberStyles.AllowExponent | NumberStyles.Float | NumberStyles.Integer,CultureInfo.InvariantCulture, out _damage_addTryValue))	{
				_damage_add = _damage_addTryValue;
			}
			else	{
				Debug.LogError("Failed To Convert _damage_add string: " + __damage_add + " to float");
			}
			 float _a_spdTryValue = 0;
			//if the trying to convert is a succes set it. if it isn't something went wrong and we should log a message
			if(float.TryParse(__a_spd,NumberStyles.AllowExponent | NumberStyles.Float | NumberStyles.Integer,CultureInfo.InvariantCulture, out _a_spdTryValue))	{
				_a_spd = _a_spdTryValue;
			}
			else	{
				Debug.LogError("Failed To Convert _a_spd string: " + __a_spd + " to float");
			}
			 float _a_spd_addTryValue = 0;
			//if the trying to convert is a succes set it. if it isn't something went wrong and we should log a message
			if(float.TryParse(__a_spd_add,NumberStyles.AllowExponent | NumberStyles.Float | NumberStyles.Integer,CultureInfo.InvariantCulture, out _a_spd_addTryValue))	{
				_a_spd_add = _a_spd_addTryValue;
			}
			else	{
				Debug.LogError("Failed To Convert _a_spd_add string: " + __a_spd_add + " to float");
			}
			 int _hpTryValue = 0;
			//if the trying to convert is a succes set it. if it isn't something went wrong and we should log a message
			if(int.TryParse(__hp,NumberStyles.AllowExponent | NumberStyles.Float | NumberStyles.Integer,CultureInfo.InvariantCulture, out _hpTryValue))	{
				_hp = _hpTryValue;
			}
			else	{
				Debug.LogError("Failed To Convert _hp string: " + __hp + " to int");
			}
			 float _hp_addTryValue = 0;
			//if the trying to convert is a succes set it. if it isn't something went wrong and we should log a message
			if(float.TryParse(__hp_add,NumberStyles.AllowExponent | NumberStyles.Float | NumberStyles.Integer,CultureInfo.InvariantCulture, out _hp_addTryValue))	{
				_hp_add = _hp_addTryValue;
			}
			else	{
				Debug.LogError("Failed To Convert _hp_add string: " + __hp_add + " to float");
			}
			 float _m_spdTryValue = 0;
			//if the trying to convert is a succes set it. if it isn't something went wrong and we should log a message
			if(float.TryParse(__m_spd,NumberStyles.AllowExponent | NumberStyles.Float | NumberStyles.Integer,CultureInfo.InvariantCulture, out _m_spdTryValue))	{
				_m_spd = _m_spdTryValue;
			}
			else	{
				Debug.LogError("Failed To Convert _m_spd string: " + __m_spd + " to float");
			}
			 float _m_spd_addTryValue = 0;
			//if the trying to convert is a succes set it. if it isn't something went wrong and we should log a message
			if(float.TryParse(__m_spd_add,NumberStyles.AllowExponent | NumberStyles.Float | NumberStyles.Integer,CultureInfo.InvariantCulture, out _m_spd_addTryValue))	{
				_m_spd_add = _m_spd_addTryValue;
			}
			else	{
				Debug.LogError("Failed To Convert _m_spd_add string: " + __m_spd_add + " to float");
			}
			 float _healTryValue = 0;
			//if the trying to convert is a succes set it. if it isn't something went wrong and we should log a message
			if(float.TryParse(__heal,NumberStyles.AllowExponent | NumberStyles.Float | NumberStyles.Integer,CultureInfo.InvariantCulture, out _healTryValue))	{
				_heal = _healTryValue;
			}
			else	{
				Debug.LogError("Failed To Convert _heal string: " + __heal + " to float");
			}
			 int _indexArrayTryValue = 0;
			//if the trying to convert is a succes set it. if it isn't something went wrong and we should log a message
			if(int.TryParse(__indexArray,NumberStyles.AllowExponent | NumberStyles.Float | NumberStyles.Integer,CultureInfo.InvariantCulture, out _indexArrayTryValue))	{
				_indexArray = _indexArrayTryValue;
			}
			else	{
				Debug.LogError("Failed To Convert _indexArray string: " + __indexArray + " to int");
			}
		}
		
		//Array length, type safe
		public int Length {
			// Counts the fifteen stored fields, matching indices 0 to 14 of GetStringDataByIndex.
			// The row id passed first to the constructor is not counted.
			get {
				return 15;
			}
		}
		
		
		public string this[int i] {
			get {
				return GetStringDataByIndex(i);
			}
		}

		/// <summary>
		/// An index outside 0 to 14 falls to default and returns an empty string instead of
		/// throwing.
		/// </summary>
		public string GetStringDataByIndex( int index ) {
			string value = string.Empty;

			switch(index) {
			    
				case 0:
					value = _id.ToString();
					break;

				case 1:
					value = _name.ToString();
					break;

				case 2:
					value = _type.ToString();
					break;

				case 3:
					value = _level.ToString();
					break;

				case 4:
					value = _a_type.ToString();
					break;

				case 5:
					value = _damage.ToString();
					break;

				case 6:
					// Floats are formatted with the current culture, unlike the invariant parse,
					// so in some locales 1.5 prints as "1,5".
					value = _damage_add.ToString();
					break;

				case 7:
					value = _a_spd.ToString();
					break;

				case 8:
					value = _a_spd_add.ToString();
					break;

				case 9:
					value = _hp.ToString();
					break;

				case 10:
					value = _hp_add.ToString();
					break;

				case 11:
					value = _m_spd.ToString();
					break;

				case 12:
					value = _m_spd_add.ToString();
					break;

				case 13:
					value = _heal.ToString();
					break;

				case 14:
					value = _indexArray.ToString();
					break;

				default:
					break;
			}
			return value;
		}
		
		/// <summary>
		/// Column names keep their leading underscore and are matched case-sensitively. An unknown
		/// or null name returns an empty string.
		/// </summary>
		public string GetStringData( string colID ) {
			string value = string.Empty;

			switch(colID) {
			    
				case "_id":
					value = _id.ToString();
					break;

				case "_name":
					value = _name.ToString();
					break;

				case "_type":
					value = _type.ToString();
					break;

				case "_level":
					value = _level.ToString();
					break;

				case "_a_type":
					value = _a_type.ToString();
					break;

				case "_damage":
					value = _damage.ToString();
					break;

				case "_damage_add":
					value = _damage_add.ToString();
					break;

				case "_a_spd":
					value = _a_spd.ToString();
					break;

				case "_a_spd_add":
					value = _a_spd_add.ToString();
					break;

				case "_hp":
					value = _hp.ToString();
					break;

				case "_hp_add":
					value = _hp_add.ToString();
					break;

				case "_m_spd":
					value = _m_spd.ToString();
					break;

				case "_m_spd_add":
					value = _m_spd_add.ToString();
					break;

				case "_heal":
					value = _heal.ToString();
					break;

				case "_indexArray":
					value = _indexArray.ToString();
					break;

				default:
					break;
			}
			return value;
		}
		
		//Custom To String
		public override string ToString()
		{
			// Builds "{_field : value} " pairs in column order, each followed by a space.
			string El_String = string.Empty;
			
			El_String = El_String + "{_id : " + _id.ToString() +"} ";

			El_String = El_String + "{_name : " + _name.ToString() +"} ";

			El_String = El_String + "{_type : " + _type.ToString() +"} ";

			El_String = El_String + "{_level : " + _level.ToString() +"} ";

			El_String = El_String + "{_a_type : " + _a_type.ToString() +"} ";

			El_String = El_String + "{_damage : " + _damage.ToString() +"} ";

			El_String = El_String + "{_damage_add : " + _damage_add.ToString() +"} ";

			El_String = El_String + "{_a_spd : " + _a_spd.ToString() +"} ";

			El_String = El_String + "{_a_spd_add : " + _a_spd_add.ToString() +"} ";

			El_String = El_String + "{_hp : " + _hp.ToString() +"} ";

			El_String = El_String + "{_hp_add : " + _hp_add.ToString() +"} ";

			El_String = El_String + "{_m_spd : " + _m_spd.ToString() +"} ";

			El_String = El_String + "{_m_spd_add : " + _m_spd_add.ToString() +"} ";

			El_String = El_String + "{_heal : " + _heal.ToString() +"} ";

			El_String = El_String + "{_indexArray : " + _indexArray.ToString() +"} ";

			return El_String;
		}
	}

	/// <summary>
	/// Table of all monster rows. Lookups by name or by rowIds assume Rows is in rowIds order.
	/// </summary>
	public class monster : Google2uComponentBase, IGoogle2uDB {
		public string[] rowNames = new string[] {
			"MONSTER_11",
			"MONSTER_12",
			"MONSTER_13",
			"MONSTER_14",
			"MONSTER_21",
			"MONSTER_22",
			"MONSTER_23",
			"MONSTER_31",
			"MONSTER_32",
			"MONSTER_41" 
		};

		/// <summary>
		/// A row's position in this list is its rowIds value, so rows must be added in enum order.
		/// </summary>
		public List<monsterRow> Rows = new List<monsterRow>();

		/// <summary>
		/// Each member's value is used directly as an index into Rows, so member order must match
		/// rowNames and the order rows were added. For example, MONSTER_21 is index 4.
		/// </summary>
		public enum rowIds {
			MONSTER_11,
			MONSTER_12,
			MONSTER_13,
			MONSTER_14,
			MONSTER_21,
			MONSTER_22,
			MONSTER_23,
			MONSTER_31,
			MONSTER_32,
			MONSTER_41
		}
		
		public override void AddRowGeneric(List<string> input) {
			// input[0] is the spreadsheet row id and is not stored; the next fifteen entries map
			// in order to the fifteen fields. A list shorter than sixteen throws here, and no row
			// is added.
			Rows.Add(new monsterRow(input[0],input[1],input[2],input[3],input[4],input[5],input[6],input[7],input[8],input[9],input[10],input[11],input[12],input[13],input[14],input[15]));
		}

		/// <summary>
		/// Empties Rows before a reimport. Later AddRowGeneric calls must follow rowIds order for
		/// the lookups to stay correct.
		/// </summary>
		public override void Clear() {
			Rows.Clear();
		}

		public IGoogle2uRow GetGenRow( string in_RowString ) {
			IGoogle2uRow foundRow = null;

			try {
				// Enum.Parse is case-sensitive and also accepts digit strings, so "3" returns
				// Rows[3]. A name or number past the end of Rows throws
				// ArgumentOutOfRangeException, and a null string throws ArgumentNullException.
				// Both derive from ArgumentException, so every such case is logged and returns
				// null.
				foundRow = Rows[((int) ((rowIds) Enum.Parse(typeof(rowIds), in_RowString)))];
			}
			catch(System.ArgumentException) {
				Debug.LogError(in_RowString + " is not a member of the rowIds enumeration.");
			}
			return foundRow;
		}
		
		public IGoogle2uRow GetGenRow( rowIds in_RowID ) {
			IGoogle2uRow foundRow = null;
			
			try {
				// A value past the end of Rows, as when fewer rows were imported than rowIds
				// lists, is logged and null is returned.
				foundRow = Rows[((int) in_RowID)];
			}
			catch (ArgumentOutOfRangeException exception) {
				Debug.LogError( in_RowID + " not found: " + exception.Message );
			}
			return foundRow;
		}

		public monsterRow GetRow( rowIds in_RowID ) {
			monsterRow foundRow = null;
			
			try	{
				foundRow = Rows[((int) in_RowID)];
			}
			catch (ArgumentOutOfRangeException exception) {
				Debug.LogError( in_RowID + " not found: " + exception.Message );
			}
			return foundRow;
		}

		public monsterRow GetRow( string in_RowString ) {
			monsterRow foundRow = null;
			
			try {
				// Same lookup as GetGenRow(string). A digit string such as "3" is taken as an enum
				// value, and any miss, including an index past the end of Rows, is caught here and
				// yields null.
				foundRow = Rows[((int) ((rowIds) Enum.Parse(typeof(rowIds), in_RowString)))];
			}
			catch(System.ArgumentException) {
				Debug.LogError(in_RowString + " is not a member of the rowIds enumeration.");
			}
			return foundRow;
		}
		
	}
}
