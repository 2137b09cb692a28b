using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using SymphonyEngine;

// The stand-in's gamepad and guide are static: tests run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace CrescendoSymphony.Tests
{
	/// <summary>
	/// GameCore joined as Game1 joins it, on a device that ApplyChanges makes, stepped one frame at
	/// a time with the stand-in's pads. Dispose ends the current task's threads and resets the
	/// static pads, guide and sign-in.
	/// </summary>
	sealed class Harness : IDisposable
	{
		/// <summary>
		/// A script that spawns nothing.
		/// </summary>
		public const string Quiet = "WaitFrame,100000";

		public readonly Game Game = new Game();
		public readonly GraphicsDeviceManager Graphics;
		public readonly ContentManager Content;
		public readonly GameCore Core;
		long frames;

		public Harness()
		{
			Reset();
			Graphics = new GraphicsDeviceManager(Game);
			Content = new ContentManager(Game.Services);
			Core = new GameCore(Graphics, Content, Game);
			Graphics.ApplyChanges();
			Core.Initialize();
			Core.LoadGraphicsContent(true);
			Core.random = new Random(1);
		}

		public GraphicsDevice Device { get { return Graphics.GraphicsDevice; } }
		public SoundBank SoundBank { get { return Get<SoundBank>(Core, "soundBank"); } }
		public TaskBase Current { get { return Get<TaskBase>(Core.taskManager, "taskCurrent"); } }

		/// <summary>
		/// One frame as Game1 runs it: clear, update, draw.
		/// </summary>
		public GameCoreReturnVal Step()
		{
			frames++;
			TimeSpan step = TimeSpan.FromTicks(TimeSpan.TicksPerSecond / 60);
			GameTime gameTime = new GameTime(TimeSpan.FromTicks(step.Ticks * frames), step);
			Device.Clear(Color.CornflowerBlue);
			GameCoreReturnVal result = Core.Update(gameTime);
			Core.Draw(gameTime);
			return result;
		}

		public void Steps(int count)
		{
			for (int i = 0; i < count; i++)
			{
				Step();
			}
		}

		/// <summary>
		/// Steps until no fade runs.
		/// </summary>
		public void Settle()
		{
			for (int i = 0; i < 300 && Core.taskManager.GetStatus() != TaskManagerStatus.None; i++)
			{
				Step();
			}
		}

		/// <summary>
		/// Holds the buttons for one frame, then releases them for one.
		/// </summary>
		public GameCoreReturnVal Press(InputButton buttons, PlayerIndex player = PlayerIndex.One)
		{
			GamePad.SetState(player, Pads.State(buttons));
			Step();
			GamePad.SetState(player, new GamePadState());
			return Step();
		}

		public void ToTitle()
		{
			Settle();
			Press(InputButton.A);
			Settle();
		}

		/// <summary>
		/// Title, GAME START, opening, A: the game, playing the given script if one is given.
		/// </summary>
		public void ToGame(params string[] scenario)
		{
			if (scenario.Length > 0)
			{
				Core.xmlScenario = scenario.ToList();
			}
			ToTitle();
			Press(InputButton.A);
			Settle();
			Press(InputButton.A);
			Settle();
		}

		/// <summary>
		/// The characters drawn from the ASCII font since the last clear, in drawing order.
		/// </summary>
		public string ScreenText()
		{
			StringBuilder text = new StringBuilder();
			foreach (DrawnPrimitive drawn in Device.DrawnPrimitives.Where(d => d.Texture == Core.textureFont))
			{
				Vector2 uv = Pads.Vertices(drawn)[0].TextureCoordinate;
				text.Append((char)(Math.Round(uv.Y * 16) * 16 + Math.Round(uv.X * 16)));
			}
			return text.ToString();
		}

		/// <summary>
		/// A bullet that waits the given frames, then flies along +X.
		/// </summary>
		public GameObjectAttack Shot(Vector3 position, int wait, float speed)
		{
			GameObjectAttack shot = new GameObjectAttack();
			shot.Initialize(Core, position, new Vector3(8, 8, 8), wait, 0.0f, speed, GameObjectAttackTransitionFunction.None, 0, 0.0f, 0.0f, Core.textureEnergyballR);
			return shot;
		}

		public List<Cue> Cues(string name)
		{
			return SoundBank.Cues.Where(cue => cue.Name == name).ToList();
		}

		public static T Get<T>(object owner, string field)
		{
			return (T)owner.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
		}

		public static void Set(object owner, string field, object value)
		{
			owner.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(owner, value);
		}

		public static void Reset()
		{
			for (PlayerIndex player = PlayerIndex.One; player <= PlayerIndex.Four; player++)
			{
				GamePad.SetState(player, new GamePadState());
			}
			Guide.SimulateTrialMode = true;
			Guide.MarketplaceShownTo = null;
			Gamer.SignedInGamers.Clear();
		}

		public void Dispose()
		{
			Core.OnExiting(this, EventArgs.Empty);
			Reset();
		}
	}

	static class Pads
	{
		/// <summary>
		/// A pad state with the given InputButton flags pressed.
		/// </summary>
		public static GamePadState State(InputButton buttons)
		{
			GamePadState state = new GamePadState();
			state.DPad.Up = Button(buttons, InputButton.Up);
			state.DPad.Down = Button(buttons, InputButton.Down);
			state.DPad.Left = Button(buttons, InputButton.Left);
			state.DPad.Right = Button(buttons, InputButton.Right);
			state.Buttons.A = Button(buttons, InputButton.A);
			state.Buttons.B = Button(buttons, InputButton.B);
			state.Buttons.X = Button(buttons, InputButton.X);
			state.Buttons.Y = Button(buttons, InputButton.Y);
			state.Buttons.LeftShoulder = Button(buttons, InputButton.LeftShoulder);
			state.Buttons.RightShoulder = Button(buttons, InputButton.RightShoulder);
			state.Buttons.LeftStick = Button(buttons, InputButton.LeftStick);
			state.Buttons.RightStick = Button(buttons, InputButton.RightStick);
			state.Buttons.Start = Button(buttons, InputButton.Start);
			state.Buttons.Back = Button(buttons, InputButton.Back);
			return state;
		}

		static ButtonState Button(InputButton buttons, InputButton button)
		{
			return (buttons & button) != 0 ? ButtonState.Pressed : ButtonState.Released;
		}

		public static VertexPositionColorTexture[] Vertices(DrawnPrimitive drawn)
		{
			return (VertexPositionColorTexture[])drawn.Vertices;
		}
	}
}
