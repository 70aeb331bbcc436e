/*
 * Reads RES_ID_INFO_MST rows into SAParsedInfo_ResIDInfo objects. The base fixes the table, the
 * columns and a lookup by RES_ID; the two concrete readers differ only in their database name.
 */
using UnityEngine;

namespace WeldaNex
{
    public abstract class SADataParser_ResIDInfoBase<T> : SADBParserBase<T, SAParsedInfo_ResIDInfo> where T : new()
    {
        protected SADataParser_ResIDInfoBase()
        {
        }
        public override string TableName {
            get {
                return "RES_ID_INFO_MST";
            }
        }

        public override string[] Columns {
            get {
                return new[] { "RES_ID", "RESOURCE_NAME", "RESOURCE_PATH", "BUNDLE_NAME", "IS_FORCE_BUNDLE", "PACK_NAME", "PACK_TYPE" };
            }
        }

        /// <summary>
        /// Returns the index-th row whose RES_ID equals searchKey, falling back to the first row
        /// when index is too large.
        /// </summary>
        public SAParsedInfo_ResIDInfo Parse( string searchKey, int index = 0 ) {
            return Parse( "RES_ID", searchKey, index );
        }
    }

	public class SADataParser_ResIDInfo : SADataParser_ResIDInfoBase<SADataParser_ResIDInfo>
	{
		public SADataParser_ResIDInfo() : base()
        {
		}
		public override string DBName {
			get { return "main_resource_info"; }
		}
    }

	public class SADataParser_BuilderResIDInfo : SADataParser_ResIDInfoBase<SADataParser_BuilderResIDInfo>
	{
		public override string DBName {
			get { return "resbuild_resource_info"; }
		}
	}
}
