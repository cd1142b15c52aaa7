// Stand-in for Rewired's input: players whose axes and buttons are read by action id, with setters
// for the host. A button is down on the first frame it is held.
using System.Collections.Generic;
using UnityEngine;

namespace Rewired
{
    public static class ReInput
    {
        public static PlayerHelper players { get; } = new PlayerHelper();

        public class PlayerHelper
        {
            private readonly Dictionary<int, Player> all = new Dictionary<int, Player>();
            public Player GetPlayer(int id) => all.TryGetValue(id, out var p) ? p : all[id] = new Player();
        }
    }

    public class Player
    {
        private readonly Dictionary<int, float> axes = new Dictionary<int, float>();
        private readonly Dictionary<int, int> heldFrom = new Dictionary<int, int>();

        public float GetAxis(int actionId) => axes.TryGetValue(actionId, out var v) ? v : 0;
        public float GetAxisRaw(int actionId) => GetAxis(actionId);
        public bool GetButton(int actionId) => heldFrom.ContainsKey(actionId);
        public bool GetButtonDown(int actionId) => heldFrom.TryGetValue(actionId, out var f) && f == Time.frameCount;

        public void SetAxis(int actionId, float value) => axes[actionId] = value;

        // Held from the next frame that runs.
        public void SetButton(int actionId, bool held)
        {
            if (!held)
            {
                heldFrom.Remove(actionId);
            }
            else if (!heldFrom.ContainsKey(actionId))
            {
                heldFrom[actionId] = Time.frameCount + 1;
            }
        }
    }
}

namespace Rewired.Dev
{
    public class ActionIdFieldInfo : System.Attribute
    {
        public string categoryName, friendlyName;
    }

    public class PlayerIdFieldInfo : System.Attribute
    {
        public string friendlyName;
    }
}
