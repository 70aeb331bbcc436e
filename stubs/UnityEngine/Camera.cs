// Stands in for UnityEngine.Camera: keeps its settings and maps points between world and screen with the plain projection formulas; renders nothing.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView { get; set; } = 60f;
        public float nearClipPlane { get; set; } = 0.3f;
        public float farClipPlane { get; set; } = 1000f;
        public bool orthographic { get; set; }
        public float orthographicSize { get; set; } = 5f;
        public float depth { get; set; }
        public int cullingMask { get; set; } = -1;
        public Color backgroundColor { get; set; }
        public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
        public RenderTexture targetTexture { get; set; }
        public Rect rect { get; set; } = new Rect(0, 0, 1, 1);

        /// <summary>
        /// Always the full screen size in this stub; Unity scales by rect and uses the
        /// targetTexture size when one is set.
        /// </summary>
        public int pixelWidth { get { return Screen.width; } }
        public int pixelHeight { get { return Screen.height; } }
        public float aspect { get { return pixelHeight == 0 ? 1f : (float)pixelWidth / pixelHeight; } }

        public static Camera main
        {
            get
            {
                foreach (var c in FindObjectsOfType<Camera>())
                    if (c.enabled && c.gameObject.CompareTag("MainCamera")) return c;
                return null;
            }
        }

        /// <summary>
        /// Same as main in this stub; Unity gives the camera that is rendering at that moment, else
        /// null.
        /// </summary>
        public static Camera current { get { return main; } }

        public static Camera[] allCameras
        {
            get
            {
                var list = new System.Collections.Generic.List<Camera>();
                foreach (var c in FindObjectsOfType<Camera>()) if (c.enabled) list.Add(c);
                return list.ToArray();
            }
        }

        // half the visible width and height at distance 1 (perspective) or in all (orthographic)
        Vector2 HalfExtent()
        {
            float hh = orthographic ? orthographicSize : Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            return new Vector2(hh * aspect, hh);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            Vector2 half = HalfExtent();
            float scale = orthographic ? 1f : (local.z == 0f ? 1e-6f : local.z);
            float nx = local.x / (half.x * scale), ny = local.y / (half.y * scale);
            return new Vector3((nx + 1f) * 0.5f * pixelWidth, (ny + 1f) * 0.5f * pixelHeight, local.z);
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 s = WorldToScreenPoint(position);
            return new Vector3(s.x / pixelWidth, s.y / pixelHeight, s.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector2 half = HalfExtent();
            float nx = position.x / pixelWidth * 2f - 1f, ny = position.y / pixelHeight * 2f - 1f;
            float scale = orthographic ? 1f : position.z;
            Vector3 local = new Vector3(nx * half.x * scale, ny * half.y * scale, position.z);
            return transform.position + transform.rotation * local;
        }

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            return ScreenToWorldPoint(new Vector3(position.x * pixelWidth, position.y * pixelHeight, position.z));
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            Vector2 half = HalfExtent();
            float nx = position.x / pixelWidth * 2f - 1f, ny = position.y / pixelHeight * 2f - 1f;
            if (orthographic)
                return new Ray(transform.position + transform.rotation * new Vector3(nx * half.x, ny * half.y, nearClipPlane), transform.rotation * Vector3.forward);
            Vector3 dir = transform.rotation * new Vector3(nx * half.x, ny * half.y, 1f);
            return new Ray(transform.position, dir);
        }

        /// <summary>
        /// Draws nothing here, unlike Unity, which renders the camera once.
        /// </summary>
        public void Render() { }
    }
}
