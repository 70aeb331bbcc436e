/*
 * Drives the SQLiteDB wrapper on a new database file for each test: a table is created, rows are
 * written with Insert and Update, and Select reads them back as maps from column name to string,
 * whatever the column's declared type.
 */
using System.Collections.Generic;
using System.IO;
using WeldaNex;
using Xunit;

// The master database rules that every page lookup rests on (SADBQueryExtensions over SQLiteDB).
public class SADBQueryExtensionsTests
{
    private static SQLiteDB OpenNew()
    {
        var db = new SQLiteDB();
        // A GUID in the file name gives each test its own empty database.
        db.Open(Path.Combine(Path.GetTempPath(), "sadb-" + System.Guid.NewGuid().ToString("N") + ".db"));
        return db;
    }

    [Fact]
    public void InsertReplaceUpdateAndSelectKeepTheRowsAsStrings()
    {
        var db = OpenNew();
        db.CreateTable("res", new[] { "id TEXT PRIMARY KEY", "prefab TEXT", "layer INTEGER", "scale REAL" });
        db.Insert("res", new Dictionary<string, string> { { "id", "RES_ID_A" }, { "prefab", "a" }, { "layer", "1" }, { "scale", "0.5" } });
        // The trailing true replaces the RES_ID_A row, so its layer goes from 1 to 2 and it passes
        // the select's layer >= 2; the next test shows that a plain insert of that key throws.
        db.Insert("res", new[] { "id", "prefab", "layer", "scale" }, new[] { "RES_ID_A", "a2", "2", "1.5" }, true);
        db.Insert("res", new[] { "id", "prefab", "layer", "scale" }, new[] { "RES_ID_B", "b", "3", "2" });
        // The values hold the new prefab first and then the parameter for the id=? condition, so
        // only RES_ID_B changes.
        db.Update("res", new[] { "prefab" }, new[] { "b2", "RES_ID_B" }, new[] { "id=?" });

        var rows = db.Select("SELECT * FROM res WHERE layer >= ? ORDER BY id", new[] { "2" });

        Assert.Equal(2, rows.Count);
        Assert.Equal("a2", rows[0]["prefab"]);
        Assert.Equal("2", rows[0]["layer"]);
        Assert.Equal("1.5", rows[0]["scale"]);
        Assert.Equal("b2", rows[1]["prefab"]);
        db.Close();
    }

    [Fact]
    public void PlainInsertOfAnExistingKeyFailsAndDropTableEmptiesTheLookup()
    {
        var db = OpenNew();
        db.CreateTable("res", new[] { "id TEXT PRIMARY KEY", "prefab TEXT" });
        db.Insert("res", new[] { "id", "prefab" }, new[] { "RES_ID_A", "a" });
        Assert.ThrowsAny<System.Exception>(() => db.Insert("res", new[] { "id", "prefab" }, new[] { "RES_ID_A", "b" }));

        db.DropTable("res");
        // Once the table is dropped, Select gives null rather than an empty list.
        Assert.Null(db.Select("SELECT * FROM res"));
        db.Close();
    }
}
