// Stand-in for XNA 3.1: the gamepads (Microsoft.Xna.Framework.Input).
// GetState returns the state last set for a player; tests set it with SetState. When the program
// runs in a terminal, keys press pad One's buttons for a few frames. SetVibration keeps the motor
// values.
using System;
using System.Collections.Generic;

namespace Microsoft.Xna.Framework
{
	public enum PlayerIndex { One, Two, Three, Four }
}

namespace Microsoft.Xna.Framework.Input
{
	public enum ButtonState { Released, Pressed }

	public struct GamePadDPad
	{
		public ButtonState Up;
		public ButtonState Down;
		public ButtonState Left;
		public ButtonState Right;
	}

	public struct GamePadButtons
	{
		public ButtonState A;
		public ButtonState B;
		public ButtonState X;
		public ButtonState Y;
		public ButtonState LeftShoulder;
		public ButtonState RightShoulder;
		public ButtonState LeftStick;
		public ButtonState RightStick;
		public ButtonState Start;
		public ButtonState Back;
	}

	public struct GamePadThumbSticks
	{
		public Vector2 Left;
	}

	public struct GamePadTriggers
	{
		public float Left;
		public float Right;
	}

	/// <summary>
	/// One pad's buttons, D-pad, left stick and triggers; a new state has all released.
	/// </summary>
	public struct GamePadState
	{
		public GamePadDPad DPad;
		public GamePadButtons Buttons;
		public GamePadThumbSticks ThumbSticks;
		public GamePadTriggers Triggers;
	}

	public static class GamePad
	{
		/// <summary>
		/// Frames a terminal key holds its button down; a key's repeat holds it longer.
		/// </summary>
		const int keyFrames = 5;

		static GamePadState[] states = new GamePadState[4];
		static Dictionary<ConsoleKey, int> heldKeys = new Dictionary<ConsoleKey, int>();

		/// <summary>
		/// Left and right motor speeds last set for each player.
		/// </summary>
		public static readonly Vector2[] Vibration = new Vector2[4];

		public static GamePadState GetState(PlayerIndex playerIndex)
		{
			GamePadState state = states[(int)playerIndex];
			if (playerIndex == PlayerIndex.One)
			{
				foreach (ConsoleKey key in heldKeys.Keys)
				{
					PressKey(ref state, key);
				}
			}
			return state;
		}

		public static void SetState(PlayerIndex playerIndex, GamePadState state)
		{
			states[(int)playerIndex] = state;
		}

		public static bool SetVibration(PlayerIndex playerIndex, float leftMotor, float rightMotor)
		{
			Vibration[(int)playerIndex] = new Vector2(leftMotor, rightMotor);
			return true;
		}

		/// <summary>
		/// Called once a step by Game.Run: counts down the held keys and takes the new ones.
		/// </summary>
		internal static void ReadTerminalKeys()
		{
			foreach (ConsoleKey key in new List<ConsoleKey>(heldKeys.Keys))
			{
				if (--heldKeys[key] == 0)
				{
					heldKeys.Remove(key);
				}
			}
			if (Console.IsInputRedirected)
			{
				return;
			}
			while (Console.KeyAvailable)
			{
				heldKeys[Console.ReadKey(true).Key] = keyFrames;
			}
		}

		static void PressKey(ref GamePadState state, ConsoleKey key)
		{
			switch (key)
			{
				case ConsoleKey.UpArrow: state.DPad.Up = ButtonState.Pressed; break;
				case ConsoleKey.DownArrow: state.DPad.Down = ButtonState.Pressed; break;
				case ConsoleKey.LeftArrow: state.DPad.Left = ButtonState.Pressed; break;
				case ConsoleKey.RightArrow: state.DPad.Right = ButtonState.Pressed; break;
				case ConsoleKey.Z: state.Buttons.A = ButtonState.Pressed; break;
				case ConsoleKey.X: state.Buttons.B = ButtonState.Pressed; break;
				case ConsoleKey.C: state.Buttons.X = ButtonState.Pressed; break;
				case ConsoleKey.V: state.Buttons.Y = ButtonState.Pressed; break;
				case ConsoleKey.A: state.Buttons.LeftShoulder = ButtonState.Pressed; break;
				case ConsoleKey.S: state.Buttons.RightShoulder = ButtonState.Pressed; break;
				case ConsoleKey.Enter: state.Buttons.Start = ButtonState.Pressed; break;
				case ConsoleKey.Escape: state.Buttons.Back = ButtonState.Pressed; break;
			}
		}
	}
}
