// A small working replacement for the EasyTouch Controls joystick and buttons, written from the
// callers in src/: the host moves the stick through the axes' values and presses buttons by name.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ETCAxis {
    public string name;
    public float value;
    public float speed;
}

public class ETCJoystick : MonoBehaviour {
    public ETCAxis axisX = new ETCAxis { name = "Horizontal" };
    public ETCAxis axisY = new ETCAxis { name = "Vertical" };
}

public static class ETCInput {
    internal static Dictionary<string, int> down = new Dictionary<string, int>();
    public static float GetAxis(string axisName) {
        ETCAxis axis = Engine.components.OfType<ETCJoystick>().SelectMany(j => new[] { j.axisX, j.axisY }).FirstOrDefault(a => a.name == axisName);
        return axis == null ? 0 : axis.value;
    }
    // A press made between frames goes down in the next frame, and only in that one.
    public static void PressButton(string buttonName) => down[buttonName] = Time.frameCount + 1;
    public static bool GetButtonDown(string buttonName) => down.TryGetValue(buttonName, out int frame) && frame == Time.frameCount;
}
