/*
 * Adds cast helpers, the loader's exception type, the manifest record and an NGUI sprite pair to
 * the resource manager. The _casting overloads are the Select selectors in
 * LoadResourceObjectAsObservable. AssetLoadException passes its code to SASystemException as an
 * int. LoadSettingManifestAsObservable creates ManifestInfo objects and later fills their Manifest
 * property, and SpritePair applies an atlas and sprite name to a UISprite.
 */
using System;
using UnityEngine;

using UniRx;

namespace WeldaNex
{
    /// <summary>
    /// ダウンロード機能ありのリソースマネージャです。
    /// </summary>
    public sealed partial class SAResourceManager : SAManagerBase<SAResourceManager>
    {
        /// <summary>
        /// One overload per stream element type, so each Select call binds to a matching selector.
        /// The result is null when the value is not a T.
        /// </summary>
        private static T _casting<T>(Sprite spritePair) where T : class
        {
            return spritePair as T;
        }

        private static T _casting<T>(SpritePair spritePair) where T : class
        {
            return spritePair as T;
        }

        private static T _casting<T>(UnityEngine.Object spritePair) where T : class
        {
            return spritePair as T;
        }

        public class AssetLoadException : SASystemException
        {
            /// <summary>
            /// Codes run from 13001 to 13010, one for each failure point raised in
            /// SAResourceManager.
            /// </summary>
            public enum ERROR_CODE
            {
                GET_MANIFEST = 13001,
                GET_MANIFEST_BUNDLE = 13002,
                GET_BUNDLE = 13003,
                GET_RESOURCE = 13004,
                GET_BUNDLE_RESOURCE = 13005,
                GET_ATLAS = 13006,
                MISMATCH_PACK_TYPE = 13007,
                GET_ATLAS_UNITY_SPRITE = 13008,
                GET_NONPACK_UNITY_SPRITE = 13009,
                NOTHING_RESOURCE_INFO = 13010
            }



            /// <summary>
            /// Each constructor casts the enum to int for the base exception's code.
            /// </summary>
            public AssetLoadException(ERROR_CODE errorCode)
                : base((int)errorCode)
            {
            }

            public AssetLoadException(string message, ERROR_CODE errorCode)
                : base(message, (int)errorCode)
            {
            }

            public AssetLoadException(string message, Exception inner, ERROR_CODE errorCode)
                : base(message, inner, (int)errorCode)
            {
            }
        }

        /// <summary>
        /// マニフェスト情報を保持するクラス
        /// </summary>
        private class ManifestInfo
        {
            /// <summary>
            /// Compared with a bundle's _parentBundle to find the manifest that owns the bundle.
            /// </summary>
            private int _manifestID;
            private string _manifestName;
            /// <summary>
            /// Ends with a slash, so TargetPlatform and file names are appended directly after it.
            /// </summary>
            private string _baseURL;
            private bool _isForceUse;

            /// <summary>
            /// マニフェスト情報を登録する
            /// </summary>
            /// <param name="manifestID">バンドル情報上のマニフェスト識別ID</param>
            /// <param name="manifestName">バンドルファイルのフルネーム</param>
            /// <param name="baseURL">バンドルファイルが置かれているURL</param>
            public ManifestInfo(int manifestID, string manifestName, string baseURL, bool isForceUse)
            {
                _manifestName = manifestName;
                _manifestID = manifestID;
                _baseURL = baseURL;
                _isForceUse = isForceUse;
            }

            public int ManifestID
            {
                get { return _manifestID; }
            }

            public string ManifestName
            {
                get { return _manifestName; }
            }

            public string BaseURL
            {
                get { return _baseURL; }
            }

            public bool IsForceUse
            {
                get { return _isForceUse; }
            }

            /// <summary>
            /// Null until LoadSettingManifestAsObservable stores the loaded manifest. Bundle loads
            /// read hashes from it.
            /// </summary>
            public AssetBundleManifest Manifest { get; set; }
        }

        public class SpritePair
        {
            private UIAtlas _atlas;

            /// <summary>
            /// Public field behind the SpriteName property, and also read directly in SetSprite.
            /// </summary>
            public string _spriteName; 

            public SpritePair(UIAtlas atlas, string spriteName)
            {
                Atlas = atlas;
                SpriteName = spriteName;
            }

            public UIAtlas Atlas
            {
                get { return _atlas; }
                private set { _atlas = value; }
            }

            public string SpriteName
            {
                get { return _spriteName; }
                private set { _spriteName = value; }
            }

            public bool SetSprite(UISprite sprite)
            {
                // Skips the assignment and returns false when the widget already has this atlas
                // and sprite name. Otherwise it sets the atlas, then the name, and returns true.
                if (sprite.atlas == Atlas && _spriteName == sprite.spriteName)
                {
                    return false;
                }

                sprite.atlas = Atlas;
                sprite.spriteName = SpriteName;

                return true;
            }
        }

    }
}
