/*
 * Builds SQL text from table and column names and runs it through SQLiteQuery, binding any values
 * as ? parameters in the order given. Every helper follows the same sequence: prepare the query,
 * bind, Step, then Release. Select turns the result into a dictionary of rows keyed 0, 1, 2 and so
 * on, where each row maps column names to values converted to strings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;

namespace WeldaNex
{
    public static class SADBQueryExtensions
    {
        /// <summary>
        /// Column definitions carry no types, and IF NOT EXISTS makes a repeated call do nothing.
        /// </summary>
        private const string CREATE_TABLE_TEMP = "CREATE TABLE IF NOT EXISTS {0} ({1});";
        private const string REPLACE_INSERT_TEMP = "REPLACE INTO {0} ({1}) VALUES ({2});";
        private const string INSERT_TEMP = "INSERT INTO {0} ({1}) VALUES ({2});";
        private const string UPDATE_TEMP = "UPDATE {0} SET {1} WHERE {2};";
        /// <summary>
        /// Example: table RECORD_TBL with columns RECORD_KEY and RECORD_VALUE gives CREATE TABLE IF
        /// NOT EXISTS RECORD_TBL (RECORD_KEY,RECORD_VALUE);.
        /// </summary>
        public static void CreateTable(this SQLiteDB db, string table, string [] columns) {
            string insertColums = string.Join(",", columns);
            var query = new SQLiteQuery(db, string.Format(CREATE_TABLE_TEMP, table, insertColums));
            query.Step();
            query.Release();
        }

        public static void Insert(this SQLiteDB db, string table, Dictionary<string, string> table_value, bool replace = false)
        {
            // Keys and Values of the same dictionary enumerate in matching order, so each column
            // lines up with its value.
            db.Insert(table, table_value.Keys.ToArray(), table_value.Values.ToArray(), replace);
        }

        public static void Insert(this SQLiteDB db, string table, string [] columns, string [] values, bool replace = false) {
            string insertColums = string.Join(",", columns);
            // Produces one placeholder per value, so the value count must match the column count.
            // Example: two values give (?,?), and replace selects REPLACE INTO RECORD_TBL
            // (RECORD_KEY,RECORD_VALUE) VALUES (?,?);.
            string wildValues = string.Join(",", values.Select(value => "?").ToArray());
            var insertStatement = replace ? REPLACE_INSERT_TEMP : INSERT_TEMP;
            var qr = new SQLiteQuery(db, string.Format(insertStatement, table, insertColums, wildValues));
            // Values are bound in array order, matching the placeholder positions.
            values.ForEach(param => { qr.Bind(param); });
            qr.Step();
            qr.Release();
        }
        /// <summary>
        /// There is no WHERE clause, so every row is removed.
        /// </summary>
        public static void Delete(this SQLiteDB db, string table)
        {
            var query = new SQLiteQuery(db, "DELETE FROM " + table);
            query.Step();
            query.Release();
        }
        public static void DropTable(this SQLiteDB db, string table)
        {
            var query = new SQLiteQuery(db, "DROP TABLE IF EXISTS " + table + ";");
            query.Step();
            query.Release();
        }

        /// <summary>
        /// Each where entry is a full condition such as "RECORD_KEY=?", and the entries are joined
        /// with AND. values must cover the SET placeholders first and the WHERE ones after.
        /// Example: columns A,B give "A=?, B=? ".
        /// </summary>
        public static void Update(this SQLiteDB db, string table, string[] columns, string[] values, string[] where) {
            string whereStatement = string.Join(" AND ", where);
            string queryColums = string.Join("=?, ", columns);
            queryColums += "=? ";
            db.Update(table, queryColums, values, whereStatement);
        }

        public static void Update( this SQLiteDB db, string table, string queryColums, string [] value, string updateStatement ) {
            var query = new SQLiteQuery( db, string.Format( UPDATE_TEMP, table, queryColums, updateStatement ) );
            // Binding is positional across the SET and WHERE placeholders together.
            foreach ( var row in value ) {
                query.Bind( row );
            }
            query.Step();
            query.Release();
        }

        /// <summary>
        /// Returns null after logging when preparing, binding or stepping throws. An empty result
        /// is an empty dictionary, not null.
        /// </summary>
        public static Dictionary<int, Dictionary<string, string>> Select( this SQLiteDB db, string query, string[] value = null ) {
            try {
                var qr = new SQLiteQuery(db, query);
                var resultTable = new Dictionary<int, Dictionary<string, string>>();
                if ( value != null ) value.ForEach( param => { qr.Bind( param ); } );
                int index = 0;
                // Each Step moves to the next row, and the loop ends when it returns false.
                while ( qr.Step() ) {
                    int valueType = 0;
                    string[] fields = qr.Names;
                    var tmpRow = string.Empty;
                    var row = new Dictionary<string, string>();
                    fields.ForEach(
                        ( fieldName ) => {
                            valueType = qr.GetFieldType(fieldName);
                            // The codes follow SQLite's fundamental types 1 to 5; any other code
                            // is stored as an empty string.
                            switch ( valueType ) {
                                case 1: // INTEGER
                                    tmpRow = qr.GetInteger(fieldName) + "";
                                    break;
                                case 2: // FLOAT
                                    tmpRow = qr.GetDouble(fieldName) + "";
                                    break;
                                case 3: // TEXT
                                    tmpRow = qr.GetString(fieldName);
                                    break;
                                case 4: // BLOB
                                    tmpRow = qr.GetBlob(fieldName).ToString();
                                    break;
                                case 5: // NULL
                                default:
                                    tmpRow = string.Empty;
                                    break;
                            }
                            // A name repeated in Names would make Add throw, which sends control
                            // to the catch and makes the whole Select return null.
                            row.Add(fieldName, tmpRow);
                        }
                    );
                    // Keys count up from 0 in step order, which Parse relies on for its index.
                    resultTable.Add(index, row);
                    index++;
                }
                qr.Release();
                return resultTable;
            }
            catch (Exception e) {
                SADebug.LogException( e );
            }
            return null;
        }

    }
}
