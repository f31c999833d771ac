// Stand-in for Rewired's ReInput: the players of the input system. Players are made when first
// asked for (by id); their actions are driven by the host (Player.SetButton/PressButton/SetAxis)
// and advanced once a frame by the InputManager, which is made here if the scene has none.
using System.Collections.Generic;
using UnityEngine;

namespace Rewired
{
	public static class ReInput
	{
		public class PlayerHelper
		{
			internal readonly List<Player> all = new List<Player>();

			public Player GetPlayer(int playerId)
			{
				if (playerId < 0)
				{
					Debug.LogError("Rewired: invalid player id " + playerId);
					return null;
				}
				Player player = all.Find(p => p.id == playerId);
				if (player == null)
				{
					player = new Player(playerId);
					all.Add(player);
				}
				return player;
			}
		}

		static PlayerHelper helper = new PlayerHelper();

		// Ready while the scene's input manager runs.
		public static bool isReady
		{
			get { return InputManager.current != null; }
		}

		public static PlayerHelper players
		{
			get
			{
				if (InputManager.current == null)
				{
					new GameObject("Rewired Input Manager").AddComponent<InputManager>();
				}
				return helper;
			}
		}

		// A new scene (the previous manager gone): players start over.
		internal static void Restart()
		{
			helper = new PlayerHelper();
		}

		internal static void Tick()
		{
			foreach (Player player in helper.all.ToArray())
			{
				player.Tick();
			}
		}
	}
}
