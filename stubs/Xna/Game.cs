// Stand-in for XNA 3.1: the game host (Game, GameTime, GraphicsDeviceManager, services and
// components). No window opens. Run steps Update and Draw in real time at a fixed 1/60 s until
// Exit; RunOneFrame lets a test step the game without waiting.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Microsoft.Xna.Framework
{
	/// <summary>
	/// Timing values of one step.
	/// </summary>
	public class GameTime
	{
		public TimeSpan TotalGameTime { get; private set; }
		public TimeSpan ElapsedGameTime { get; private set; }

		public GameTime(TimeSpan totalGameTime, TimeSpan elapsedGameTime)
		{
			TotalGameTime = totalGameTime;
			ElapsedGameTime = elapsedGameTime;
		}
	}

	public interface IGameComponent
	{
		void Initialize();
	}

	/// <summary>
	/// Services by type.
	/// </summary>
	public class GameServiceContainer : IServiceProvider
	{
		Dictionary<Type, object> services = new Dictionary<Type, object>();

		public void AddService(Type type, object provider)
		{
			services[type] = provider;
		}

		public object GetService(Type type)
		{
			object provider;
			services.TryGetValue(type, out provider);
			return provider;
		}
	}

	public class PreparingDeviceSettingsEventArgs : EventArgs
	{
		public GraphicsDeviceInformation GraphicsDeviceInformation { get; private set; }

		public PreparingDeviceSettingsEventArgs(GraphicsDeviceInformation graphicsDeviceInformation)
		{
			GraphicsDeviceInformation = graphicsDeviceInformation;
		}
	}

	/// <summary>
	/// Creates the device: Game.Run does it, or ApplyChanges where no Game.Run does.
	/// </summary>
	public class GraphicsDeviceManager : IGraphicsDeviceService
	{
		public bool SynchronizeWithVerticalRetrace { get; set; }
		public ShaderProfile MinimumVertexShaderProfile { get; set; }
		public ShaderProfile MinimumPixelShaderProfile { get; set; }
		public int PreferredBackBufferWidth { get; set; }
		public int PreferredBackBufferHeight { get; set; }
		public GraphicsDevice GraphicsDevice { get; private set; }

		public event EventHandler<PreparingDeviceSettingsEventArgs> PreparingDeviceSettings;

		public GraphicsDeviceManager(Game game)
		{
			PreferredBackBufferWidth = 800;
			PreferredBackBufferHeight = 600;
			game.Services.AddService(typeof(IGraphicsDeviceService), this);
		}

		public void ApplyChanges()
		{
			GraphicsDeviceInformation information = new GraphicsDeviceInformation();
			information.PresentationParameters.BackBufferWidth = PreferredBackBufferWidth;
			information.PresentationParameters.BackBufferHeight = PreferredBackBufferHeight;
			if (PreparingDeviceSettings != null)
			{
				PreparingDeviceSettings(this, new PreparingDeviceSettingsEventArgs(information));
			}
			GraphicsDevice = new GraphicsDevice(information.PresentationParameters);
		}
	}

	/// <summary>
	/// The game host. Run: device, Initialize (components, LoadContent), then Update and Draw every
	/// 1/60 s until Exit, then OnExiting (Exiting) and UnloadContent.
	/// </summary>
	public class Game : IDisposable
	{
		static readonly TimeSpan step = TimeSpan.FromTicks(TimeSpan.TicksPerSecond / 60);

		bool initialized;
		bool exitRequested;
		bool exited;
		long frames;

		public GameServiceContainer Services { get; private set; }
		public List<IGameComponent> Components { get; private set; }
		public ContentManager Content { get; private set; }
		public bool IsFixedTimeStep { get; set; }

		public GraphicsDevice GraphicsDevice
		{
			get { return ((IGraphicsDeviceService)Services.GetService(typeof(IGraphicsDeviceService))).GraphicsDevice; }
		}

		public event EventHandler Exiting;

		public Game()
		{
			Services = new GameServiceContainer();
			Components = new List<IGameComponent>();
			Content = new ContentManager(Services);
			IsFixedTimeStep = true;
		}

		public void Run()
		{
			Stopwatch clock = Stopwatch.StartNew();
			while (!exited)
			{
				TimeSpan wait = TimeSpan.FromTicks(step.Ticks * frames) - clock.Elapsed;
				if (wait > TimeSpan.Zero)
				{
					Thread.Sleep(wait);
				}
				GamePad.ReadTerminalKeys();
				RunOneFrame();
			}
		}

		/// <summary>
		/// One step: initializes on the first call, then Update and Draw; ends the game after a step
		/// that asked to Exit.
		/// </summary>
		public void RunOneFrame()
		{
			if (!initialized)
			{
				initialized = true;
				((GraphicsDeviceManager)Services.GetService(typeof(IGraphicsDeviceService))).ApplyChanges();
				Initialize();
			}
			frames++;
			GameTime gameTime = new GameTime(TimeSpan.FromTicks(step.Ticks * frames), step);
			Update(gameTime);
			Draw(gameTime);
			if (exitRequested && !exited)
			{
				exited = true;
				OnExiting(this, EventArgs.Empty);
				UnloadContent();
			}
		}

		public void Exit()
		{
			exitRequested = true;
		}

		protected virtual void Initialize()
		{
			foreach (IGameComponent component in Components)
			{
				component.Initialize();
			}
			LoadContent();
		}

		protected virtual void LoadContent()
		{
		}

		protected virtual void UnloadContent()
		{
		}

		protected virtual void Update(GameTime gameTime)
		{
		}

		protected virtual void Draw(GameTime gameTime)
		{
		}

		protected virtual void OnExiting(object sender, EventArgs args)
		{
			if (Exiting != null)
			{
				Exiting(sender, args);
			}
		}

		public void Dispose()
		{
		}
	}
}
