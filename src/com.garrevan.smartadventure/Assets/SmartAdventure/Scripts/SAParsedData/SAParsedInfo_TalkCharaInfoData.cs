/*
 * Holds one TALK_CHARA_INFO_MASTER row as typed fields, parsing it from and reverting it to the
 * column-keyed string dictionary; Update and Insert write the reverted row back through the
 * TalkCharaInfoData parser and the database it names.
 */
using System.Collections.Generic;

namespace WeldaNex {

    /// <summary>
    /// TALK_CHARA_INFO_MASTERのパース後クラス
    /// </summary>
    public sealed class SAParsedInfo_TalkCharaInfoData : SAParsedDataBase {
        public int _id;
        public int _item_code;
        public string _name;
        public int _chara_center_offset_x;
        public int _emotion_image_top;
        public int _emotion_image_left;
        public int _del_flag;
        
        /// <summary>
        /// A missing key throws KeyNotFoundException and an empty or non-numeric value makes
        /// int.Parse throw, so a bad row stops conversion partway with earlier fields already set.
        /// </summary>
        public override void Convert( Dictionary<string,string> dbDic ) {
            _id = int.Parse( dbDic[ "ID" ] );
            _item_code = int.Parse( dbDic[ "ITEM_CODE" ] );
            _name = dbDic[ "NAME" ];
            _chara_center_offset_x = int.Parse( dbDic[ "CHARA_CENTER_OFFSET_X" ] );
            _emotion_image_top = int.Parse( dbDic[ "EMOTION_IMAGE_TOP" ] );
            _emotion_image_left = int.Parse( dbDic[ "EMOTION_IMAGE_LEFT" ] );
            _del_flag = int.Parse( dbDic[ "DEL_FLAG" ] );
        }
        
        /// <summary>
        /// Emits the same seven keys Convert reads, so Convert(Revert()) restores every field.
        /// </summary>
        public override Dictionary<string,string> Revert() {
            return new Dictionary<string,string>{
                { "ID", _id.ToString() },
                { "ITEM_CODE", _item_code.ToString() },
                { "NAME", _name },
                { "CHARA_CENTER_OFFSET_X", _chara_center_offset_x.ToString() },
                { "EMOTION_IMAGE_TOP", _emotion_image_top.ToString() },
                { "EMOTION_IMAGE_LEFT", _emotion_image_left.ToString() },
                { "DEL_FLAG", _del_flag.ToString() }
            };
        }

        public override void Update( string targetColumn ) {
            SADataParser_TalkCharaInfoData.Instance.UpdateColumn( targetColumn, Revert() );
        }

        /// <summary>
        /// Table and database names both come from the parser singleton, so this row is written
        /// where the parser reads.
        /// </summary>
        public override void Insert( bool replace ) {
            SADBManager.Instance.GetDBInfo( SADataParser_TalkCharaInfoData.Instance.DBName ).DB.Insert( SADataParser_TalkCharaInfoData.Instance.TableName, Revert(), replace );
        }
    }
}
