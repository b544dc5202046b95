/*
 * Holds a table of named entries, each with four int and four float parameters, and serves them by
 * enum member or name. system.AddRowGeneric builds a systemRow from each list of cell strings; the
 * constructor trims the name and parses the parameters. GetRow and GetGenRow turn a rowIds member,
 * or its name, into an ordinal and index Rows with it, so rows must be added in rowIds order.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace Google2u
{
	// Row 
	[System.Serializable]
	public class systemRow : IGoogle2uRow
	{
		/// <summary>
		/// Trimmed copy of the name cell, and the only field stored as text.
		/// </summary>
		public	 string	_Name;
		public	 int	_param1;
		public	 int	_param2;
		public	 int	_param3;
		public	 int	_param4;
		public	 float	_param5;
		public	 float	_param6;
		public	 float	_param7;
		public	 float	_param8;
		
		
		/// <summary>
		/// __Name must not be null, because Trim is called on it directly and would throw
		/// NullReferenceException. Numeric cells that fail to parse are logged and leave their
		/// field at 0 or 0f. For example, " HP " stores "HP", while an empty __param1 leaves
		/// _param1 at 0.
		/// </summary>
		public systemRow( 	string __G2U_ID, string __Name, string __param1, string __param2, string __param3, string __param4, string __param5, string __param6, string __param7, string __param8 )
		{
			

_Name = __Name.Trim();

int p1;
if(Int32.TryParse(__param1,NumberStyles.Any,CultureInfo.InvariantCulture,out p1))
{
_param1 = p1;
}else
{
Debug.LogError("Failed To Convert _param1 string: " + __param1 + " to int");
}
int p2;
if(Int32.TryParse(__param2,NumberStyles.Any,CultureInfo.InvariantCulture,out p2))
{
_param2 = p2;
}else
{
Debug.LogError("Failed To Convert _param2 string: " + __param2 + " to int");
}
int p3;
if(Int32.TryParse(__param3,NumberStyles.Any,CultureInfo.InvariantCulture,out p3))
{
_param3 = p3;
}else
{
Debug.LogError("Failed To Convert _param3 string: " + __param3 + " to int");
}
int p4;
if(Int32.TryParse(__param4,NumberStyles.Any,CultureInfo.InvariantCulture,out p4))
{
_param4 = p4;
}else
{
Debug.LogError("Failed To Convert _param4 string: " + __param4 + " to int");
}
float p5;
if(Single.TryParse(__param5,NumberStyles.Any,CultureInfo.InvariantCulture,out p5))
{
_param5 = p5;
}else
{
Debug.LogError("Failed To Convert _param5 string: " + __param5 + " to float");
}
float p6;
if(Single.TryParse(__param6,NumberStyles.Any,CultureInfo.InvariantCulture,out p6))
{
_param6 = p6;
}else
{
Debug.LogError("Failed To Convert _param6 string: " + __param6 + " to float");
}
float p7;
if(Single.TryParse(__param7,NumberStyles.Any,CultureInfo.InvariantCulture,out p7))
{
_param7 = p7;
}else
{
Debug.LogError("Failed To Convert _param7 string: " + __param7 + " to float");
}
float p8;
if(Single.TryParse(__param8,NumberStyles.Any,CultureInfo.InvariantCulture,out p8))
{
_param8 = p8;
}else
{
Debug.LogError("Failed To Convert _param8 string: " + __param8 + " to float");
}
			
		}
		
		/// <summary>
		/// Nine columns: the name at index 0, then _param1 to _param8 at indexes 1 to 8.
		/// </summary>
		public int Length
		{
			get{ return 9; }
		}
		
		public string this[int i]
		{
			get
			{
				return GetStringDataByIndex(i);
			}
		}
		
		/// <summary>
		/// An index outside 0 to 8 returns an empty string; float columns are formatted with the
		/// current culture.
		/// </summary>
		public string GetStringDataByIndex(int index)
		{
			string dt = string.Empty;
			
			switch (index) 
			{
			    case 0: dt = _Name.ToString();
				break;
			    case 1: dt = _param1.ToString();
				break;
			    case 2: dt = _param2.ToString();
				break;
			    case 3: dt = _param3.ToString();
				break;
			    case 4: dt = _param4.ToString();
				break;
			    case 5: dt = _param5.ToString();
				break;
			    case 6: dt = _param6.ToString();
				break;
			    case 7: dt = _param7.ToString();
				break;
			    case 8: dt = _param8.ToString();
				break;
			}
			
			return dt;
		}
		
		/// <summary>
		/// Matches field names exactly, case and underscore included; an unknown name returns an
		/// empty string.
		/// </summary>
		public string GetStringData(string colID)
		{
			string dt = string.Empty;
			
			//Non-Reflection used as Mono AOT doesn't work well with our runtime use of reflection
			
			switch (colID) 
			{
			    case "_Name": dt = _Name.ToString();
				break;
			    case "_param1": dt = _param1.ToString();
				break;
			    case "_param2": dt = _param2.ToString();
				break;
			    case "_param3": dt = _param3.ToString();
				break;
			    case "_param4": dt = _param4.ToString();
				break;
			    case "_param5": dt = _param5.ToString();
				break;
			    case "_param6": dt = _param6.ToString();
				break;
			    case "_param7": dt = _param7.ToString();
				break;
			    case "_param8": dt = _param8.ToString();
				break;
			}
			
			return dt;
		}
		
		public override string ToString() 
		{
			string toReturn = string.Empty;
			
			toReturn += "{_Name : " + _Name.ToString() + "} ";
			toReturn += "{_param1 : " + _param1.ToString() + "} ";
			toReturn += "{_param2 : " + _param2.ToString() + "} ";
			toReturn += "{_param3 : " + _param3.ToString() + "} ";
			toReturn += "{_param4 : " + _param4.ToString() + "} ";
			toReturn += "{_param5 : " + _param5.ToString() + "} ";
			toReturn += "{_param6 : " + _param6.ToString() + "} ";
			toReturn += "{_param7 : " + _param7.ToString() + "} ";
			toReturn += "{_param8 : " + _param8.ToString() + "} ";
			
			return toReturn;
		}
	}

	// ROWS
	public class system : Google2uComponentBase, IGoogle2uDB
	{	
		
/// <summary>
/// Entry names in rowIds order, 18 in all, so rowNames[i] describes Rows[i].
/// </summary>
public string[] rowNames = { "HP", "ARMOR", "HUNGRY", "UPGRADE_HP", "UPGRADE_DAMAGE", "UPGRADE_ARMOR", "UPGRADE_MAGAZINE", "REVIVE", "HUNGRY_DECREASE", "HUNGRY_HP", "HUNGRY_SPEED", "SUB_BOMB", "SUB_GLUE", "SUB_TURRET", "SUB_AGGRO", "SUB_BUFF", "SUB_MAGAZINE", "PRICE", };
		
		public List<systemRow> Rows 	= new List<systemRow>();
		
		public system()
		{
		}
		
		public override void AddRowGeneric(List<string> input)
		{
			// Needs at least ten input entries: the first goes to __G2U_ID and the next nine to
			// the columns.
			Rows.Add( new systemRow( input[0], input[1], input[2], input[3], input[4], input[5], input[6], input[7], input[8], input[9] ));
		}
		
		public override void Clear()
		{
			Rows.Clear();
		}
		
		/// <summary>
		/// Parses the name with case-sensitive Enum.Parse, so "ARMOR" reads Rows[1]. Unknown or
		/// null names and ordinals beyond the end of Rows are all caught as ArgumentException,
		/// logged, and answered with null.
		/// </summary>
		public IGoogle2uRow GetGenRow(string in_RowString)
		{
			
IGoogle2uRow toReturn = null;
try
{
toReturn = Rows[ (int)System.Enum.Parse(typeof(system.rowIds), in_RowString)];
}
catch(System.ArgumentException)
{
Debug.LogError(in_RowString + " is not a member of the rowIds enumeration.");
}

return toReturn;
		
		}

		/// <summary>
		/// The ordinal indexes Rows directly; too few rows raises ArgumentOutOfRangeException,
		/// which this KeyNotFoundException handler does not catch.
		/// </summary>
		public IGoogle2uRow GetGenRow(system.rowIds in_RowID)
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
		/// Typed version of the rowIds lookup, returning systemRow.
		/// </summary>
		public systemRow GetRow(system.rowIds in_RowID)
		{

systemRow toReturn = null;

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
		/// Typed version of the name lookup, with the same failure handling.
		/// </summary>
		public systemRow GetRow(string in_RowString)
		{
			
systemRow toReturn = null;
try
{
toReturn = Rows[ (int)System.Enum.Parse(typeof(system.rowIds), in_RowString)];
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
		/// Ordinals run from HP = 0 to PRICE = 17 and must stay aligned with rowNames and with the
		/// order in which rows are added.
		/// </summary>
		HP ,
		ARMOR ,
		HUNGRY ,
		UPGRADE_HP ,
		UPGRADE_DAMAGE ,
		UPGRADE_ARMOR ,
		UPGRADE_MAGAZINE ,
		REVIVE ,
		HUNGRY_DECREASE ,
		HUNGRY_HP ,
		HUNGRY_SPEED ,
		SUB_BOMB ,
		SUB_GLUE ,
		SUB_TURRET ,
		SUB_AGGRO ,
		SUB_BUFF ,
		SUB_MAGAZINE ,
		PRICE ,
		}
	}
	
}
