// Stands in for UnityEngine.Object.Instantiate: clones a GameObject with its whole hierarchy, every component and every field
// that Unity carries (see Serialization); references to objects inside the original point into the clone. The clone is named
// "<name>(Clone)"; Awake and OnEnable run on it once it is complete, as on any new object.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public partial class Object
    {
        public static T Instantiate<T>(T original) where T : Object { return (T)Clone(original, null, false, null, null); }
        public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Clone(original, parent, false, null, null); }
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object { return (T)Clone(original, parent, worldPositionStays, null, null); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Clone(original, null, true, position, rotation); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object { return (T)Clone(original, parent, true, position, rotation); }

        public static Object Instantiate(Object original) { return Clone(original, null, false, null, null); }
        public static Object Instantiate(Object original, Transform parent) { return Clone(original, parent, false, null, null); }
        public static Object Instantiate(Object original, Transform parent, bool instantiateInWorldSpace) { return Clone(original, parent, instantiateInWorldSpace, null, null); }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Clone(original, null, true, position, rotation); }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent) { return Clone(original, parent, true, position, rotation); }

        static Object Clone(Object original, Transform parent, bool worldSpace, Vector3? position, Quaternion? rotation)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject sourceGo = original as GameObject;
            if (sourceGo == null && original is Component) sourceGo = ((Component)original).gameObject;
            if (sourceGo == null)
            {
                // a data asset (ScriptableObject, material, ...): a copy of its fields
                if (original is Material) return new Material((Material)original) { name = original.name + "(Clone)" };
                var copy = (Object)Activator.CreateInstance(original.GetType(), true);
                Serialization.CopyFields(original, copy, new Dictionary<object, object>(ReferenceEqualityComparer.Instance) { { original, copy } });
                copy.name = original.name + "(Clone)";
                var so = copy as ScriptableObject;
                if (so != null) so.Wake();
                return copy;
            }

            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var pairs = new List<KeyValuePair<Component, Component>>();
            GameObject root = CloneObjects(sourceGo, null, map);
            root.name = sourceGo.name + "(Clone)";

            // place it before the components exist, so that the move wakes nothing
            Transform st = sourceGo.transform, rt = root.transform;
            rt.localPosition = st.localPosition;
            rt.localRotation = st.localRotation;
            rt.localScale = st.localScale;
            if (position.HasValue)
            {
                rt.SetParent(parent, false);
                rt.position = position.Value;
                rt.rotation = rotation.Value;
            }
            else if (parent != null)
            {
                if (worldSpace)
                {
                    Vector3 p = st.position; Quaternion r = st.rotation;
                    rt.localPosition = p; rt.localRotation = r; rt.localScale = st.lossyScale;
                    rt.SetParent(parent, true);
                }
                else rt.SetParent(parent, false);
            }

            CloneComponents(sourceGo, root, map, pairs);
            foreach (var kv in pairs) Serialization.CopyFields(kv.Key, kv.Value, map);
            foreach (var kv in pairs) Engine.ComponentAdded(kv.Value);

            if (original is Component) return (Object)map[original];
            return root;
        }

        static GameObject CloneObjects(GameObject src, Transform parent, Dictionary<object, object> map)
        {
            var dst = new GameObject(src.name);
            dst.activeSelfFlag = src.activeSelfFlag;
            dst.tag = src.tag;
            dst.layer = src.layer;
            map[src] = dst;
            map[src.transform] = dst.transform;
            if (parent != null)
            {
                dst.transform.SetParent(parent, false);
                dst.transform.localPosition = src.transform.localPosition;
                dst.transform.localRotation = src.transform.localRotation;
                dst.transform.localScale = src.transform.localScale;
            }
            foreach (Transform child in src.transform.children.ToArray())
                if (!child.gameObject.destroyed) CloneObjects(child.gameObject, dst.transform, map);
            return dst;
        }

        static void CloneComponents(GameObject src, GameObject dst, Dictionary<object, object> map, List<KeyValuePair<Component, Component>> pairs)
        {
            foreach (var c in src.components.ToArray())
            {
                if (c.destroyed || c is Transform) continue;
                var nc = (Component)Activator.CreateInstance(c.GetType(), true);
                nc.gameObjectRef = dst;
                var b = c as Behaviour;
                if (b != null) ((Behaviour)nc).enabledFlag = b.enabledFlag;
                dst.components.Add(nc);
                map[c] = nc;
                pairs.Add(new KeyValuePair<Component, Component>(c, nc));
            }
            foreach (Transform child in src.transform.children.ToArray())
                if (!child.gameObject.destroyed) CloneComponents(child.gameObject, (GameObject)map[child.gameObject], map, pairs);
        }
    }
}
