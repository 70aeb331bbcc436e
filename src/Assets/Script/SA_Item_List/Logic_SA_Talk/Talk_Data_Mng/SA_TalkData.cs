/*
 * Builds one talk step from a parsed key/value row. Scalar fields are read by fixed keys, and the
 * command_all text is split into lines. Every key shaped like chara<id>_image yields a character
 * ID, and an SATalkChara for that ID reads its own image, emotion, position and command keys from
 * the same row. Missing keys become an empty string or -1. Image objects and emotion offsets are
 * not read from the row; they are attached through setImageObject and setEmotionInfo.
 */
namespace WeldaNex
{
    using System.Collections.Generic;
    using System.Linq;
    using FileData = System.Collections.Generic.Dictionary<string, object>;
    using System.Text.RegularExpressions;
    using System;
    using UnityEngine;

    //---------------------------------------------------------------------------
    [Serializable]
	public class SATalkData
	{
		public SATalkData(int id, FileData dataDic)
		{
			_stepID    = id;
			// A missing next_step gives -1, while a present but non-numeric value makes int.Parse
			// throw and aborts construction.
			_nextStep  = ParseInt(dataDic, "next_step");
			_charaName = ParseString(dataDic, "chara_name");
			_text      = ParseString(dataDic, "text");
			_bgImage   = ParseString(dataDic, "bg_image");
            _bgmID     = ParseString(dataDic, "bgm");

            //command_all			
			if (dataDic.ContainsKey("command_all"))
			{
				// Dropping \r before splitting on \n makes "a\r\nb" yield ["a","b"], and a
				// trailing newline leaves an empty last entry. Without this key, _command keeps
				// its empty-array initializer.
				_command = ParseString(dataDic, "command_all")
							.Replace("\r", string.Empty)
							.Split('\n');
			}

            // The list must exist before SetCharaInfo, which both checks and appends to it. IDs
            // come from the text between chara and _image, so chara3_image gives 3, while
            // charaA_image makes int.Parse throw.
            TalkCharaInfoList = new List<SATalkChara>();
            SetCharaInfo(dataDic,
                        from dataKey in dataDic.Keys
                        where Regex.IsMatch(dataKey, CHARACTER_IMAGE_PATTERN)
                        select int.Parse(Regex.Match(dataKey, CHARACTER_IMAGE_PATTERN).Groups[1].Value));
		}



        [Serializable]
        public class SATalkChara
        {
            public SATalkChara(int charaID, Dictionary<string, object> dataDic)
            {
                _charaID   = charaID;
                // Each key is rebuilt by replacing the group text in the pattern with the numeric
                // ID, so ID 3 reads chara3_image, chara3_emotion, chara3_position and command3.
                // Because the ID went through int.Parse, a source key chara03_image is looked up
                // as chara3_image, and absent keys give empty strings.
                _image     = ParseString(dataDic, CHARACTER_IMAGE_PATTERN.Replace("([^&]+)", _charaID.ToString()));
                _emotion   = ParseString(dataDic, CHARACTER_EMOTION_PATTERN.Replace("([^&]+)", _charaID.ToString()));
                _position  = ParseString(dataDic, CHARACTER_POSITION_PATTERN.Replace("([^&]+)", _charaID.ToString()));
                _charaCommand = ParseString(dataDic, CHARACTER_COMMAND_PATTERN.Replace("([^&]+)", _charaID.ToString()));
            }

            private int         _charaID;
            private UIAtlas         _imageAtras;
            private Texture2D       _imageTexture;
            private string          _image;
            private string          _emotion;
            private string          _position;
            private string          _charaCommand;
            private SATalkEmotionInfo    _emotionInfo;

            /// <summary>
            /// キャラクターID
            /// </summary>
            public int CharaID { get { return _charaID; } }
            /// <summary>
            /// イメージアトラス
            /// </summary>
            public UIAtlas ImageAtlas { get { return _imageAtras; } }
            /// <summary>
            /// イメージテクスチャ
            /// </summary>
            public Texture2D ImageTexture { get { return _imageTexture; } }
            /// <summary>
            /// キャラクターイメージ
            /// </summary>
            public string Image { get { return _image; } }
            /// <summary>
            /// 表情
            /// </summary>
            public string Emotion { get { return _emotion; } }
            /// <summary>
            /// 位置
            /// </summary>
            public string Position { get { return _position; } }
            /// <summary>
            /// キャラクターコマンド
            /// </summary>
            public string CharaCommand { get { return _charaCommand; } }
            /// <summary>
            /// 表情説明
            /// </summary>
            public SATalkEmotionInfo EmotionInfo { get { return _emotionInfo; } }

            /// <summary>
            /// イメージアトラスの設定を行います
            /// </summary>
            /// <param name="obj">イメージ</param>
            public void setImageObject(object obj)
            {
                // Both references are cleared first so at most one is non-null afterwards; a null
                // or unsupported object leaves both null.
                _imageAtras = null;
                _imageTexture = null;

                // Unity's bool conversion treats a null or destroyed GameObject as false; a
                // GameObject without a UIAtlas leaves _imageAtras null.
                if (obj as GameObject)
                {
                    _imageAtras = (obj as GameObject).GetComponent<UIAtlas>();
                }
                else
                {
                    _imageTexture = obj as Texture2D;
                }
            }

