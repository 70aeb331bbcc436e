/*
 * Tells SADBParserBase which database, table and columns hold TALK_CHARA_INFO_MASTER rows for
 * SAParsedInfo_TalkCharaInfoData; each column name matches a key that class's Convert reads and
 * Revert writes.
 */
namespace WeldaNex {
    /// <summary>
    /// TalkCharaInfoDataのDBパース用クラス
    /// </summary>
    public sealed class SADataParser_TalkCharaInfoData : SADBParserBase<SADataParser_TalkCharaInfoData, SAParsedInfo_TalkCharaInfoData> {
        public override string DBName {
            get {
                return "applidata";
            }
        }

        public override string TableName {
            get {
                return "TALK_CHARA_INFO_MASTER";
            }
        }

        /// <summary>
        /// A fresh array is built on each get, so a caller editing it changes no later read.
        /// </summary>
        public override string[] Columns {
            get {
                return new string[]{
                    "ID",
                    "ITEM_CODE",
                    "NAME",
                    "CHARA_CENTER_OFFSET_X",
                    "EMOTION_IMAGE_TOP",
                    "EMOTION_IMAGE_LEFT",
                    "DEL_FLAG"
                };
            }
        }
    }
}
