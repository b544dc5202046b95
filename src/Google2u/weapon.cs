/*
 * Holds rows of eleven mixed int, string and float columns and serves them by enum member or name.
 * weapon.AddRowGeneric builds a weaponRow from each list of cell strings. The row constructor
 * parses numbers with NumberStyles.Any under the invariant culture and trims the name. Lookups
 * turn a rowIds member, or its name, into an ordinal and index Rows with it, so the four rows must
 * be added in WEAPON_00 to WEAPON_03 order.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace Google2u
{
	// Row 
	[System.Serializable]
	public class weaponRow : IGoogle2uRow
	{
		/// <summary>
		/// Filled from the cells; a field whose cell fails to parse stays 0 or 0f, while _name
		/// holds the trimmed name cell.
		/// </summary>
		public	 int	_id;
		public	 string	_name;
		public	 int	_type;
		public	 int	_damage;
		public	 float	_range;
		public	 float	_critical;
		public	 float	_fire_delay;
		public	 float	_reload;
		public	 float	_m_spd;
		public	 int	_magazine;
		public	 float	_b_spd;
		
		
		/// <summary>
		/// Parses the cells in parameter order. The name is only trimmed, so it must not be null. A
		/// bad numeric cell, such as an empty __damage, logs an error and leaves _damage at 0, and
		/// construction continues with the next cell.
		/// </summary>
		public weaponRow( 	string __G2U_ID, string __id, string __name, string __type, string __damage, string __range, string __critical, string __fire_delay, string __reload, string __m_spd, string __magazine, string __b_spd )
		{
			

int p0;
if(Int32.TryParse(__id,NumberStyles.Any,CultureInfo.InvariantCulture,out p0))
{
_id = p0;
}else
{
Debug.LogError("Failed To Convert _id string: " + __id + " to int");
}
_name = __name.Trim();

int p2;
if(Int32.TryParse(__type,NumberStyles.Any,CultureInfo.InvariantCulture,out p2))
{
_type = p2;
}else
{
Debug.LogError("Failed To Convert _type string: " + __type + " to int");
}
int p3;
if(Int32.TryParse(__damage,NumberStyles.Any,CultureInfo.InvariantCulture,out p3))
{
_damage = p3;
}else
{
Debug.LogError("Failed To Convert _damage string: " + __damage + " to int");
}
float p4;
if(Single.TryParse(__range,NumberStyles.Any,CultureInfo.InvariantCulture,out p4))
{
_range = p4;
}else
{
Debug.LogError("Failed To Convert _range string: " + __range + " to float");
}
float p5;
if(Single.TryParse(__critical,NumberStyles.Any,CultureInfo.InvariantCulture,out p5))
{
_critical = p5;
}else
{
Debug.LogError("Failed To Convert _critical string: " + __critical + " to float");
}
float p6;
if(Single.TryParse(__fire_delay,NumberStyles.Any,CultureInfo.InvariantCulture,out p6))
{
_fire_delay = p6;
}else
{
Debug.LogError("Failed To Convert _fire_delay string: " + __fire_delay + " to float");
}
float p7;
if(Single.TryParse(__reload,NumberStyles.Any,CultureInfo.InvariantCulture,out p7))
{
_reload = p7;
}else
{
Debug.LogError("Failed To Convert _reload string: " + __reload + " to float");
}
float p8;
if(Single.TryParse(__m_spd,NumberStyles.Any,CultureInfo.InvariantCulture,out p8))
{
_m_spd = p8;
}else
{
Debug.LogError("Failed To Convert _m_spd string: " + __m_spd + " to float");
}
int p9;
// _magazine is parsed as an int, so NumberStyles.Any accepts "1,000" as 1000, but a value with a
// nonzero fraction such as "12.5" is rejected and logged.
if(Int32.TryParse(__magazine,NumberStyles.Any,CultureInfo.InvariantCulture,out p9))
{
_magazine = p9;
}else
{
Debug.LogError("Failed To Convert _magazine string: " + __magazine + " to int");
}
float p10;
if(Single.TryParse(__b_spd,NumberStyles.Any,CultureInfo.InvariantCulture,out p10))
{
_b_spd = p10;
}else
{
Debug.LogError("Failed To Convert _b_spd string: " + __b_spd + " to float");
}
			
		}
		
		/// <summary>
		/// Eleven columns, from index 0 for _id through index 10 for _b_spd.
		/// </summary>
		public int Length
		{
			get{ return 11; }
		}
		
		public string this[int i]
		{
			get
			{
				return GetStringDataByIndex(i);
			}
		}
		
		/// <summary>
		/// An index outside 0 to 10 gives an empty string; float columns are formatted with the
		/// current culture.
		/// </summary>
		public string GetStringDataByIndex(int index)
		{
			string dt = string.Empty;
			
			switch (index) 
			{
			    case 0: dt = _id.ToString();
				break;
			    case 1: dt = _name.ToString();
				break;
			    case 2: dt = _type.ToString();
				break;
			    case 3: dt = _damage.ToString();
				break;
			    case 4: dt = _range.ToString();
				break;
			    case 5: dt = _critical.ToString();
				break;
			    case 6: dt = _fire_delay.ToString();
				break;
			    case 7: dt = _reload.ToString();
				break;
			    case 8: dt = _m_spd.ToString();
				break;
			    case 9: dt = _magazine.ToString();
				break;
			    case 10: dt = _b_spd.ToString();
				break;
			}
			
			return dt;
		}
		
		/// <summary>
		/// Column names must match exactly, underscore included; an unknown name returns an empty
		/// string.
		/// </summary>
		public string GetStringData(string colID)
		{
			string dt = string.Empty;
			
			//Non-Reflection used as Mono AOT doesn't work well with our runtime use of reflection
			
			switch (colID) 
			{
			    case "_id": dt = _id.ToString();
				break;
			    case "_name": dt = _name.ToString();
				break;
			    case "_type": dt = _type.ToString();
				break;
			    case "_damage": dt = _damage.ToString();
				break;
			    case "_range": dt = _range.ToString();
				break;
			    case "_critical": dt = _critical.ToString();
				break;
			    case "_fire_delay": dt = _fire_delay.ToString();
				break;
			    case "_reload": dt = _reload.ToString();
				break;
			    case "_m_spd": dt = _m_spd.ToString();
				break;
			    case "_magazine": dt = _magazine.ToString();
				break;
			    case "_b_spd": dt = _b_spd.ToString();
				break;
			}
			
			return dt;
		}
		
		/// <summary>
		/// Writes one "{name : value} " pair per column, in index order.
		/// </summary>
		public override string ToString() 
		{
			string toReturn = string.Empty;
			
			toReturn += "{_id : " + _id.ToString() + "} ";
			toReturn += "{_name : " + _name.ToString() + "} ";
			toReturn += "{_type : " + _type.ToString() + "} ";
			toReturn += "{_damage : " + _damage.ToString() + "} ";
			toReturn += "{_range : " + _range.ToString() + "} ";
			toReturn += "{_critical : " + _critical.ToString() + "} ";
			toReturn += "{_fire_delay : " + _fire_delay.ToString() + "} ";
			toReturn += "{_reload : " + _reload.ToString() + "} ";
			toReturn += "{_m_spd : " + _m_spd.ToString() + "} ";
			toReturn += "{_magazine : " + _magazine.ToString() + "} ";
			toReturn += "{_b_spd : " + _b_spd.ToString() + "} ";
			
			return toReturn;
		}
	}

	// ROWS
	public class weapon : Google2uComponentBase, IGoogle2uDB
	{	
		
/// <summary>
/// Names for the four rows, in the same order as rowIds and Rows.
/// </summary>
public string[] rowNames = { "WEAPON_00", "WEAPON_01", "WEAPON_02", "WEAPON_03", };
		
		public List<weaponRow> Rows 	= new List<weaponRow>();
		
		public weapon()
		{
		}
		
		public override void AddRowGeneric(List<string> input)
		{
			// input must hold at least twelve entries, the first going to __G2U_ID; with fewer,
			// the list indexer throws before a row is added.
			Rows.Add( new weaponRow( input[0], input[1], input[2], input[3], input[4], input[5], input[6], input[7], input[8], input[9], input[10], input[11] ));
		}
		
		/// <summary>
		/// Empties Rows, after which every lookup fails until rows are added again in order.
		/// </summary>
		public override void Clear()
		{
			Rows.Clear();
		}
		
		/// <summary>
		/// Case-sensitive name lookup, so "WEAPON_02" reads Rows[2]. A name outside rowIds, a null
		/// name, or an ordinal past the rows added is caught as ArgumentException, logged, and
		/// yields null.
		/// </summary>
		public IGoogle2uRow GetGenRow(string in_RowString)
		{
			
IGoogle2uRow toReturn = null;
try
{
toReturn = Rows[ (int)System.Enum.Parse(typeof(weapon.rowIds), in_RowString)];
}
catch(System.ArgumentException)
{
Debug.LogError(in_RowString + " is not a member of the rowIds enumeration.");
}

return toReturn;
		
		}

		/// <summary>
		/// A rowIds value past the end of Rows throws ArgumentOutOfRangeException to the caller,
		/// because only KeyNotFoundException is handled here.
		/// </summary>
		public IGoogle2uRow GetGenRow(weapon.rowIds in_RowID)
		{

IGoogle2uRow toReturn = null;

try
{
toReturn = Rows[ (int)in_RowID];
}
catch(KeyNotFoundException e)
{
Debug.LogError(in_RowID + " not found: " + e.Message);
}

return toReturn;
		
		}

		/// <summary>
		/// Typed form of the rowIds lookup, returning weaponRow.
		/// </summary>
		public weaponRow GetRow(weapon.rowIds in_RowID)
		{

weaponRow toReturn = null;

try
{
toReturn = Rows[ (int)in_RowID];
}
catch(KeyNotFoundException e)
{
Debug.LogError(in_RowID + " not found: " + e.Message);
}

return toReturn;
		
		}

		/// <summary>
		/// Typed form of the name lookup, with the same logging and null result on failure.
		/// </summary>
		public weaponRow GetRow(string in_RowString)
		{
			
weaponRow toReturn = null;
try
{
toReturn = Rows[ (int)System.Enum.Parse(typeof(weapon.rowIds), in_RowString)];
}
catch(System.ArgumentException)
{
Debug.LogError(in_RowString + " is not a member of the rowIds enumeration.");
}

return toReturn;
		
		}		

		// ROW ID ENUM
		public enum rowIds {
		/// <summary>
		/// Ordinals 0 to 3 follow declaration order and index Rows directly.
		/// </summary>
		WEAPON_00 ,
		WEAPON_01 ,
		WEAPON_02 ,
		WEAPON_03 ,
		}
	}
	
}
