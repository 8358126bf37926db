// Stand-in for Rewired's ReInput (the input library cannot be had here): players by id, their button edges computed at each frame start.
using System.Collections.Generic;
using UnityEngine;

namespace Rewired
{
    public static class ReInput
    {
        public static readonly PlayerHelper players = new PlayerHelper();

        static ReInput()
        {
            EngineLoop.FrameStarted += players.Sample;
            EngineLoop.Resetting += players.Clear;
        }

        public sealed class PlayerHelper
        {
            private readonly Dictionary<int, Player> byId = new Dictionary<int, Player>();

            internal PlayerHelper()
            {
            }

            public Player GetPlayer(int playerId)
            {
                Player player;
                // Any id makes a new player here. Rewired has only the players set up in its Input
                // Manager and gives null for other ids.
                if (!byId.TryGetValue(playerId, out player))
                {
                    player = new Player();
                    byId.Add(playerId, player);
                }
                return player;
            }

            internal void Sample()
            {
                foreach (Player player in byId.Values)
                {
                    player.Sample();
                }
            }

            internal void Clear()
            {
                byId.Clear();
            }
        }
    }
}
