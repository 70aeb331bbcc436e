// Stands in for UnityEngine.WWWForm: the fields of a POST, sent url-encoded, or as multipart/form-data once binary data is added.
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public class WWWForm
    {
        class Field
        {
            public string name;
            public byte[] value;
            public string fileName;
            public string mimeType;
        }

        readonly List<Field> fields = new List<Field>();
        /// <summary>
        /// The boundary is a fixed string for every form, unlike Unity, which generates a random
        /// boundary for each WWWForm.
        /// </summary>
        readonly string boundary = "----UnityFormBoundary" + "7d1f2c3b4a5e";
        bool multipart;

        public void AddField(string fieldName, string value) { AddField(fieldName, value, Encoding.UTF8); }

        public void AddField(string fieldName, string value, Encoding e)
        {
            fields.Add(new Field { name = fieldName, value = e.GetBytes(value ?? "") });
        }

        public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }

        public void AddBinaryData(string fieldName, byte[] contents) { AddBinaryData(fieldName, contents, null, null); }
        public void AddBinaryData(string fieldName, byte[] contents, string fileName) { AddBinaryData(fieldName, contents, fileName, null); }

        public void AddBinaryData(string fieldName, byte[] contents, string fileName, string mimeType)
        {
            multipart = true;
            fields.Add(new Field { name = fieldName, value = contents ?? new byte[0], fileName = fileName ?? fieldName + ".dat", mimeType = mimeType ?? "application/octet-stream" });
        }

        public Dictionary<string, string> headers
        {
            get
            {
                var h = new Dictionary<string, string>();
                h["Content-Type"] = multipart ? "multipart/form-data; boundary=\"" + boundary + "\"" : "application/x-www-form-urlencoded";
                return h;
            }
        }

        public byte[] data
        {
            get
            {
                var ms = new MemoryStream();
                if (!multipart)
                {
                    for (int i = 0; i < fields.Count; i++)
                    {
                        string part = (i > 0 ? "&" : "") + WWW.EscapeURL(fields[i].name) + "=" + WWW.EscapeURL(Encoding.UTF8.GetString(fields[i].value));
                        Write(ms, part);
                    }
                    return ms.ToArray();
                }
                foreach (var f in fields)
                {
                    Write(ms, "--" + boundary + "\r\n");
                    if (f.fileName != null)
                        Write(ms, "Content-Disposition: form-data; name=\"" + f.name + "\"; filename=\"" + f.fileName + "\"\r\nContent-Type: " + f.mimeType + "\r\n\r\n");
                    else
                        Write(ms, "Content-Disposition: form-data; name=\"" + f.name + "\"\r\nContent-Type: text/plain; charset=utf-8\r\n\r\n");
                    ms.Write(f.value, 0, f.value.Length);
                    Write(ms, "\r\n");
                }
                Write(ms, "--" + boundary + "--\r\n");
                return ms.ToArray();
            }
        }

        static void Write(MemoryStream ms, string s)
        {
            var b = Encoding.UTF8.GetBytes(s);
            ms.Write(b, 0, b.Length);
        }
    }
}
