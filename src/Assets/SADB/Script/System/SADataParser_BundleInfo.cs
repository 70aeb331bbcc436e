/*
 * Maps rows of BUNDLE_INFO_MST to SAParsedInfo_BundleInfo objects and back. The shared base fixes
 * the table, the columns and a lookup by BUNDLE_NAME; the two concrete readers differ only in
 * which database they read. The parsed type converts string fields to ints, a bool and a load-mode
 * enum, and writes itself back through SADataParser_BundleInfo.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using WeldaNex.InternalSystem;

namespace WeldaNex
{
    public abstract class SADataParser_BundleInfoBase<T> : SADBParserBase<T, SAParsedInfo_BundleInfo> where T : new()
    {
        protected SADataParser_BundleInfoBase()
        {
        }
        public override string TableName {
            get {
                return "BUNDLE_INFO_MST";
            }
        }

        /// <summary>
        /// Order matters: UpdateColumn binds values positionally in this order, and Revert builds
        /// them the same way.
        /// </summary>
        public override string[] Columns {
            get {
                return new[] { "BUNDLE_NAME", "BUNDLE_ID", "PARENT_BUNDLE", "SUB_FOLDER", "IS_PRELOAD", "LOAD_MODE" };
            }
        }

        /// <summary>
        /// Returns the index-th row whose BUNDLE_NAME equals searchKey, or the first row when index
        /// is too large.
        /// </summary>
        public SAParsedInfo_BundleInfo Parse( string searchKey, int index = 0 ) {
            return Parse( "BUNDLE_NAME", searchKey, index );
        }
    }

	public class SADataParser_BundleInfo : SADataParser_BundleInfoBase<SADataParser_BundleInfo>
    {
		public SADataParser_BundleInfo() : base()
		{
		}
		public override string DBName {
			get { return "main_resource_info"; }
		}
    }

	public sealed class SADataParser_BuilderBundleInfo : SADataParser_BundleInfoBase<SADataParser_BuilderBundleInfo>
	{
		public SADataParser_BuilderBundleInfo() : base()
		{
		}
		public override string DBName {
			get { return "resbuild_resource_info"; }
		}
	}

	public sealed class SAParsedInfo_BundleInfo : SAParsedDataBase
    {
        public string _bundleName;
        public string _bundleID;
        public int _parentBundle;
        public string _subFolder;
        public bool _isPreLoad;
        public SAAssetBundleLoader.BundleLoadMode _loadMode;

        /// <summary>
        /// Select turns INTEGER values into decimal strings and NULL into an empty string. So
        /// IS_PRELOAD is true only for "1", and an empty PARENT_BUNDLE or LOAD_MODE makes int.Parse
        /// throw.
        /// </summary>
        public override void Convert(Dictionary<string, string> dbDic)
        {
            _bundleName = dbDic["BUNDLE_NAME"];
            _bundleID = dbDic["BUNDLE_ID"];
            _parentBundle = int.Parse(dbDic["PARENT_BUNDLE"]);
            _subFolder = dbDic["SUB_FOLDER"];
            _isPreLoad = dbDic["IS_PRELOAD"] == "1";
            _loadMode = (SAAssetBundleLoader.BundleLoadMode)(int.Parse(dbDic["LOAD_MODE"]));
        }

        /// <summary>
        /// Inverse of Convert, with keys added in Columns order as UpdateColumn requires.
        /// </summary>
        public override Dictionary<string, string> Revert()
        {
            return new Dictionary<string, string>() {
				{"BUNDLE_NAME", _bundleName},
				{"BUNDLE_ID", _bundleID},
				{"PARENT_BUNDLE", _parentBundle.ToString()},
				{"SUB_FOLDER", _subFolder},
				{"IS_PRELOAD", _isPreLoad ? "1" : "0"},   
				{"LOAD_MODE", ((int)_loadMode).ToString()}
			};
        }

        /// <summary>
        /// Always writes to main_resource_info through SADataParser_BundleInfo, even for a row read
        /// from the builder database.
        /// </summary>
        public override void Update(string targetColumn)
        {
            SADataParser_BundleInfo.Instance.UpdateColumn(targetColumn, Revert());
        }

		public override void Insert(bool replace)
		{
			SADBManager.Instance.GetDBInfo(SADataParser_BundleInfo.Instance.DBName).DB.Insert(SADataParser_BundleInfo.Instance.TableName, Revert(), replace);
        }

		/// <summary>
		/// Writes to the same table, but the caller picks the database, for example
		/// resbuild_resource_info.
		/// </summary>
		public void Insert(bool replace, string dbName)
		{
			SADBManager.Instance.GetDBInfo(dbName).DB.Insert(SADataParser_BundleInfo.Instance.TableName, Revert(), replace);
		}
    }
}
