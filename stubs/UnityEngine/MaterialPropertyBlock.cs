// Stands in for UnityEngine.MaterialPropertyBlock: named values a renderer lays over its material.
using System.Collections.Generic;

namespace UnityEngine
{
    public class MaterialPropertyBlock
    {
        internal readonly Dictionary<string, object> props = new Dictionary<string, object>();

        public bool isEmpty { get { return props.Count == 0; } }

        public void Clear() { props.Clear(); }
        public void SetColor(string name, Color value) { props[name] = value; }
        public void SetFloat(string name, float value) { props[name] = value; }
        public void SetTexture(string name, Texture value) { props[name] = value; }
        public void SetVector(string name, Vector4 value) { props[name] = value; }

        public Color GetColor(string name) { object v; return props.TryGetValue(name, out v) && v is Color ? (Color)v : default(Color); }
        public float GetFloat(string name) { object v; return props.TryGetValue(name, out v) && v is float ? (float)v : 0f; }

        internal void CopyTo(MaterialPropertyBlock other)
        {
            other.props.Clear();
            foreach (var kv in props) other.props[kv.Key] = kv.Value;
        }
    }
}
