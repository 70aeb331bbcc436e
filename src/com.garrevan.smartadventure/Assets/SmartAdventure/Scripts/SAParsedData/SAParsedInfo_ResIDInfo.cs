/*
 * Holds one ResIDInfo row, telling where a resource lives and how it is packed, and converts
 * between that row's string dictionary and typed fields. Revert feeds Update and both Insert
 * overloads, and isLoadFromAssetBundle combines the row with the game settings to choose
 * AssetBundle loading.
 */
using System.Collections.Generic;

namespace WeldaNex {

    /// <summary>
    /// ResIDInfoのパースデータ
    /// </summary>
    public sealed class SAParsedInfo_ResIDInfo : SAParsedDataBase {
        
        /// <summary>
        /// Stored in PACK_TYPE as its integer: None 0, NGUIAtlas 1, MultipleSpriteAtlas 2.
        /// </summary>
        public enum PackType {
            None,
            NGUIAtlas,
            MultipleSpriteAtlas,
        }
        
        public string _resId;
        public string _resourceName;
        public string _resourcePath;
        public string _bundleName;
        public bool _isForceBundle;
        public string _packName;
        public PackType _packType;
        
        /// <summary>
        /// Every key must be present or the indexer throws; IS_FORCE_BUNDLE is true only for
        /// exactly "1", and a number outside 0 to 2 becomes an unnamed PackType value.
        /// </summary>
        public override void Convert( Dictionary<string, string> dbDic ) {
            _resId = dbDic[ "RES_ID" ];
            _resourceName = dbDic[ "RESOURCE_NAME" ];
            _resourcePath = dbDic[ "RESOURCE_PATH" ];
            _bundleName = dbDic[ "BUNDLE_NAME" ];
            _isForceBundle = dbDic[ "IS_FORCE_BUNDLE" ] == "1";
            _packName = dbDic[ "PACK_NAME" ];
            _packType = (PackType)int.Parse( dbDic[ "PACK_TYPE" ] );
        }
        
        public override Dictionary<string, string> Revert() {
            return new Dictionary<string, string> {
                { "RES_ID", _resId },
                { "RESOURCE_NAME", _resourceName },
                { "RESOURCE_PATH", _resourcePath },
                { "BUNDLE_NAME", _bundleName },
                { "IS_FORCE_BUNDLE", _isForceBundle ? "1" : "0" },
                { "PACK_NAME", _packName },
                { "PACK_TYPE", ((int)_packType).ToString () },
            };
        }

        /// <summary>
        /// Passes the column name and the whole reverted row to the parser's UpdateColumn.
        /// </summary>
        public override void Update( string targetColumn ) {
            SADataParser_ResIDInfo.Instance.UpdateColumn( targetColumn, Revert() );
        }

        public override void Insert( bool replace ) {
            SADBManager.Instance.GetDBInfo( SADataParser_ResIDInfo.Instance.DBName ).DB.Insert( SADataParser_ResIDInfo.Instance.TableName, Revert(), replace );
        }
        
        /// <summary>
        /// insert with databse name
        /// </summary>
        /// <param name="replace">If set to <c>true</c> replace.</param>
        /// <param name="dbName">Db name.</param>
        public void Insert( bool replace, string dbName ) {
            // Same row and table as Insert(bool), but written into the database named dbName.
            SADBManager.Instance.GetDBInfo( dbName ).DB.Insert( SADataParser_ResIDInfo.Instance.TableName, Revert(), replace );
        }
        
        /// <summary>
        /// AssetBundleから読み込むかどうか
        /// </summary>
        public bool isLoadFromAssetBundle {
            // The checks run in order, so a forced bundle wins even when enableAssetBundle is off;
            // otherwise both the setting and a non-empty bundle name are needed.
            get {
                // 強制バンドル指定があれば、trueを返す
                if( _isForceBundle ) { 
                    return true; 
                }
                
                // エディタの設定値が
                // AssetBundle読み込みを有効にしていない場合は、falseを返す
                if ( !SAGameSettings.Instance.enableAssetBundle ) {
                    return false;
                }

                // バンドル情報が無ければ、falseを返す
                if ( string.IsNullOrEmpty( _bundleName ) ) {
                    return false;
                }

                return true;
            }
        }

        /// <summary>
        /// MemberwiseClone is enough here: the fields are strings, a bool and an enum, so nothing
        /// mutable is shared.
        /// </summary>
        public SAParsedInfo_ResIDInfo clone() {
            return (SAParsedInfo_ResIDInfo)this.MemberwiseClone();
        }
    }
}
