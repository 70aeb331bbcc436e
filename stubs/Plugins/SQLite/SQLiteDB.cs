// Replaces the SQLite wrapper plug-in (SQLiteDB) for this game: one database file, handed on to Microsoft.Data.Sqlite.
using System;
using System.IO;
using Microsoft.Data.Sqlite;

public class SQLiteDB
{
	SqliteConnection _connection;

	/// <summary>The open connection, or null before Open and after Close.</summary>
	public SqliteConnection Connection()
	{
		return _connection;
	}

	/// <summary>Opens (creating it and its folder if need be) the database file at path.</summary>
	public void Open(string path)
	{
		Close();
		string dir = Path.GetDirectoryName(Path.GetFullPath(path));
		if (!Directory.Exists(dir)) Directory.CreateDirectory(dir);
		// No pooling: Close lets go of the file, so that the game may delete or replace it.
		var builder = new SqliteConnectionStringBuilder { DataSource = path, Pooling = false };
		_connection = new SqliteConnection(builder.ToString());
		_connection.Open();
	}

	/// <summary>Sets the encryption key. The SQLite bundled here has no encryption, so the files are plain and this does nothing.</summary>
	public void Key(string password)
	{
	}

	public void Close()
	{
		if (_connection == null) return;
		_connection.Dispose();
		_connection = null;
	}
}
