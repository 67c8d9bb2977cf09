/*
 * A static helper that loads the popup prefab once, then spawns popups under the scene object
 * named Canvas at a world position converted to screen coordinates.
 */
using UnityEngine;

public class FloatingTextController : MonoBehaviour {

    private static FloatingText popupText;
    private static GameObject canvas;

    public static void Initialize()
    {
        canvas = GameObject.Find("Canvas");
        // Canvas is looked up on every call, while the prefab is loaded only if it is not cached
        // yet.
        if (!popupText)
        {
            popupText = Resources.Load<FloatingText>("Prefabs/PopupTextParent");
        }
    }

    public static void CreateFloatingText(string text, Vector3 location, Color color)
    {
        FloatingText instance = Instantiate(popupText);
        Vector2 screenPosition = Camera.main.WorldToScreenPoint(location);

        // Passing false keeps the prefab's local layout, and the screen point then places the
        // popup.
        instance.transform.SetParent(canvas.transform, false);
        instance.transform.position = screenPosition;

        instance.SetText(text);
        instance.SetColor(color);
    }
}
