// Stand-in for UnityEngine.Camera (Unity engine): perspective/orthographic projection maths from its fields; renders nothing.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public bool orthographic;
        public float orthographicSize = 5f;
        public RenderTexture targetTexture;

        const float Near = 0.3f;

        // The first enabled camera, on an active object, tagged "MainCamera".
        public static Camera main
        {
            get
            {
                foreach (Camera c in FindObjectsOfType<Camera>())
                    if (c.enabled && c.tag == "MainCamera") return c;
                return null;
            }
        }

        // Pixel size of what it draws to: its target texture, else the screen.
        float Width { get { return targetTexture != null ? targetTexture.width : Screen.width; } }
        float Height { get { return targetTexture != null ? targetTexture.height : Screen.height; } }

        // Half the height of the view at depth z (scale of the transform ignored, as for cameras).
        float HalfHeight(float z)
        {
            return orthographic ? orthographicSize : Mathf.Tan(fieldOfView * Mathf.Deg2Rad * 0.5f) * z;
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float h = HalfHeight(local.z), w = h * Width / Height;
            return new Vector3((local.x / w + 1f) * 0.5f * Width, (local.y / h + 1f) * 0.5f * Height, local.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float h = HalfHeight(position.z), w = h * Width / Height;
            Vector3 local = new Vector3((position.x / Width * 2f - 1f) * w, (position.y / Height * 2f - 1f) * h, position.z);
            return transform.position + transform.rotation * local;
        }

        // From the near plane through the screen point.
        public Ray ScreenPointToRay(Vector3 position)
        {
            Vector3 start = ScreenToWorldPoint(new Vector3(position.x, position.y, Near));
            Vector3 dir = orthographic ? transform.rotation * Vector3.forward : start - transform.position;
            return new Ray(start, dir);
        }
    }
}
