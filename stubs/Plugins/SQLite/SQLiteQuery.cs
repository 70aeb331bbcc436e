// Replaces the SQLite wrapper plug-in (SQLiteQuery) for this game: one statement with "?" parameters,
// stepped row by row, handed on to Microsoft.Data.Sqlite.
using System;
using System.Collections.Generic;
using System.Text;
using Microsoft.Data.Sqlite;

public class SQLiteQuery
{
	readonly SqliteCommand _command;
	readonly List<object> _params = new List<object>();
	SqliteDataReader _reader;
	string[] _names;

	public SQLiteQuery(SQLiteDB db, string query)
	{
		if (db == null || db.Connection() == null) throw new InvalidOperationException("SQLiteDB is not open");
		_command = db.Connection().CreateCommand();
		_command.CommandText = query;
	}

	/// <summary>Binds the next "?" of the statement.</summary>
	public void Bind(string value)
	{
		_params.Add(value);
	}

	/// <summary>Runs the statement on the first call; true while a row is there to read.</summary>
	public bool Step()
	{
		if (_reader == null)
		{
			_command.CommandText = NumberParameters(_command.CommandText);
			for (int i = 0; i < _params.Count; i++)
				_command.Parameters.AddWithValue("?" + (i + 1), _params[i] ?? DBNull.Value);
			_reader = _command.ExecuteReader();
		}
		return _reader.Read();
	}

	/// <summary>The column names of the result.</summary>
	public string[] Names
	{
		get
		{
			if (_names == null)
			{
				_names = new string[_reader.FieldCount];
				for (int i = 0; i < _names.Length; i++) _names[i] = _reader.GetName(i);
			}
			return _names;
		}
	}

	/// <summary>The type of the column's value in the current row: 1 integer, 2 float, 3 text, 4 blob, 5 null.</summary>
	public int GetFieldType(string name)
	{
		object v = _reader.GetValue(_reader.GetOrdinal(name));
		if (v is long) return 1;
		if (v is double) return 2;
		if (v is string) return 3;
		if (v is byte[]) return 4;
		return 5;
	}

	public long GetInteger(string name) { return _reader.GetInt64(_reader.GetOrdinal(name)); }
	public double GetDouble(string name) { return _reader.GetDouble(_reader.GetOrdinal(name)); }
	public string GetString(string name) { return _reader.GetString(_reader.GetOrdinal(name)); }
	public byte[] GetBlob(string name) { return (byte[])_reader.GetValue(_reader.GetOrdinal(name)); }

	/// <summary>Frees the statement.</summary>
	public void Release()
	{
		if (_reader != null) _reader.Dispose();
		_reader = null;
		_command.Dispose();
	}

	// Each bare "?" outside quotes becomes "?N", so that the values bound in order reach them by name.
	static string NumberParameters(string sql)
	{
		var sb = new StringBuilder();
		int n = 0;
		char quote = '\0';
		for (int i = 0; i < sql.Length; i++)
		{
			char c = sql[i];
			sb.Append(c);
			if (quote != '\0') { if (c == quote) quote = '\0'; continue; }
			if (c == '\'' || c == '"' || c == '`') { quote = c; continue; }
			if (c == '?' && (i + 1 >= sql.Length || !char.IsDigit(sql[i + 1]))) sb.Append(++n);
		}
		return sb.ToString();
	}
}
