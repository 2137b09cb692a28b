using System;
using System.Xml.XPath;
using System.Xml.Xsl;
using System.Xml.Serialization;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;
using SymphonyEngine;
using System.IO.IsolatedStorage;

namespace CrescendoSymphony
{
	/// <summary>
	/// This is the main type for your game
	/// </summary>
	public class Game1 : Microsoft.Xna.Framework.Game
	{
		GraphicsDeviceManager	graphics;
		ContentManager			content;
		SpriteBatch				spriteBatch;
		GameCore				gameCore;

		public Game1()
		{
			graphics	= new GraphicsDeviceManager(this);
			// This separate content manager is the one GameCore loads from and is shared with the
			// tasks; the Content root directory is set on the Game's own manager, not on this one.
			content		= new ContentManager(Services);
			Content.RootDirectory = "Content";
			// GameCore must be constructed here, before the graphics device is created, so its
			// back buffer settings and its PreparingDeviceSettings handler take effect.
			gameCore	= new GameCore(graphics, content, this);
		}

		/// <summary>
		/// Allows the game to perform any initialization that it needs to before starting to run.
		/// This is where it can query for any required services and load any non-graphic
		/// related content.  Calling base.Initialize will enumerate through any components
		/// and initialize them as well.
		/// </summary>
		protected override void Initialize()
		{
			// GameCore is initialized before base.Initialize, which in turn triggers LoadContent,
			// so the audio and task objects already exist when content is loaded.
			gameCore.Initialize();
			base.Initialize();
		}

		/// <summary>
		/// LoadContent will be called once per game and is the place to load
		/// all of your content.
		/// </summary>
		protected override void LoadContent()
		{
			// Create a new SpriteBatch, which can be used to draw textures.
			spriteBatch = new SpriteBatch(GraphicsDevice);

			gameCore.LoadGraphicsContent(true);
		}

		/// <summary>
		/// UnloadContent will be called once per game and is the place to unload
		/// all content.
		/// </summary>
		protected override void UnloadContent()
		{
			gameCore.UnloadGraphicsContent(true);
		}

		/// <summary>
		/// Allows the game to run logic such as updating the world,
		/// checking for collisions, gathering input, and playing audio.
		/// </summary>
		/// <param name="gameTime">Provides a snapshot of timing values.</param>
		protected override void Update(GameTime gameTime)
		{
			// An exit request from the task manager ends the game here; base.Update still runs for
			// this final frame.
			if (gameCore.Update(gameTime) == GameCoreReturnVal.Exit)
			{
				this.Exit();
			}
			base.Update(gameTime);
		}

		/// <summary>
		/// This is called when the game should draw itself.
		/// </summary>
		/// <param name="gameTime">Provides a snapshot of timing values.</param>
		protected override void Draw(GameTime gameTime)
		{
			GraphicsDevice.Clear(Color.CornflowerBlue);

			gameCore.Draw(gameTime);
			base.Draw(gameTime);
		}

		protected override void OnExiting(Object sender, EventArgs args)
		{
			// GameCore is notified first, so the task manager can finish its own work before the
			// base class handles the exit.
			gameCore.OnExiting(sender, args);
			base.OnExiting(sender, args);
		}
	}
}
