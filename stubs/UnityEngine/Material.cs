// Stands in for UnityEngine.Material: keeps its shader, colour, texture, render queue and named properties; draws nothing.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        readonly Dictionary<string, object> props = new Dictionary<string, object>();
        int queue = -1;

        public Material(Shader shader)
        {
            this.shader = shader;
            name = shader == null ? "" : shader.name;
        }

        public Material(Material source)
        {
            shader = source.shader;
            name = source.name;
            queue = source.queue;
            foreach (var kv in source.props) props[kv.Key] = kv.Value;
        }

        public Shader shader { get; set; }

        public int renderQueue
        {
            get { return queue >= 0 ? queue : (shader == null ? 2000 : shader.renderQueue); }
            set { queue = value; }
        }

        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
        public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
        public Vector2 mainTextureOffset { get { return GetTextureOffset("_MainTex"); } set { SetTextureOffset("_MainTex", value); } }
        public Vector2 mainTextureScale { get { return GetTextureScale("_MainTex"); } set { SetTextureScale("_MainTex", value); } }

        T Get<T>(string key, T fallback)
        {
            object v;
            return props.TryGetValue(key, out v) && v is T ? (T)v : fallback;
        }

        /// <summary>
        /// True only after a value has been set, unlike Unity, which asks whether the shader
        /// declares the property.
        /// </summary>
        public bool HasProperty(string propertyName) { return props.ContainsKey(propertyName); }

        public void SetColor(string propertyName, Color value) { props[propertyName] = value; }
        public Color GetColor(string propertyName) { return Get(propertyName, new Color(1, 1, 1, 1)); }
        public void SetFloat(string propertyName, float value) { props[propertyName] = value; }
        public float GetFloat(string propertyName) { return Get(propertyName, 0f); }
        public void SetInt(string propertyName, int value) { props[propertyName] = value; }
        public int GetInt(string propertyName) { return Get(propertyName, 0); }
        public void SetTexture(string propertyName, Texture value) { props[propertyName] = value; }
        public Texture GetTexture(string propertyName) { return Get<Texture>(propertyName, null); }
        /// <summary>
        /// Offset and scale sit under their own keys, so GetVector("_MainTex_ST") does not see
        /// them, unlike Unity, which keeps both in that one vector.
        /// </summary>
        public void SetTextureOffset(string propertyName, Vector2 value) { props[propertyName + "_ST.offset"] = value; }
        public Vector2 GetTextureOffset(string propertyName) { return Get(propertyName + "_ST.offset", Vector2.zero); }
        public void SetTextureScale(string propertyName, Vector2 value) { props[propertyName + "_ST.scale"] = value; }
        public Vector2 GetTextureScale(string propertyName) { return Get(propertyName + "_ST.scale", new Vector2(1, 1)); }
        public void SetVector(string propertyName, Vector4 value) { props[propertyName] = value; }
        public Vector4 GetVector(string propertyName) { return Get(propertyName, default(Vector4)); }
    }
}
