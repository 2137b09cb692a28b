/*
 * Turns one game pad's D-pad, left stick and buttons into a bit mask each frame, keeping the
 * previous mask so it can report which buttons went down or came up since the last Update. Update
 * must run once per frame before any GetState call, because the edge masks compare only the two
 * latest samples. The same Update counts down a vibration started by Vibration and stops the
 * motors when the count expires. GetControlPlayerIndex is static and reads the pads directly,
 * independent of any instance.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Input;

namespace SymphonyEngine
{
	///////////////////////////////////////////////////
	// InputManager
	///////////////////////////////////////////////////
	public class InputManager
	{
		/// <summary>
		/// Set by Initialize; every pad read and SetVibration call in the instance methods uses it.
		/// </summary>
		PlayerIndex playerIndex;

		/// <summary>
		/// statePressed holds the current mask and statePressedOld the one from the previous
		/// Update; stateDown and stateUp are derived from both.
		/// </summary>
		int statePressed;
		int statePressedOld;
		int stateDown;
		int stateUp;

		/// <summary>
		/// Update calls remaining before the motors are switched off; zero means no stop is
		/// pending.
		/// </summary>
		int vibrationTime;

		///////////////////////////////////////////////////
		// Initialize
		///////////////////////////////////////////////////	
		// 初期化
		///////////////////////////////////////////////////
		public void Initialize(PlayerIndex playerIndex)
		{
			// Clearing statePressedOld too means a button already held at the first Update reports
			// as just pressed.
			this.playerIndex = playerIndex;
			statePressed = 0;
			statePressedOld = 0;
			stateDown = 0;
			stateUp = 0;
			vibrationTime = 0;
		}

		///////////////////////////////////////////////////
		// Update
		///////////////////////////////////////////////////	
		// 入力更新
		///////////////////////////////////////////////////
		public void Update()
		{
			// Saved before rebuilding so the edge masks below can compare the two frames.
			statePressedOld = statePressed;

			statePressed = 0;
			if (GamePad.GetState(playerIndex).DPad.Up == ButtonState.Pressed)
				statePressed |= (int)InputButton.Up;
			if (GamePad.GetState(playerIndex).DPad.Down == ButtonState.Pressed)
				statePressed |= (int)InputButton.Down;
			if (GamePad.GetState(playerIndex).DPad.Left == ButtonState.Pressed)
				statePressed |= (int)InputButton.Left;
			if (GamePad.GetState(playerIndex).DPad.Right == ButtonState.Pressed)
				statePressed |= (int)InputButton.Right;
			// Past 0.1 the left stick sets the same direction bits as the D-pad, so the two inputs
			// merge and callers cannot tell them apart.
			if (GamePad.GetState(playerIndex).ThumbSticks.Left.Y >= 0.1f)
				statePressed |= (int)InputButton.Up;
			if (GamePad.GetState(playerIndex).ThumbSticks.Left.Y <= -0.1f)
				statePressed |= (int)InputButton.Down;
			if (GamePad.GetState(playerIndex).ThumbSticks.Left.X <= -0.1f)
				statePressed |= (int)InputButton.Left;
			if (GamePad.GetState(playerIndex).ThumbSticks.Left.X >= 0.1f)
				statePressed |= (int)InputButton.Right;
			if (GamePad.GetState(playerIndex).Buttons.A == ButtonState.Pressed)
				statePressed |= (int)InputButton.A;
			if (GamePad.GetState(playerIndex).Buttons.B == ButtonState.Pressed)
				statePressed |= (int)InputButton.B;
			if (GamePad.GetState(playerIndex).Buttons.X == ButtonState.Pressed)
				statePressed |= (int)InputButton.X;
			if (GamePad.GetState(playerIndex).Buttons.Y == ButtonState.Pressed)
				statePressed |= (int)InputButton.Y;
			if (GamePad.GetState(playerIndex).Buttons.LeftShoulder == ButtonState.Pressed)
				statePressed |= (int)InputButton.LeftShoulder;
			if (GamePad.GetState(playerIndex).Buttons.RightShoulder == ButtonState.Pressed)
				statePressed |= (int)InputButton.RightShoulder;
			if (GamePad.GetState(playerIndex).Buttons.LeftStick == ButtonState.Pressed)
				statePressed |= (int)InputButton.LeftStick;
			if (GamePad.GetState(playerIndex).Buttons.RightStick == ButtonState.Pressed)
				statePressed |= (int)InputButton.RightStick;
			if (GamePad.GetState(playerIndex).Buttons.Start == ButtonState.Pressed)
				statePressed |= (int)InputButton.Start;
			if (GamePad.GetState(playerIndex).Buttons.Back == ButtonState.Pressed)
				statePressed |= (int)InputButton.Back;

			// Example: old mask 0011 and new mask 0110 XOR to 0101, so stateDown is 0100 and
			// stateUp is 0001. Calling Update twice in one frame clears these edges.
			stateDown = (statePressed ^ statePressedOld) & statePressed;
			stateUp = (statePressed ^ statePressedOld) & ~statePressed;

			// バイブレーション
			if (vibrationTime > 0)
			{
				// The motors stop on the exact Update where the count reaches zero.
				--vibrationTime;
				if (vibrationTime == 0)
				{
					GamePad.SetVibration(playerIndex, 0.0f, 0.0f);
				}
			}
		}

		///////////////////////////////////////////////////
		// GetStatePressed
		///////////////////////////////////////////////////	
		// 押下判定取得
		///////////////////////////////////////////////////
		public int GetStatePressed()
		{
			return statePressed;
		}

		///////////////////////////////////////////////////
		// GetStatePressed
		///////////////////////////////////////////////////	
		// 押下判定取得
		///////////////////////////////////////////////////
		public bool GetStatePressed(InputButton inputButton)
		{
			// Tests for any shared bit, so a mask combining several buttons matches when at least
			// one of them is held; the same rule applies to GetStateDown and GetStateUp.
			if ((statePressed & (int)inputButton) != 0)
			{
				return true;
			}

			return false;
		}

		///////////////////////////////////////////////////
		// GetStateDown
		///////////////////////////////////////////////////	
		// 押下瞬間判定取得
		///////////////////////////////////////////////////
		public int GetStateDown()
		{
			return stateDown;
		}

		///////////////////////////////////////////////////
		// GetStateDown
		///////////////////////////////////////////////////	
		// 押下瞬間判定取得
		///////////////////////////////////////////////////
		public bool GetStateDown(InputButton inputButton)
		{
			if ((stateDown & (int)inputButton) != 0)
			{
				return true;
			}

			return false;
		}

		///////////////////////////////////////////////////
		// GetStateUp
		///////////////////////////////////////////////////	
		// 離し瞬間判定取得
		///////////////////////////////////////////////////
		public int GetStateUp()
		{
			return stateUp;
		}

		///////////////////////////////////////////////////
		// GetStateUp
		///////////////////////////////////////////////////	
		// 離し瞬間判定取得
		///////////////////////////////////////////////////
		public bool GetStateUp(InputButton inputButton)
		{
			if ((stateUp & (int)inputButton) != 0)
			{
				return true;
			}

			return false;
		}

		///////////////////////////////////////////////////
		// Vibration
		///////////////////////////////////////////////////	
		// バイブレーション
		///////////////////////////////////////////////////
		public void Vibration(float leftMotor, float rightMotor, int vibrationTime)
		{
			// The motors start at once; a vibrationTime of zero or less is never counted down by
			// Update, so they keep running until another call changes them.
			GamePad.SetVibration(playerIndex, leftMotor, rightMotor);
			this.vibrationTime = vibrationTime;
		}

		///////////////////////////////////////////////////
		// GetControlPlayerIndex
		///////////////////////////////////////////////////	
		// コントロールを行ったプレイヤー取得
		///////////////////////////////////////////////////
		public static int GetControlPlayerIndex()
		{
			// Pads are checked from One to Four, and the first with a trigger past 0.1 or a
			// pressed face, shoulder, stick, Start or Back button wins. The D-pad and thumbstick
			// axes are not checked, and -1 is returned when no pad qualifies.
			for (int playerIndex = (int)PlayerIndex.One; playerIndex <= (int)PlayerIndex.Four; ++playerIndex)
			{
				if (GamePad.GetState((PlayerIndex)playerIndex).Triggers.Left >= 0.1f ||
					GamePad.GetState((PlayerIndex)playerIndex).Triggers.Right >= 0.1f ||
					GamePad.GetState((PlayerIndex)playerIndex).Buttons.A == ButtonState.Pressed ||
					GamePad.GetState((PlayerIndex)playerIndex).Buttons.B == ButtonState.Pressed ||
					GamePad.GetState((PlayerIndex)playerIndex).Buttons.X == ButtonState.Pressed ||
					GamePad.GetState((PlayerIndex)playerIndex).Buttons.Y == ButtonState.Pressed ||
					GamePad.GetState((PlayerIndex)playerIndex).Buttons.LeftShoulder == ButtonState.Pressed ||
					GamePad.GetState((PlayerIndex)playerIndex).Buttons.RightShoulder == ButtonState.Pressed ||
					GamePad.GetState((PlayerIndex)playerIndex).Buttons.LeftStick == ButtonState.Pressed ||
					GamePad.GetState((PlayerIndex)playerIndex).Buttons.RightStick == ButtonState.Pressed ||
					GamePad.GetState((PlayerIndex)playerIndex).Buttons.Start == ButtonState.Pressed ||
					GamePad.GetState((PlayerIndex)playerIndex).Buttons.Back == ButtonState.Pressed)
				{
					return playerIndex;
				}
			}

			return -1;
		}
	}
}
