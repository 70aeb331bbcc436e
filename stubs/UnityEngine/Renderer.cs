// Stands in for UnityEngine.Renderer: keeps enabled, materials, sorting and its property block; draws nothing.
namespace UnityEngine
{
    public class Renderer : Component
    {
        Material[] mats = new Material[0];
        readonly MaterialPropertyBlock block = new MaterialPropertyBlock();

        public bool enabled { get; set; } = true;
        /// <summary>
        /// Unity means seen by some camera; here it is just enabled and active in the hierarchy.
        /// </summary>
        public bool isVisible { get { return enabled && gameObject.activeInHierarchy; } }
        public string sortingLayerName { get; set; } = "Default";
        public int sortingLayerID { get; set; }
        public int sortingOrder { get; set; }

        public Material sharedMaterial
        {
            get { return mats.Length > 0 ? mats[0] : null; }
            set { mats = value == null ? new Material[0] : new[] { value }; }
        }

        public Material[] sharedMaterials { get { return mats; } set { mats = value ?? new Material[0]; } }

        // Unity hands out this renderer's own copy the first time material(s) is read.
        bool ownCopies;

        public Material material
        {
            get { OwnCopies(); return sharedMaterial; }
            set { sharedMaterial = value; ownCopies = true; }
        }

        public Material[] materials
        {
            get { OwnCopies(); return mats; }
            set { sharedMaterials = value; ownCopies = true; }
        }

        void OwnCopies()
        {
            if (ownCopies) return;
            ownCopies = true;
            for (int i = 0; i < mats.Length; i++)
                if (mats[i] != null) mats[i] = new Material(mats[i]) { name = mats[i].name + " (Instance)" };
        }

        /// <summary>
        /// Unity gives the drawn mesh's world box; this one is centred on the position and sized by
        /// lossyScale.
        /// </summary>
        public Bounds bounds { get { return new Bounds(transform.position, transform.lossyScale); } }

        public void SetPropertyBlock(MaterialPropertyBlock properties) { if (properties != null) properties.CopyTo(block); else block.Clear(); }
        public void GetPropertyBlock(MaterialPropertyBlock dest) { block.CopyTo(dest); }
    }
}
