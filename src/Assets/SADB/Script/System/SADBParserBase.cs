/*
 * Base for table readers and writers. A subclass names its database, table and columns, and in
 * return gets a lazily created singleton plus query helpers. Reads go through Search or GetAll,
 * which fetch the SQLiteDB from SADBManager by DBName and call the Select extension; each result
 * row is passed to a new ParsedInfo's Convert. Writes call the Insert, Update, CreateTable,
 * DropTable and Delete extensions on the same DB. They rely on DB having been set by an earlier
 * connect call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace WeldaNex
{
    public abstract class SADBParserBase<DataPerser, ParsedInfo> where DataPerser : new() where ParsedInfo : SAParsedDataBase, new()
    {
        /// <summary>
        /// Static fields are separate for each closed generic type, so every subclass has its own
        /// singleton.
        /// </summary>
        private static DataPerser instance;

        protected SADBParserBase()
        {
        }
        public static DataPerser Instance
        {
            get
            {
                if ( instance == null )
                {
                    instance = default( DataPerser ) != null ? default( DataPerser ) : new DataPerser();
                }
                return instance;
            }
        }

        public abstract string DBName
        {
            get;
        }

        public abstract string TableName
        {
            get;
        }

        public abstract string[] Columns
        {
            get;
        }

        public string allSelectQuery {
            get {
                return string.Format( "SELECT * FROM {0};", TableName );
            }
        }

        /// <summary>
        /// The column name is formatted into the SQL text, while the search key is bound to the ?
        /// placeholder.
        /// </summary>
        public string searchSelectQuery( string searchColumn ) {
            return string.Format( "SELECT * FROM {0} WHERE {1} = ?;", TableName, searchColumn );
        }


        /// <summary>
        /// Returns the row at index, or the first row when index is past the end. Example: three
        /// matches with index 5 give row 0. No matches give index 0, no key 0, and therefore null.
        /// </summary>
        public ParsedInfo Parse( string column, string searchKey, int index = 0 ) {
            var parsedInfo = new ParsedInfo();
            var searchResult = Search( column, searchKey );
            if ( searchResult == null || searchResult.Count < 0 ) {
                return null;
            }

            if ( searchResult.Count <= index )
                index = 0;

            if ( !searchResult.ContainsKey( index ) ) {
                return null;
            }
            parsedInfo.Convert( searchResult[ index ] );
            return parsedInfo;
        }

        /// <summary>
        /// Rows arrive in the order Select added them, keys 0 upward; null rows are skipped.
        /// </summary>
        public List<ParsedInfo> ParseList()
        {
            var parsedInfos = new List<ParsedInfo>();
            var allRecord = GetAll().Values;
            allRecord.Where( allKV => allKV != null ).ForEach( allKV =>
             {
                 var t = new ParsedInfo();
                 t.Convert( allKV );
                 parsedInfos.Add( t );
             } );
            return parsedInfos;
        }

        /// <summary>
        /// Works like ParseList, but only over rows where column equals searchKey.
        /// </summary>
        public List<ParsedInfo> ParseSearchList( string column, string searchKey ) {
            var parsedInfos = new List<ParsedInfo>();
            var searchResult = Search( column, searchKey ).Values;
            searchResult.Where( searchKV => searchKV != null ).ForEach( searchKV =>
            {
                var t = new ParsedInfo();
                t.Convert( searchKV );
                parsedInfos.Add( t );
            } );
            
            return parsedInfos;
        }

        protected Dictionary<int, Dictionary<string, string>> Search(string column, string searchKey)
        {
            return SADBManager.Instance.GetDBInfo( DBName ).DB.Select( searchSelectQuery( column ), new[] { searchKey } );
        }

        protected Dictionary<int, Dictionary<string, string>> GetAll() 
        {
            return SADBManager.Instance.GetDBInfo( DBName ).DB.Select(allSelectQuery);
        }

        /// <summary>
        /// Binds rowData's values to the SET placeholders in enumeration order, then
        /// rowData[column] to the WHERE, so rowData must list its values in Columns order. Example
        /// for RECORD_TBL with column RECORD_KEY: UPDATE RECORD_TBL SET RECORD_KEY=?,
        /// RECORD_VALUE=? WHERE RECORD_KEY=?; bound as key, value, key.
        /// </summary>
        public void UpdateColumn( string column, Dictionary<string, string> rowData ) {
            SADBManager.Instance.GetDBInfo( DBName ).DB.Update( TableName, Columns, rowData.Values.Concat( new[] { rowData[ column ] } ).ToArray(), new[] { column + "=?" } );
        }

        /// <summary>
        /// Issues a plain INSERT, because the replace flag is left at its default of false.
        /// </summary>
        public void InsertColumn( Dictionary<string, string> rowData ) {
            SADBManager.Instance.GetDBInfo( DBName ).DB.Insert( TableName, rowData );
        }

        public void CreateTable() {
            SADBManager.Instance.GetDBInfo( DBName ).DB.CreateTable( TableName, Columns );
        }

        public void DropTable() {
            SADBManager.Instance.GetDBInfo( DBName ).DB.DropTable( TableName );
        }

        /// <summary>
        /// Removes all rows but keeps the table, unlike DropTable.
        /// </summary>
        public void DeleteTable() {
            SADBManager.Instance.GetDBInfo( DBName ).DB.Delete( TableName );
        }
    }
}
