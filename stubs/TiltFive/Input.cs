// Stand-in for the Tilt Five SDK, not the SDK itself: the glasses' board and the wand's input,
// which the host sets in place of the device.
using UnityEngine;

namespace TiltFive
{
    public enum ControllerIndex { Right }

    public enum PlayerIndex { One }

    // The board that the glasses see; the scripts move and scale its transform.
    public class GameBoard : MonoBehaviour { }

    public static class Input
    {
        public enum WandButton { One }

        // The trigger and stick stay as set; a button press lasts one frame.
        public static float trigger;
        public static Vector2 stick;
        public static bool buttonDown;

        public static float GetTrigger(ControllerIndex controllerIndex, PlayerIndex playerIndex) { return trigger; }
        public static Vector2 GetStickTilt(ControllerIndex controllerIndex, PlayerIndex playerIndex) { return stick; }
        public static bool GetButtonDown(WandButton button, ControllerIndex controllerIndex, PlayerIndex playerIndex) { return buttonDown; }
    }
}