            /// <summary>
            /// 表情説明設定します
            /// </summary>
            /// <param name="info">表情情報</param>
            public void setEmotionInfo(SATalkEmotionInfo info)
            {
                _emotionInfo = info;
            }
        }

        /// <summary>
        /// 表情説明用
        /// </summary>
        public class SATalkEmotionInfo{
            /// <summary>
            /// Offsets absent from the row read as -1.
            /// </summary>
            public SATalkEmotionInfo(FileData dataDic)
            {
                _body_offset_x = this.ParseInt(dataDic, "_body_offset_x");
                _face_offset_x = this.ParseInt(dataDic, "_face_offset_x");
                _face_offset_y = this.ParseInt(dataDic, "_face_offset_y");
            }
            
            private int _body_offset_x;
            private int _face_offset_x;
            private int _face_offset_y;

            public int Body_X
            {
                get
                {
                    return _body_offset_x;
                }
            }

            public int Face_X
            {
                get
                {
                    return _face_offset_x;
                }
            }

            public int Face_Y
            {
                get
                {
                    return _face_offset_y;
                }
            }

            /// <summary>
            /// Kept here because the outer ParseInt is an instance method, which this nested class
            /// cannot call without an SATalkData instance.
            /// </summary>
            private int ParseInt(Dictionary<string, object> data, string key)
            {
                if (data.ContainsKey(key))
                {
                    return int.Parse(data[key].ToString());
                }

                return -1;
            }
        }


        /// <summary>
        /// Static so the nested SATalkChara can call it without an outer instance.
        /// </summary>
        private static string ParseString(FileData data, string key)
        {
            return data.ContainsKey(key) ? data[key].ToString() : string.Empty;            
        }

        /// <summary>
        /// Returns -1 for an absent key, so -1 means "not set" rather than a real step.
        /// </summary>
        private int ParseInt(FileData data, string key)
        {
            if (data.ContainsKey(key))
            {
                return int.Parse(data[key].ToString());
            }

            return -1;
        }

        private void SetCharaInfo(FileData dataDic, IEnumerable<int> charaIDSec)
        {
            // An ID already present in TalkCharaInfoList is skipped; each remaining ID gets an
            // SATalkChara built from the same row and added to the list. Where and Select are
            // lazy, so construction and Add run only when the sequence is enumerated.
            charaIDSec.Where(charaID => TalkCharaInfoList.FirstOrDefault(charaData => charaData.CharaID == charaID) == null)
                      .Select(charaID => new SATalkChara(charaID, dataDic).chain(charaData => TalkCharaInfoList.Add(charaData)))
                      .ForEach();
        }


        /// <summary>
        /// The group text ([^&amp;]+) also serves as the literal placeholder the SATalkChara
        /// constructor replaces with an ID, so changing a pattern's group means changing those
        /// Replace calls too.
        /// </summary>
        private const string CHARACTER_IMAGE_PATTERN    = "chara([^&]+)_image";
        private const string CHARACTER_EMOTION_PATTERN    = "chara([^&]+)_emotion";
        private const string CHARACTER_POSITION_PATTERN = "chara([^&]+)_position";
        private const string CHARACTER_COMMAND_PATTERN   = "command([^&]+)";

        [SerializeField] private int    _stepID;
        [SerializeField] private int    _nextStep;
        [SerializeField] private string _charaName;
        [SerializeField] private List<SATalkChara> _talkCharaInfoList;
        [SerializeField] private string _text;
        [SerializeField] private string _bgImage;
        /// <summary>
        /// The empty initializer keeps Command non-null when the row has no command_all.
        /// </summary>
        [SerializeField] private string[] _command = {};
        [SerializeField] private string _bgmID;

        /// <summary>
        /// 会話するキャラクター情報
        /// </summary>
        public List<SATalkChara> TalkCharaInfoList {
            get { return _talkCharaInfoList; }
            set { _talkCharaInfoList = value; }
        }

        /// <summary>
        /// ステップID
        /// </summary>
        public int StepID { get { return _stepID; } }

        /// <summary>
        /// 次のステップ
        /// </summary>
        public int NextStep { get { return _nextStep; } }

        /// <summary>
        /// キャラクターの名前
        /// </summary>
        public string CharaName { get { return _charaName; } }

        /// <summary>
        /// テキスト
        /// </summary>
        public string Text { get { return _text; } }

        /// <summary>
        /// 背景イメージ
        /// </summary>
        public string BGImage { get { return _bgImage; } }

        /// <summary>
        /// コマンド
        /// </summary>
        public string[] Command { get { return _command; } }

        /// <summary>
        /// BGM
        /// </summary>
        public string BGMID{ get { return _bgmID; } }
	}
}
