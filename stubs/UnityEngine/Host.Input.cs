// Stands in for the player's hands and screen: the host's setters of screen size and input, taken up at the start of the next frame.
namespace UnityEngine
{
    public static partial class Host
    {
        public static void SetScreen(int width, int height) { Screen.width = width; Screen.height = height; }

        // Moves the pointer (pixels, origin at the bottom left).
        public static void SetPointer(Vector2 screenPos) { Input.pointer = screenPos; }

        // Presses or releases a mouse button (0 left, 1 right, 2 middle) from the next frame on;
        // press, step, release, step gives a click; moving the pointer between steps a drag.
        public static void PointerDown(int button = 0) { Input.buttonsNext[button] = true; }
        public static void PointerUp(int button = 0) { Input.buttonsNext[button] = false; }

        public static void SetKey(KeyCode key, bool down) { if (down) Input.keys.Add(key); else Input.keys.Remove(key); }
    }
}
