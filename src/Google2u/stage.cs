/*
 * Holds stage table data as rows of parsed numbers and looks rows up by an enum member or its
 * name. stage.AddRowGeneric turns each list of cell strings into a stageRow, whose constructor
 * parses every numeric cell into an int or float field. Rows keep the order in which they were
 * added. GetRow and GetGenRow turn a rowIds member, or its name, into its ordinal and use that as
 * the list index, so the Nth row added must be the row for the Nth rowIds member. Each row can
 * also return any field as a string, by column position or by column name.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace Google2u
{
	// Row 
	[System.Serializable]
	public class stageRow : IGoogle2uRow
	{
		/// <summary>
		/// Fields are public so Unity's serializer, enabled by the Serializable attribute, can
		/// store them; each keeps its default of 0 or 0f when its cell fails to parse.
		/// </summary>
		public	 int	_stageid;
		public	 int	_mon_cnt_min;
		public	 int	_mon_cnt_max;
		public	 int	_mon_type_cnt;
		public	 int	_mon1;
		public	 float	_mon1_rate;
		public	 int	_mon2;
		public	 float	_mon2_rate;
		public	 int	_mon3;
		public	 float	_mon3_rate;
		public	 int	_mon4;
		public	 float	_mon4_rate;
		public	 int	_mon5;
		public	 float	_mon5_rate;
		public	 int	_gold;
		public	 float	_gold_add;
		public	 float	_item_rate;
		public	 float	_caritem_rate;
		
		
		/// <summary>
		/// Cells after the first are parsed in parameter order with NumberStyles.Any under the
		/// invariant culture, so "1,000" becomes 1000 on any device locale. A cell that does not
		/// parse, including an empty or null string, is reported through Debug.LogError and its
		/// field stays at its default; construction then goes on with the next cell instead of
		/// throwing.
		/// </summary>
		public stageRow( 	string __G2U_ID, string __stageid, string __mon_cnt_min, string __mon_cnt_max, string __mon_type_cnt, string __mon1, string __mon1_rate, string __mon2, string __mon2_rate, string __mon3, string __mon3_rate, string __mon4, string __mon4_rate, string __mon5, string __mon5_rate, string __gold, string __gold_add, string __item_rate, string __caritem_rate )
		{
			

int p0;
if(Int32.TryParse(__stageid,NumberStyles.Any,CultureInfo.InvariantCulture,out p0))
{
_stageid = p0;
}else
{
Debug.LogError("Failed To Convert _stageid string: " + __stageid + " to int");
}
int p1;
if(Int32.TryParse(__mon_cnt_min,NumberStyles.Any,CultureInfo.InvariantCulture,out p1))
{
_mon_cnt_min = p1;
}else
{
Debug.LogError("Failed To Convert _mon_cnt_min string: " + __mon_cnt_min + " to int");
}
int p2;
if(Int32.TryParse(__mon_cnt_max,NumberStyles.Any,CultureInfo.InvariantCulture,out p2))
{
_mon_cnt_max = p2;
}else
{
Debug.LogError("Failed To Convert _mon_cnt_max string: " + __mon_cnt_max + " to int");
}
int p3;
if(Int32.TryParse(__mon_type_cnt,NumberStyles.Any,CultureInfo.InvariantCulture,out p3))
{
_mon_type_cnt = p3;
}else
{
Debug.LogError("Failed To Convert _mon_type_cnt string: " + __mon_type_cnt + " to int");
}
int p4;
if(Int32.TryParse(__mon1,NumberStyles.Any,CultureInfo.InvariantCulture,out p4))
{
_mon1 = p4;
}else
{
Debug.LogError("Failed To Convert _mon1 string: " + __mon1 + " to int");
}
float p5;
// Under the invariant culture a dot is the decimal separator, so "0.25" gives 0.25f.
if(Single.TryParse(__mon1_rate,NumberStyles.Any,CultureInfo.InvariantCulture,out p5))
{
_mon1_rate = p5;
}else
{
Debug.LogError("Failed To Convert _mon1_rate string: " + __mon1_rate + " to float");
}
int p6;
if(Int32.TryParse(__mon2,NumberStyles.Any,CultureInfo.InvariantCulture,out p6))
{
_mon2 = p6;
}else
{
Debug.LogError("Failed To Convert _mon2 string: " + __mon2 + " to int");
}
float p7;
if(Single.TryParse(__mon2_rate,NumberStyles.Any,CultureInfo.InvariantCulture,out p7))
{
_mon2_rate = p7;
}else
{
Debug.LogError("Failed To Convert _mon2_rate string: " + __mon2_rate + " to float");
}
int p8;
if(Int32.TryParse(__mon3,NumberStyles.Any,CultureInfo.InvariantCulture,out p8))
{
_mon3 = p8;
}else
{
Debug.LogError("Failed To Convert _mon3 string: " + __mon3 + " to int");
}
float p9;
if(Single.TryParse(__mon3_rate,NumberStyles.Any,CultureInfo.InvariantCulture,out p9))
{
_mon3_rate = p9;
}else
{
Debug.LogError("Failed To Convert _mon3_rate string: " + __mon3_rate + " to float");
}
int p10;
if(Int32.TryParse(__mon4,NumberStyles.Any,CultureInfo.InvariantCulture,out p10))
{
_mon4 = p10;
}else
{
Debug.LogError("Failed To Convert _mon4 string: " + __mon4 + " to int");
}
float p11;
if(Single.TryParse(__mon4_rate,NumberStyles.Any,CultureInfo.InvariantCulture,out p11))
{
_mon4_rate = p11;
}else
{
Debug.LogError("Failed To Convert _mon4_rate string: " + __mon4_rate + " to float");
}
int p12;
if(Int32.TryParse(__mon5,NumberStyles.Any,CultureInfo.InvariantCulture,out p12))
{
_mon5 = p12;
}else
{
Debug.LogError("Failed To Convert _mon5 string: " + __mon5 + " to int");
}
float p13;
if(Single.TryParse(__mon5_rate,NumberStyles.Any,CultureInfo.InvariantCulture,out p13))
{
_mon5_rate = p13;
}else
{
Debug.LogError("Failed To Convert _mon5_rate string: " + __mon5_rate + " to float");
}
int p14;
if(Int32.TryParse(__gold,NumberStyles.Any,CultureInfo.InvariantCulture,out p14))
{
_gold = p14;
}else
{
Debug.LogError("Failed To Convert _gold string: " + __gold + " to int");
}
float p15;
if(Single.TryParse(__gold_add,NumberStyles.Any,CultureInfo.InvariantCulture,out p15))
{
_gold_add = p15;
}else
{
Debug.LogError("Failed To Convert _gold_add string: " + __gold_add + " to float");
}
float p16;
if(Single.TryParse(__item_rate,NumberStyles.Any,CultureInfo.InvariantCulture,out p16))
{
_item_rate = p16;
}else
{
Debug.LogError("Failed To Convert _item_rate string: " + __item_rate + " to float");
}
float p17;
if(Single.TryParse(__caritem_rate,NumberStyles.Any,CultureInfo.InvariantCulture,out p17))
{
_caritem_rate = p17;
}else
{
Debug.LogError("Failed To Convert _caritem_rate string: " + __caritem_rate + " to float");
}
			
		}
		
		/// <summary>
		/// Column count behind the indexer; 18 matches cases 0 to 17 in GetStringDataByIndex.
		/// </summary>
		public int Length
		{
			get{ return 18; }
		}
		
		/// <summary>
		/// Read-only access by column position, passed on to GetStringDataByIndex.
		/// </summary>
		public string this[int i]
		{
			get
			{
				return GetStringDataByIndex(i);
			}
		}
		
		/// <summary>
		/// Column order follows the constructor parameters after the first, so index 0 is _stageid
		/// and 17 is _caritem_rate. An index outside 0 to 17 matches no case and yields an empty
		/// string. Numbers are formatted with ToString(), that is with the current culture rather
		/// than the invariant culture used for parsing.
		/// </summary>
		public string GetStringDataByIndex(int index)
		{
			string dt = string.Empty;
			
			switch (index) 
			{
			    case 0: dt = _stageid.ToString();
				break;
			    case 1: dt = _mon_cnt_min.ToString();
				break;
			    case 2: dt = _mon_cnt_max.ToString();
				break;
			    case 3: dt = _mon_type_cnt.ToString();
				break;
			    case 4: dt = _mon1.ToString();
				break;
			    case 5: dt = _mon1_rate.ToString();
				break;
			    case 6: dt = _mon2.ToString();
				break;
			    case 7: dt = _mon2_rate.ToString();
				break;
			    case 8: dt = _mon3.ToString();
				break;
			    case 9: dt = _mon3_rate.ToString();
				break;
			    case 10: dt = _mon4.ToString();
				break;
			    case 11: dt = _mon4_rate.ToString();
				break;
			    case 12: dt = _mon5.ToString();
				break;
			    case 13: dt = _mon5_rate.ToString();
				break;
			    case 14: dt = _gold.ToString();
				break;
			    case 15: dt = _gold_add.ToString();
				break;
			    case 16: dt = _item_rate.ToString();
				break;
			    case 17: dt = _caritem_rate.ToString();
				break;
			}
			
			return dt;
		}
		
		/// <summary>
		/// Names must match exactly, leading underscore and case included; an unknown name yields
		/// an empty string rather than an error.
		/// </summary>
		public string GetStringData(string colID)
		{
			string dt = string.Empty;
			
			//Non-Reflection used as Mono AOT doesn't work well with our runtime use of reflection
			
			switch (colID) 
			{
			    case "_stageid": dt = _stageid.ToString();
				break;
			    case "_mon_cnt_min": dt = _mon_cnt_min.ToString();
				break;
			    case "_mon_cnt_max": dt = _mon_cnt_max.ToString();
				break;
			    case "_mon_type_cnt": dt = _mon_type_cnt.ToString();
				break;
			    case "_mon1": dt = _mon1.ToString();
				break;
			    case "_mon1_rate": dt = _mon1_rate.ToString();
				break;
			    case "_mon2": dt = _mon2.ToString();
				break;
			    case "_mon2_rate": dt = _mon2_rate.ToString();
				break;
			    case "_mon3": dt = _mon3.ToString();
				break;
			    case "_mon3_rate": dt = _mon3_rate.ToString();
				break;
			    case "_mon4": dt = _mon4.ToString();
				break;
			    case "_mon4_rate": dt = _mon4_rate.ToString();
				break;
			    case "_mon5": dt = _mon5.ToString();
				break;
			    case "_mon5_rate": dt = _mon5_rate.ToString();
				break;
			    case "_gold": dt = _gold.ToString();
				break;
			    case "_gold_add": dt = _gold_add.ToString();
				break;
			    case "_item_rate": dt = _item_rate.ToString();
				break;
			    case "_caritem_rate": dt = _caritem_rate.ToString();
				break;
			}
			
			return dt;
		}
		
		/// <summary>
		/// Builds one "{name : value} " pair per field in column order, leaving a trailing space
		/// after the last.
		/// </summary>
		public override string ToString() 
		{
			string toReturn = string.Empty;
			
			toReturn += "{_stageid : " + _stageid.ToString() + "} ";
			toReturn += "{_mon_cnt_min : " + _mon_cnt_min.ToString() + "} ";
			toReturn += "{_mon_cnt_max : " + _mon_cnt_max.ToString() + "} ";
			toReturn += "{_mon_type_cnt : " + _mon_type_cnt.ToString() + "} ";
			toReturn += "{_mon1 : " + _mon1.ToString() + "} ";
			toReturn += "{_mon1_rate : " + _mon1_rate.ToString() + "} ";
			toReturn += "{_mon2 : " + _mon2.ToString() + "} ";
			toReturn += "{_mon2_rate : " + _mon2_rate.ToString() + "} ";
			toReturn += "{_mon3 : " + _mon3.ToString() + "} ";
			toReturn += "{_mon3_rate : " + _mon3_rate.ToString() + "} ";
			toReturn += "{_mon4 : " + _mon4.ToString() + "} ";
			toReturn += "{_mon4_rate : " + _mon4_rate.ToString() + "} ";
			toReturn += "{_mon5 : " + _mon5.ToString() + "} ";
			toReturn += "{_mon5_rate : " + _mon5_rate.ToString() + "} ";
			toReturn += "{_gold : " + _gold.ToString() + "} ";
			toReturn += "{_gold_add : " + _gold_add.ToString() + "} ";
			toReturn += "{_item_rate : " + _item_rate.ToString() + "} ";
			toReturn += "{_caritem_rate : " + _caritem_rate.ToString() + "} ";
			
			return toReturn;
		}
	}

	// ROWS
	public class stage : Google2uComponentBase, IGoogle2uDB
	{	
		
/// <summary>
/// Row names in the same order as the rowIds members, so rowNames[i] names the row at Rows[i].
/// </summary>
public string[] rowNames = { "STAGE_1", "STAGE_2", "STAGE_3", "STAGE_4", "STAGE_5", "STAGE_6", "STAGE_7", "STAGE_8", "STAGE_9", "STAGE_10", };
		
		/// <summary>
		/// Filled in order by AddRowGeneric; a row's position in this list is the only link to its
		/// rowIds member.
		/// </summary>
		public List<stageRow> Rows 	= new List<stageRow>();
		
		public stage()
		{
		}
		
		/// <summary>
		/// input needs at least 19 entries, one per constructor parameter; with fewer, the list
		/// indexer throws ArgumentOutOfRangeException and no row is added.
		/// </summary>
		public override void AddRowGeneric(List<string> input)
		{
			Rows.Add( new stageRow( input[0], input[1], input[2], input[3], input[4], input[5], input[6], input[7], input[8], input[9], input[10], input[11], input[12], input[13], input[14], input[15], input[16], input[17], input[18] ));
		}
		
		/// <summary>
		/// After Clear every lookup fails until rows are added again in rowIds order.
		/// </summary>
		public override void Clear()
		{
			Rows.Clear();
		}
		
		/// <summary>
		/// Enum.Parse is case-sensitive, so "STAGE_3" gives ordinal 2 and Rows[2], while "stage_3"
		/// fails. The handler also catches a null name (ArgumentNullException) and an ordinal past
		/// the end of Rows (ArgumentOutOfRangeException), because both derive from
		/// ArgumentException. Each of these logs the same message and returns null. Enum.Parse also
		/// accepts a numeric string such as "4", which then indexes Rows[4] directly.
		/// </summary>
		public IGoogle2uRow GetGenRow(string in_RowString)
		{
			
IGoogle2uRow toReturn = null;
try
{
toReturn = Rows[ (int)System.Enum.Parse(typeof(stage.rowIds), in_RowString)];
}
catch(System.ArgumentException)
{
Debug.LogError(in_RowString + " is not a member of the rowIds enumeration.");
}

return toReturn;
		
		}

		/// <summary>
		/// The member's ordinal is the index, so STAGE_1 reads Rows[0]. The list indexer raises
		/// ArgumentOutOfRangeException, not KeyNotFoundException, so when there are too few rows
		/// the exception reaches the caller without passing through this handler.
		/// </summary>
		public IGoogle2uRow GetGenRow(stage.rowIds in_RowID)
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
		/// Same lookup as the rowIds overload of GetGenRow, but it returns the concrete stageRow,
		/// giving typed access to the fields.
		/// </summary>
		public stageRow GetRow(stage.rowIds in_RowID)
		{

stageRow toReturn = null;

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
		/// Typed counterpart of GetGenRow(string), with the same name matching, logging and null
		/// result on failure.
		/// </summary>
		public stageRow GetRow(string in_RowString)
		{
			
stageRow toReturn = null;
try
{
toReturn = Rows[ (int)System.Enum.Parse(typeof(stage.rowIds), in_RowString)];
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
		/// Members take ordinals 0 to 9 in declaration order; inserting or reordering a member
		/// moves every later lookup onto a different row.
		/// </summary>
		STAGE_1 ,
		STAGE_2 ,
		STAGE_3 ,
		STAGE_4 ,
		STAGE_5 ,
		STAGE_6 ,
		STAGE_7 ,
		STAGE_8 ,
		STAGE_9 ,
		STAGE_10 ,
		}
	}
	
}
