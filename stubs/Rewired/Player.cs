// Stand-in for Rewired's Player (the input library cannot be had here): the game reads actions; the host's device side presses buttons and sets axes.
using System.Collections.Generic;

namespace Rewired
{
    public class Player
    {
        private readonly HashSet<int> device = new HashSet<int>();
        private readonly HashSet<int> held = new HashSet<int>();
        private readonly HashSet<int> down = new HashSet<int>();
        private readonly Dictionary<int, float> axes = new Dictionary<int, float>();

        internal Player()
        {
        }

        public bool GetButtonDown(int actionId)
        {
            return down.Contains(actionId);
        }

        public float GetAxis(int actionId)
        {
            float value;
            axes.TryGetValue(actionId, out value);
            return value;
        }

        /// <summary>Device side: the button counts from the next frame start.</summary>
        public void SetButton(int actionId, bool pressed)
        {
            if (pressed)
            {
                device.Add(actionId);
            }
            else
            {
                device.Remove(actionId);
            }
        }

        public void SetAxis(int actionId, float value)
        {
            axes[actionId] = value;
        }

        internal void Sample()
        {
            down.Clear();
            foreach (int action in device)
            {
                if (!held.Contains(action))
                {
                    down.Add(action);
                }
            }
            held.Clear();
            held.UnionWith(device);
        }
    }
}
