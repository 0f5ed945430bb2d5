// Stand-in for the ControlFreak2 input asset (not its code): its key and mouse-button queries
// hand on to the engine stand-in's Input, and the cursor lock is a flag.
using UnityEngine;

namespace ControlFreak2
{
    public static class CF2Input
    {
        public static bool GetKey(KeyCode key) => Input.GetKey(key);
        public static bool GetKeyDown(KeyCode key) => Input.GetKeyDown(key);
        public static bool GetKeyUp(KeyCode key) => Input.GetKeyUp(key);
        public static bool GetMouseButton(int button) => Input.GetMouseButton(button);
        public static bool GetMouseButtonDown(int button) => Input.GetMouseButtonDown(button);
        public static bool GetMouseButtonUp(int button) => Input.GetMouseButtonUp(button);
    }

    public static class CFScreen
    {
        public static bool lockCursor;
    }
}
