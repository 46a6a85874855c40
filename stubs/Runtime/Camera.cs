// Stand-in for the Unity engine, written for this project: Camera and Screen.
// One plain camera model: a top-down view of the ground plane from the camera's world position, Screen 1280x720,
// PixelsPerUnit (20) screen pixels per world unit. Screen (sx, sy) lies over world x = cam.x + (sx - 640) / 20,
// z = cam.z + (sy - 360) / 20; ScreenPointToRay starts there at the camera's height and points straight down (-y);
// WorldToScreenPoint is its inverse, giving (sx, sy, cam.y - y). The camera's rotation is not used.
namespace UnityEngine
{
    public sealed class Camera : Behaviour
    {
        public const float PixelsPerUnit = 20f;

        // The first active, enabled Camera on a scene object tagged "MainCamera".
        public static Camera main
        {
            get
            {
                foreach (var go in Host.SceneObjects)
                    if (go != null && go.activeInHierarchy && go.tag == "MainCamera")
                    {
                        var cam = go.GetComponent<Camera>();
                        if (cam != null && cam.enabled) return cam;
                    }
                return null;
            }
        }

        public Ray ScreenPointToRay(Vector3 pos)
        {
            Vector3 c = transform.position;
            var origin = new Vector3(c.x + (pos.x - Screen.width / 2f) / PixelsPerUnit, c.y, c.z + (pos.y - Screen.height / 2f) / PixelsPerUnit);
            return new Ray(origin, new Vector3(0, -1, 0));
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 c = transform.position;
            return new Vector3(Screen.width / 2f + (position.x - c.x) * PixelsPerUnit, Screen.height / 2f + (position.z - c.z) * PixelsPerUnit, c.y - position.y);
        }
    }

    public sealed class Screen
    {
        public static int width => 1280;
        public static int height => 720;
    }
}
