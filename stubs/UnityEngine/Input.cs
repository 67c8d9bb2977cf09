// A stand-in for Unity's engine: keyboard, axes and mouse, set by the host. Not Unity's code.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum KeyCode
    {
        None,
        Alpha1,
        DownArrow,
        LeftArrow,
        RightArrow,
        E,
        Escape
    }

    public static class Input
    {
        static Dictionary<KeyCode, int> keysDown = new Dictionary<KeyCode, int>();
        static Dictionary<string, float> axes = new Dictionary<string, float>();
        static int mousePressFrame = -1;

        public static Vector3 mousePosition { get; set; }

        public static bool GetKey(KeyCode key)
        {
            return keysDown.ContainsKey(key);
        }

        /// <summary>
        /// True only in the first frame the key is down.
        /// </summary>
        public static bool GetKeyDown(KeyCode key)
        {
            return keysDown.TryGetValue(key, out int frame) && frame == Engine.frameCount;
        }

        public static float GetAxisRaw(string axisName)
        {
            return axes.GetValueOrDefault(axisName);
        }

        /// <summary>
        /// Host: a key pressed now is first down in the next frame.
        /// </summary>
        public static void SetKey(KeyCode key, bool down)
        {
            if (!down)
            {
                keysDown.Remove(key);
            }
            else if (!keysDown.ContainsKey(key))
            {
                keysDown[key] = Engine.frameCount + 1;
            }
        }

        public static void SetAxisRaw(string axisName, float value)
        {
            axes[axisName] = value;
        }

        /// <summary>
        /// Host: pressing the left button (0) clicks in the next frame.
        /// </summary>
        public static void SetMouseButton(int button, bool down)
        {
            mousePressFrame = down && button == 0 ? Engine.frameCount + 1 : -1;
        }

        internal static void MousePress()
        {
            if (mousePressFrame != Engine.frameCount || !Camera.main)
            {
                return;
            }
            Vector2 point = Camera.main.ScreenToWorldPoint(mousePosition);
            Collider2D hit = Physics2D.Colliders().FirstOrDefault(c => c.OverlapPoint(point));
            if (hit)
            {
                Engine.SendToObject(hit.gameObject, "OnMouseDown");
            }
        }

        internal static void Clear()
        {
            keysDown.Clear();
            axes.Clear();
            mousePressFrame = -1;
            mousePosition = Vector3.zero;
        }
    }
}
