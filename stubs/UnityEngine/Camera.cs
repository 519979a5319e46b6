// Part of the stand-in for the Unity engine: Camera, rays on the board plane z = 0, and the typed tap as mouse input.
namespace UnityEngine
{
    public sealed class Camera : Component
    {
        public static Camera main
        {
            get
            {
                foreach (GameObject go in EngineHost.sceneObjects)
                    if (go.tag == "MainCamera" && go.activeInHierarchy && go.GetComponent<Camera>() != null)
                        return go.GetComponent<Camera>();
                return null;
            }
        }

        // A screen point maps one to one onto the world plane z = 0.
        public Ray ScreenPointToRay(Vector3 pos)
        {
            return new Ray(new Vector3(pos.x, pos.y, -10), new Vector3(0, 0, 1));
        }
    }

    public struct Ray
    {
        public Vector3 origin;
        public Vector3 direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction;
        }
    }

    public struct RaycastHit
    {
        public Vector3 point;
    }

    public static class Physics
    {
        // Everything lies on the plane z = 0.
        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            hitInfo = new RaycastHit { point = new Vector3(ray.origin.x, ray.origin.y, 0) };
            return true;
        }
    }

    public static class Input
    {
        internal static bool tapped;

        public static Vector3 mousePosition { get; internal set; }

        public static bool GetMouseButtonDown(int button)
        {
            return button == 0 && tapped;
        }
    }
}
