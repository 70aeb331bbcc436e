// The game's own framework (WeldaNex): a connection to one of the game's SQLite databases, for writing tables (drop, create, insert) through the SQLite plug-in.
using System.Collections.Generic;
using System.Linq;

namespace WeldaNex
{
	/// <summary>
	/// SQLiteのDBへの書き込み口（テーブルの削除・作成、行の追加）
	/// </summary>
	public class SAConnector
	{
		readonly SQLiteDB _db;

		public SAConnector(SQLiteDB db)
		{
			_db = db;
		}

		/// <summary>
		/// Lets a SQLiteDB be passed where an SAConnector is expected; a null database gives a null
		/// connector rather than a wrapper.
		/// </summary>
		public static implicit operator SAConnector(SQLiteDB db)
		{
			return db == null ? null : new SAConnector(db);
		}

		/// <summary>テーブルがあれば削除する</summary>
		public void DropTable(string tableName)
		{
			Execute("DROP TABLE IF EXISTS " + Quote(tableName), null);
		}

		/// <summary>列（すべて文字列）を持つテーブルを作る</summary>
		public void CreateTable(string tableName, string[] columns)
		{
			// Every column is typed TEXT, so {"id","name"} gives "id" TEXT, "name" TEXT.
			var columnDefs = string.Join(", ", columns.Select(column => Quote(column) + " TEXT").ToArray());
			Execute("CREATE TABLE IF NOT EXISTS " + Quote(tableName) + " (" + columnDefs + ")", null);
		}

		/// <summary>行を追加する（replaceなら同じキーの行を置き換える）</summary>
		public void Insert(string tableName, Dictionary<string, string> values, bool replace)
		{
			// The keys are taken into one array so that the column list and the bound values
			// follow the same order.
			var keys = values.Keys.ToArray();
			// Names are quoted into the SQL text, while values go in only as "?" parameters.
			var sql = (replace ? "INSERT OR REPLACE INTO " : "INSERT INTO ") + Quote(tableName)
				+ " (" + string.Join(", ", keys.Select(Quote).ToArray()) + ")"
				+ " VALUES (" + string.Join(", ", keys.Select(_ => "?").ToArray()) + ")";
			Execute(sql, keys.Select(key => values[key]));
		}

		/// <summary>
		/// Steps the statement once and releases it. It suits statements that return no rows.
		/// </summary>
		void Execute(string sql, IEnumerable<string> parameters)
		{
			var query = new SQLiteQuery(_db, sql);
			if (parameters != null)
			{
				foreach (var value in parameters)
				{
					query.Bind(value);
				}
			}
			query.Step();
			query.Release();
		}

		static string Quote(string name)
		{
			// Wraps the name in double quotes and doubles any quote inside it, so a"b becomes
			// "a""b".
			return "\"" + name.Replace("\"", "\"\"") + "\"";
		}
	}
}
