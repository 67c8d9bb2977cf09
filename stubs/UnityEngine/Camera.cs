// A stand-in for Unity's engine: an orthographic camera over the screen's pixels. Not Unity's code.
using System.Linq;

namespace UnityEngine
{
    public static class Screen
    {
        public static int width { get; set; } = 800;
        public static int height { get; set; } = 600;
    }

    /// <summary>
    /// Orthographic: orthographicSize world units from the centre of the view to its top edge.
    /// </summary>
    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
        public float nearClipPlane = 0.3f;

        /// <summary>
        /// The first active camera tagged "MainCamera".
        /// </summary>
        public static Camera main
        {
            get { return Engine.Live().OfType<Camera>().FirstOrDefault(c => Engine.Active(c) && c.CompareTag("MainCamera")); }
        }

        float unitsPerPixel
        {
            get { return 2 * orthographicSize / Screen.height; }
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector3 centre = transform.position;
            return new Vector3(centre.x + (position.x - Screen.width / 2f) * unitsPerPixel, centre.y + (position.y - Screen.height / 2f) * unitsPerPixel, centre.z + position.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 offset = position - transform.position;
            return new Vector3(offset.x / unitsPerPixel + Screen.width / 2f, offset.y / unitsPerPixel + Screen.height / 2f, offset.z);
        }
    }
}
