// Stand-in for UnityEngine's Camera (Unity engine, not available here): orthographic screen <-> world mapping, Camera.main.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        [SerializeField] float m_OrthographicSize = 5f;

        // Half the view height in world units.
        public float orthographicSize { get => m_OrthographicSize; set => m_OrthographicSize = value; }
        public float aspect => (float)Screen.width / Screen.height;

        // First live, active and enabled scene camera tagged "MainCamera", or null.
        public static Camera main
        {
            get
            {
                foreach (var c in FindObjectsOfType<Camera>())
                    if (c != null && c.isActiveAndEnabled && c.gameObject.tag == "MainCamera") return c;
                return null;
            }
        }

        float UnitsPerPixel => 2f * m_OrthographicSize / Screen.height;

        // Screen origin is bottom-left; screen z is the distance in front of the camera.
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            float k = UnitsPerPixel;
            var local = new Vector3((p.x - Screen.width * 0.5f) * k, (p.y - Screen.height * 0.5f) * k, p.z);
            return transform.position + transform.rotation * local;
        }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (p - transform.position);
            float k = UnitsPerPixel;
            return new Vector3(local.x / k + Screen.width * 0.5f, local.y / k + Screen.height * 0.5f, local.z);
        }
    }
}
