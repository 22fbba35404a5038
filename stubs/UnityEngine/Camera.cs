// Stand-in for the Unity engine (not the game's code): the screen, the perspective camera and its
// projection, frustum tests, and renderers with their materials. Nothing is drawn: a renderer
// stands for a one-unit mesh, so that its bounds can be tested against the camera's view.
using System.Linq;

namespace UnityEngine
{
    public static class Screen
    {
        public static int width = 1920;
        public static int height = 1080;
    }

    /// <summary>A perspective camera looking along its local +Z, with +Y up and +X
    /// right.</summary>
    public class Camera : Behaviour
    {
        /// <summary>Vertical, in degrees.</summary>
        public float fieldOfView = 60f;
        public float nearClipPlane = 0.3f;
        public float farClipPlane = 1000f;

        public float aspect
        {
            get { return (float)Screen.width / Screen.height; }
        }

        /// <summary>The first enabled camera on an active scene object tagged "MainCamera".</summary>
        public static Camera main
        {
            get
            {
                return Engine.SceneObjects().Where(go => go.activeInHierarchy && go.CompareTag("MainCamera"))
                    .SelectMany(go => go.components.OfType<Camera>()).FirstOrDefault(c => c.enabled);
            }
        }

        /// <summary>Tangent of half the vertical field of view.</summary>
        internal float TanHalfFov
        {
            get { return Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad); }
        }

        /// <summary>Pixels from the bottom left of the screen; z is the depth along the camera's
        /// forward.</summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float halfHeight = local.z * TanHalfFov;
            float halfWidth = halfHeight * aspect;
            return new Vector3((local.x / halfWidth + 1f) * 0.5f * Screen.width,
                (local.y / halfHeight + 1f) * 0.5f * Screen.height, local.z);
        }

        /// <summary>From the camera's position through the pixel.</summary>
        public Ray ScreenPointToRay(Vector3 position)
        {
            float tan = TanHalfFov;
            Vector3 local = new Vector3((2f * position.x / Screen.width - 1f) * tan * aspect,
                (2f * position.y / Screen.height - 1f) * tan, 1f);
            return new Ray(transform.position, transform.rotation * local);
        }
    }

    public static class GeometryUtility
    {
        /// <summary>Left, right, bottom, top, near and far planes, normals pointing into the
        /// frustum.</summary>
        public static Plane[] CalculateFrustumPlanes(Camera camera)
        {
            Vector3 eye = camera.transform.position;
            Quaternion rotation = camera.transform.rotation;
            Vector3 forward = rotation * Vector3.forward;
            float tanV = camera.TanHalfFov;
            float tanH = tanV * camera.aspect;
            return new Plane[]
            {
                new Plane(rotation * new Vector3(1f, 0f, tanH), eye),
                new Plane(rotation * new Vector3(-1f, 0f, tanH), eye),
                new Plane(rotation * new Vector3(0f, 1f, tanV), eye),
                new Plane(rotation * new Vector3(0f, -1f, tanV), eye),
                new Plane(forward, eye + forward * camera.nearClipPlane),
                new Plane(-forward, eye + forward * camera.farClipPlane)
            };
        }

        /// <summary>False only when the box lies wholly on the negative side of a plane.</summary>
        public static bool TestPlanesAABB(Plane[] planes, Bounds bounds)
        {
            Vector3 c = bounds.center, e = bounds.extents;
            foreach (Plane plane in planes)
            {
                Vector3 n = plane.normal;
                Vector3 farthest = new Vector3(c.x + (n.x >= 0f ? e.x : -e.x), c.y + (n.y >= 0f ? e.y : -e.y),
                    c.z + (n.z >= 0f ? e.z : -e.z));
                if (plane.GetDistanceToPoint(farthest) < 0f)
                    return false;
            }
            return true;
        }
    }

    public class Material : Object
    {
        public Color color = Color.white;

        public Material()
        {
        }

        /// <summary>Copies the colour and name.</summary>
        public Material(Material source)
        {
            color = source.color;
            name = source.name;
        }
    }

    /// <summary>Stands for a one-unit mesh: the bounds are the transform's position and
    /// scale.</summary>
    public class Renderer : Component
    {
        [SerializeField] bool m_Enabled = true;
        [SerializeField] Material m_Material;

        public bool enabled
        {
            get { return m_Enabled; }
            set { m_Enabled = value; }
        }

        /// <summary>A new material is made on first use when none is set.</summary>
        public Material material
        {
            get
            {
                if (m_Material == null)
                    m_Material = new Material();
                return m_Material;
            }
            set { m_Material = value; }
        }

        public Bounds bounds
        {
            get
            {
                Vector3 scale = transform.lossyScale;
                return new Bounds(transform.position, new Vector3(Mathf.Abs(scale.x), Mathf.Abs(scale.y), Mathf.Abs(scale.z)));
            }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SkinnedMeshRenderer : Renderer
    {
    }
}
