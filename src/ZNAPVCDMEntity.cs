/*
 * Holds the values of one ZNAPVCDM table row as thirteen get/set properties, each backed by a
 * private field with a non-null starting value. Each property carries an AttributeMapping that
 * names table ZNAPVCDM and a column spelled like the property. The class derives from
 * EntityObject, so it can be passed wherever that base type is expected. The accessors add no
 * logic: setters store the value as given, null included, with no check or conversion.
 */
using System;
using Dot.StreamObject;

namespace Ixlelin.Entity{
/// <summary>
/// One ZNAPVCDM row: the approval code, its name, the add and change stamps and the row security.
/// </summary>
public class ZNAPVCDMEntity: EntityObject 
{
	#region *** Fields ***

	/// <summary>
	/// String fields start as "" rather than null, so an entity that is never filled reads back
	/// empty strings.
	/// </summary>
	private string			_APPV_CODE = "";
	private string			_APPV_NAME01 = "";
	/// <summary>
	/// A DateTime can't hold null, so DateTime.MinValue is the starting value of both date stamps,
	/// and an unset stamp reads back as that value.
	/// </summary>
	private DateTime			_ZADD_DATE = DateTime.MinValue;
	private string			_ZADD_USER = "";
	private DateTime			_ZCHG_DATE = DateTime.MinValue;
	private string			_ZCHG_USER = "";
	private string			_ZSECURITY_CODE1 = "";
	private string			_ZSECURITY_CODE2 = "";
	private string			_ZSECURITY_CODE3 = "";
	private string			_ZSECURITY_CODE4 = "";
	private string			_ZSECURITY_CODE5 = "";
	private string			_ZSECURITY_CODE6 = "";
	/// <summary>
	/// The only numeric column; it starts at 0.
	/// </summary>
	private int			_ZSECURITY_RIGHT = 0;

	#endregion

	#region *** General ***

		 /// <summary>
		 /// The attribute, not the property name, states the table and column, so renaming a
		 /// property keeps its mapping only while ColumnName is left as it is.
		 /// </summary>
		 [AttributeMapping(TableName="ZNAPVCDM",ColumnName="APPV_CODE")]
	public string			APPV_CODE {
		get  {
			return _APPV_CODE;
		}
		set {
			_APPV_CODE = value;
		}
	}

		 [AttributeMapping(TableName="ZNAPVCDM",ColumnName="APPV_NAME01")]
	public string			APPV_NAME01 {
		get  {
			return _APPV_NAME01;
		}
		set {
			_APPV_NAME01 = value;
		}
	}

		 [AttributeMapping(TableName="ZNAPVCDM",ColumnName="ZADD_DATE")]
	public DateTime			ZADD_DATE {
		get  {
			return _ZADD_DATE;
		}
		set {
			_ZADD_DATE = value;
		}
	}

		 [AttributeMapping(TableName="ZNAPVCDM",ColumnName="ZADD_USER")]
	public string			ZADD_USER {
		get  {
			return _ZADD_USER;
		}
		set {
			_ZADD_USER = value;
		}
	}

		 [AttributeMapping(TableName="ZNAPVCDM",ColumnName="ZCHG_DATE")]
	public DateTime			ZCHG_DATE {
		get  {
			return _ZCHG_DATE;
		}
		set {
			_ZCHG_DATE = value;
		}
	}

		 [AttributeMapping(TableName="ZNAPVCDM",ColumnName="ZCHG_USER")]
	public string			ZCHG_USER {
		get  {
			return _ZCHG_USER;
		}
		set {
			_ZCHG_USER = value;
		}
	}

		 [AttributeMapping(TableName="ZNAPVCDM",ColumnName="ZSECURITY_CODE1")]
	public string			ZSECURITY_CODE1 {
		get  {
			return _ZSECURITY_CODE1;
		}
		set {
			_ZSECURITY_CODE1 = value;
		}
	}

		 [AttributeMapping(TableName="ZNAPVCDM",ColumnName="ZSECURITY_CODE2")]
	public string			ZSECURITY_CODE2 {
		get  {
			return _ZSECURITY_CODE2;
		}
		set {
			_ZSECURITY_CODE2 = value;
		}
	}

		 [AttributeMapping(TableName="ZNAPVCDM",ColumnName="ZSECURITY_CODE3")]
	public string			ZSECURITY_CODE3 {
		get  {
			return _ZSECURITY_CODE3;
		}
		set {
			_ZSECURITY_CODE3 = value;
		}
	}

		 [AttributeMapping(TableName="ZNAPVCDM",ColumnName="ZSECURITY_CODE4")]
	public string			ZSECURITY_CODE4 {
		get  {
			return _ZSECURITY_CODE4;
		}
		set {
			_ZSECURITY_CODE4 = value;
		}
	}

		 [AttributeMapping(TableName="ZNAPVCDM",ColumnName="ZSECURITY_CODE5")]
	public string			ZSECURITY_CODE5 {
		get  {
			return _ZSECURITY_CODE5;
		}
		set {
			_ZSECURITY_CODE5 = value;
		}
	}

		 [AttributeMapping(TableName="ZNAPVCDM",ColumnName="ZSECURITY_CODE6")]
	public string			ZSECURITY_CODE6 {
		get  {
			return _ZSECURITY_CODE6;
		}
		set {
			_ZSECURITY_CODE6 = value;
		}
	}

		 [AttributeMapping(TableName="ZNAPVCDM",ColumnName="ZSECURITY_RIGHT")]
	public int			ZSECURITY_RIGHT {
		get  {
			return _ZSECURITY_RIGHT;
		}
		set {
			_ZSECURITY_RIGHT = value;
		}
	}

	#endregion
}
}
