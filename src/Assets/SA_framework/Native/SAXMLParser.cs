/*
 * Reads the XML file at the given path and deserializes it into an instance of T with
 * XmlSerializer. If any step fails, it logs the path and returns null.
 */
using System.Xml.Serialization;
using System.IO;
using UnityEngine;

namespace WeldaNex {
	public static class SAXMLParser 
	{
		public static T parseXML<T>(string xmlFilePath) where T : class 
		{
			try {
				FileStream xml = new FileStream(xmlFilePath, FileMode.Open);
				XmlSerializer xs = new XmlSerializer(typeof(T));
				T ret = (T)xs.Deserialize(xml);
				xml.Close();
				return ret;
			} catch {
				SADebug.LogError("パースに失敗しました : "+xmlFilePath);
				return null;
			}
		}
	}
}
