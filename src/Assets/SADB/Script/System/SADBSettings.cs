/*
 * Holds the list of DBInfo entries as a ScriptableObject asset and loads it lazily from Resources.
 * The editor asset path and the Resources path both come from SAFolderManager's settings folder;
 * only the asset path carries the .asset extension.
 */
using System.Collections.Generic;
using UnityEngine;

namespace WeldaNex
{
	public class SADBSettings : ScriptableObject 
	{
		public const string FileName = "DBSettings";
		public const string Extention = ".asset";
		private static SADBSettings instance;

		public static SADBSettings Instance {
			get {
				// A failed load leaves instance null, so the next access tries again.
				if (instance == null) {
					instance = Resources.Load<SADBSettings>(SADBSettings.ResourcePath);
				}
				return instance;
			}
		}

        [SerializeField]
        List<DBInfo> dbInfoList = new List<DBInfo>();

        public List<DBInfo> DBInfoList
        {
            get { return dbInfoList; }
        }

		public static string AssetsFolder {
			get {
				return SAFolderManager.GetAssetsFolderPath (DIRECTORY_ENUM.SETTINGS);
			}
		}

		public static string ResFolder {
			get {
				return SAFolderManager.GetResFolderPath (DIRECTORY_ENUM.SETTINGS);
			}
		}

		public static string AssetsPath {
			get {
				return AssetsFolder + "/" + FileName + Extention;
			}
		}

		/// <summary>
		/// Has no extension, because Resources.Load takes paths without one.
		/// </summary>
		public static string ResourcePath {
			get {
				return ResFolder + "/" + FileName;
			}
		}
	}
}
