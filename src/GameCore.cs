using System;
using System.Collections.Generic;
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
using System.IO.IsolatedStorage;

namespace SymphonyEngine
{
	/// <summary>
	/// Class-Definition of GameCore
	/// </summary>
	public class GameCore
	{
		GraphicsDeviceManager	graphics;		// Required to use PreparingDeviceSettings event
		ContentManager			content;		// Required to initialize TaskManager
		AudioEngine				audioEngine;
		WaveBank				waveBank;
		WaveBank				audioBank;
		SoundBank				soundBank;

		public PlayerIndex		currentPlayerIndex;
		public TaskStartup		taskStartup;
		public TaskTitle		taskTitle;
		public TaskOpening		taskOpening;
		public TaskGame			taskGame;
		public TaskClear		taskClear;
		public TaskGameover		taskGameover;
		public TaskInstruction	taskInstruction;
		public TaskCredit		taskCredit;
		public TaskManager		taskManager;
		public DrawManager		drawManager;

		public Random			random;

		public Model			modelSprite3D;
		public Model			modelRing;
		public Model			modelVolumeRendering;
		public Model			modelBackground;

		public Texture2D		textureEnergyballR;
		public Texture2D		textureEnergyballG;
		public Texture2D		textureEnergyballB;
		public Texture2D		textureEnergyballP;
		public Texture2D		textureEnergyballY;

		public Texture2D		textureRadioactiveraysR;
		public Texture2D		textureRadioactiveraysG;
		public Texture2D		textureRadioactiveraysB;
		public Texture2D		textureRadioactiveraysP;
		public Texture2D		textureRadioactiveraysY;

		public Texture2D		textureMagiccircleR;
		public Texture2D		textureMagiccircleG;
		public Texture2D		textureMagiccircleB;
		public Texture2D		textureMagiccircleP;
		public Texture2D		textureMagiccircleY;

		public Texture2D		textureMagicspellR;
		public Texture2D		textureMagicspellG;
		public Texture2D		textureMagicspellB;
		public Texture2D		textureMagicspellP;
		public Texture2D		textureMagicspellY;

		public Texture2D		textureVolumeRenderingFlameR;
		public Texture2D		textureVolumeRenderingFlameG;
		public Texture2D		textureVolumeRenderingFlameB;
		public Texture2D		textureVolumeRenderingFlameP;
		public Texture2D		textureVolumeRenderingFlameY;

		public Texture3D		textureVolumeRenderingNoise;

		public Texture2D		textureExplosionMask;

		public Texture2D		textureBackground;
		public Texture2D		textureBackgroundNormal;

		public Texture2D		texturePlayer1;
		public Texture2D		texturePlayer2;
		public Texture2D		texturePlayer3;
		public Texture2D		texturePlayer4;
		public Texture2D		texturePlayer5;
		public Texture2D		textureEnemySmall1;
		public Texture2D		textureEnemySmall1Mask;
		public Texture2D		textureEnemyLarge1;
		public Texture2D		textureEnemyLarge1Mask;
		public Texture2D		textureEnemyLarge2;
		public Texture2D		textureEnemyLarge2Mask;
		public Texture2D		textureEnemyBoss;
		public Texture2D		textureEnemyBossMask;
		public Texture2D		textureFace;
		public Texture2D		textureLife;
		public Texture2D		textureLifeEmpty;
		public Texture2D		textureSpecialAttack;
		public Texture2D		textureSpecialAttackVisual;
		public Texture2D		textureTitle;
		public Texture2D		textureOpening;
		public Texture2D		textureOpeningStory;
		public Texture2D		textureClear;
		public Texture2D		textureGameover;
		public Texture2D		textureInstruction;
		public Texture2D		textureCredit;
		public Texture2D		textureUserinterfaceFrame;
		public Texture2D		textureUserinterfaceCursor;
		public Texture2D		textureFont;
		public Texture2D		textureFontJp0;
		public Texture2D[]		textureFontJpSet;

		public Effect			effectColor;
		public Effect			effectExplosion;
		public Effect			effectLava;
		public Effect			effectLightning;
		public Effect			effectNormalMap;
		public Effect			effectPhong;
		public Effect			effectSprite2D;
		public Effect			effectSprite3D;
		public Effect			effectTextureMap;
		public Effect			effectBackgroundMap;
		public Effect			effectEnemy;

		public Dictionary<string, string>	xmlFontJp;
		public FontDictionary				fontDictionary;
		public List<string>					xmlScenario;

		public GameCore(GraphicsDeviceManager graphics, ContentManager content, Game game)
		{
			this.graphics	= graphics;		// Required to use PreparingDeviceSettings event
			this.content	= content;		// Required to initialize TaskManager

			// Set the fixed time step to 60Hz, which is default for Xbox and PC platforms.
			game.IsFixedTimeStep = true;
			graphics.SynchronizeWithVerticalRetrace = true;
			graphics.MinimumVertexShaderProfile = ShaderProfile.VS_3_0;
			graphics.MinimumPixelShaderProfile = ShaderProfile.PS_3_0;
			// A preferred 1280x720 back buffer; the device may still be created at another size if
			// the display cannot provide it.
			graphics.PreferredBackBufferWidth = 1280;
			graphics.PreferredBackBufferHeight = 720;

			// To enable multisampling on a device you must write code to handle the PreparingDeviceSettings event.
			// If all adapters/devices of your target platform support multisampling, such as PC, you can do this
			//  by adding the following code:
			graphics.PreparingDeviceSettings += new EventHandler<PreparingDeviceSettingsEventArgs>(this.PreparingDeviceSettings);
			// Registering the gamer services component here, before Initialize runs, lets it be
			// initialized along with the other game components.
			game.Components.Add(new GamerServicesComponent(game));
		}

		/// <summary>
		/// Allows the game to perform any initialization that it needs to before starting to run.
		/// This is where it can query for any required services and load any non-graphic
		/// related content.  Calling base.Initialize will enumerate through any components
		/// and initialize them as well.
		/// </summary>
		public void Initialize()
		{
			// The audio engine must be created before any bank that is bound to it; the wave and
			// sound banks below all take it as their owner.
			audioEngine		= new AudioEngine("Content/res/Audio Engine_xbox360.xgs");
			waveBank		= new WaveBank(audioEngine, "Content/res/Wave Bank_xbox360.xwb");
			// This bank is opened as a streaming bank with offset 0 and a packet size of 16, so
			// its waves are read from disk while playing rather than loaded whole.
			audioBank		= new WaveBank(audioEngine, "Content/res/Audio Bank_xbox360.xwb", 0, 16);
			soundBank		= new SoundBank(audioEngine, "Content/res/Sound Bank_xbox360.xsb");
			// One update right after the banks are created lets the engine finish preparing them
			// before the first cue is requested.
			audioEngine.Update();
			taskStartup		= new TaskStartup();
			taskTitle		= new TaskTitle();
			taskOpening		= new TaskOpening();
			taskGame		= new TaskGame();
			taskClear		= new TaskClear();
			taskGameover	= new TaskGameover();
			taskInstruction	= new TaskInstruction();
			taskCredit		= new TaskCredit();
			// TaskStartup is passed as the first task, so every run begins there; the 60 matches
			// the fixed 60 Hz update rate set in the constructor.
			taskManager		= new TaskManager(graphics, content, soundBank, this, taskStartup, 60);
			drawManager		= new DrawManager(graphics);
			random			= new Random();
		}

		/// <summary>
		/// LoadGraphicsContent will be called once per refresh to load all graphics content.
		/// If loadAllContent is true, you should load content from all managed and
		/// graphics resource types here.
		/// </summary>
		public void LoadGraphicsContent(bool loadAllContent)
		{
			// Everything is loaded only when loadAllContent is true; a call with false loads
			// nothing and leaves every field as it was.
			if (loadAllContent)
			{
				modelSprite3D				= content.Load<Model>("Content/res/model_sprite3D");
				modelRing					= content.Load<Model>("Content/res/model_ring");
				modelVolumeRendering		= content.Load<Model>("Content/res/model_volumerendering");
				modelBackground				= content.Load<Model>("Content/res/model_background");

				textureEnergyballR			= content.Load<Texture2D>("Content/res/texture_EnergyballR");
				textureEnergyballG			= content.Load<Texture2D>("Content/res/texture_EnergyballG");
				textureEnergyballB			= content.Load<Texture2D>("Content/res/texture_EnergyballB");
				textureEnergyballP			= content.Load<Texture2D>("Content/res/texture_EnergyballP");
				textureEnergyballY			= content.Load<Texture2D>("Content/res/texture_EnergyballY");

				textureRadioactiveraysR		= content.Load<Texture2D>("Content/res/texture_radioactiveraysR");
				textureRadioactiveraysG		= content.Load<Texture2D>("Content/res/texture_radioactiveraysG");
				textureRadioactiveraysB		= content.Load<Texture2D>("Content/res/texture_radioactiveraysB");
				textureRadioactiveraysP		= content.Load<Texture2D>("Content/res/texture_radioactiveraysP");
				textureRadioactiveraysY		= content.Load<Texture2D>("Content/res/texture_radioactiveraysY");

				textureMagiccircleR			= content.Load<Texture2D>("Content/res/texture_magiccircleR");
				textureMagiccircleG			= content.Load<Texture2D>("Content/res/texture_magiccircleG");
				textureMagiccircleB			= content.Load<Texture2D>("Content/res/texture_magiccircleB");
				textureMagiccircleP			= content.Load<Texture2D>("Content/res/texture_magiccircleP");
				textureMagiccircleY			= content.Load<Texture2D>("Content/res/texture_magiccircleY");

				textureMagicspellR			= content.Load<Texture2D>("Content/res/texture_magicspellR");
				textureMagicspellG			= content.Load<Texture2D>("Content/res/texture_magicspellG");
				textureMagicspellB			= content.Load<Texture2D>("Content/res/texture_magicspellB");
				textureMagicspellP			= content.Load<Texture2D>("Content/res/texture_magicspellP");
				textureMagicspellY			= content.Load<Texture2D>("Content/res/texture_magicspellY");

				textureVolumeRenderingFlameR	= content.Load<Texture2D>("Content/res/texture_VolumeRenderingFlameR");
				textureVolumeRenderingFlameG	= content.Load<Texture2D>("Content/res/texture_VolumeRenderingFlameG");
				textureVolumeRenderingFlameB	= content.Load<Texture2D>("Content/res/texture_VolumeRenderingFlameB");
				textureVolumeRenderingFlameP	= content.Load<Texture2D>("Content/res/texture_VolumeRenderingFlameP");
				textureVolumeRenderingFlameY	= content.Load<Texture2D>("Content/res/texture_VolumeRenderingFlameY");

				textureExplosionMask		= content.Load<Texture2D>("Content/res/texture_ExplosionMask");

				textureBackground			= content.Load<Texture2D>("Content/res/texture_background");
				textureBackgroundNormal		= content.Load<Texture2D>("Content/res/texture_background_normal");

				texturePlayer1				= content.Load<Texture2D>("Content/res/texture_player1");
				texturePlayer2				= content.Load<Texture2D>("Content/res/texture_player2");
				texturePlayer3				= content.Load<Texture2D>("Content/res/texture_player3");
				texturePlayer4				= content.Load<Texture2D>("Content/res/texture_player4");
				texturePlayer5				= content.Load<Texture2D>("Content/res/texture_player5");
				textureEnemySmall1			= content.Load<Texture2D>("Content/res/texture_enemy_small1");
				textureEnemySmall1Mask		= content.Load<Texture2D>("Content/res/texture_enemy_small1_mask");
				textureEnemyLarge1			= content.Load<Texture2D>("Content/res/texture_enemy_large1");
				textureEnemyLarge1Mask		= content.Load<Texture2D>("Content/res/texture_enemy_large1_mask");
				textureEnemyLarge2			= content.Load<Texture2D>("Content/res/texture_enemy_large2");
				textureEnemyLarge2Mask		= content.Load<Texture2D>("Content/res/texture_enemy_large2_mask");
				textureEnemyBoss			= content.Load<Texture2D>("Content/res/texture_enemy_boss");
				textureEnemyBossMask		= content.Load<Texture2D>("Content/res/texture_enemy_boss_mask");
				textureFace					= content.Load<Texture2D>("Content/res/texture_face");
				textureLife					= content.Load<Texture2D>("Content/res/texture_life");
				textureLifeEmpty			= content.Load<Texture2D>("Content/res/texture_lifeempty");
				textureSpecialAttack		= content.Load<Texture2D>("Content/res/texture_specialattack");
				textureSpecialAttackVisual	= content.Load<Texture2D>("Content/res/texture_specialattack_visual");
				textureTitle				= content.Load<Texture2D>("Content/res/texture_title");
				textureOpening				= content.Load<Texture2D>("Content/res/texture_opening");
				textureOpeningStory			= content.Load<Texture2D>("Content/res/texture_opening_story");
				textureClear				= content.Load<Texture2D>("Content/res/texture_clear");
				textureGameover				= content.Load<Texture2D>("Content/res/texture_gameover");
				textureInstruction			= content.Load<Texture2D>("Content/res/texture_instruction");
				textureCredit				= content.Load<Texture2D>("Content/res/texture_credit");
				textureUserinterfaceFrame	= content.Load<Texture2D>("Content/res/texture_userinterface_frame");
				textureUserinterfaceCursor	= content.Load<Texture2D>("Content/res/texture_userinterface_cursor");
				textureFont					= content.Load<Texture2D>("Content/res/texture_xnafont");
				textureFontJp0				= content.Load<Texture2D>("Content/res/texture_fontJp0");
				textureFontJpSet			= new Texture2D[] { textureFontJp0 };
				textureVolumeRenderingNoise	= content.Load<Texture3D>("Content/res/texture_VolumeRenderingNoise");

				effectColor					= content.Load<Effect>("Content/res/effect_color");
				effectExplosion				= content.Load<Effect>("Content/res/effect_explosion");
				effectLava					= content.Load<Effect>("Content/res/effect_lava");
				effectLightning				= content.Load<Effect>("Content/res/effect_lightning");
				effectNormalMap				= content.Load<Effect>("Content/res/effect_normalMap");
				effectPhong					= content.Load<Effect>("Content/res/effect_phong");
				effectSprite2D				= content.Load<Effect>("Content/res/effect_sprite2D");
				effectSprite3D				= content.Load<Effect>("Content/res/effect_sprite3D");
				effectTextureMap			= content.Load<Effect>("Content/res/effect_textureMap");
				effectBackgroundMap			= content.Load<Effect>("Content/res/effect_backgroundMap");
				effectEnemy					= content.Load<Effect>("Content/res/effect_enemy");

				// The scenario is loaded through the content pipeline as a list of strings, so its
				// build step must produce that exact type.
				xmlScenario					= content.Load<List<string>>("Content/res/xml_scenario");

				// The dictionary font maps each character to "textureID,u,v" in textureFontJpSet.
				xmlFontJp					= content.Load<Dictionary<string, string>>("Content/res/xml_fontJp");
				fontDictionary				= new FontDictionary(xmlFontJp);
			}
		}

		/// <summary>
		/// UnloadGraphicsContent will be called once per refresh to unload all graphics content.
		/// If unloadAllContent is true, you should unload content from all managed and
		/// graphics resource types here.
		/// </summary>
		public void UnloadGraphicsContent(bool unloadAllContent)
		{
			// The models, textures and effects are left to the content manager that loaded them;
			// the audio objects outlive a device reset and are disposed in OnExiting.
		}

		/// <summary>
		/// Allows the game to run logic such as updating the world,
		/// checking for collisions, gathering input, and playing audio.
		/// </summary>
		/// <param name="gameTime">Provides a snapshot of timing values.</param>
		public GameCoreReturnVal Update(GameTime gameTime)
		{
			// Update stops before the audio engine update when an exit is requested, so sounds
			// requested during that last frame are not processed.
			TaskManagerReturnVal val = taskManager.Update(gameTime, graphics, content, soundBank, this);
			if (val == TaskManagerReturnVal.Exit)
			{
				return GameCoreReturnVal.Exit;
			}
			// The audio engine is updated once per frame after the tasks run, so cues that are
			// played or stopped during the frame take effect at this point.
			audioEngine.Update();
			return GameCoreReturnVal.None;
		}

		/// <summary>
		/// This is called when the game should draw itself.
		/// </summary>
		/// <param name="gameTime">Provides a snapshot of timing values.</param>
		public void Draw(GameTime gameTime)
		{
			taskManager.Draw(gameTime, graphics, content, soundBank, this);
		}

		public void OnExiting(object sender, EventArgs args)
		{
			taskManager.OnExiting();
			audioEngine.Dispose();
			waveBank.Dispose();
			audioBank.Dispose();
			soundBank.Dispose();
		}

		private void PreparingDeviceSettings(Object sender, PreparingDeviceSettingsEventArgs e)
		{
			PresentationParameters pp = e.GraphicsDeviceInformation.PresentationParameters;
			GraphicsAdapter adapter   = e.GraphicsDeviceInformation.Adapter;
			// The format of the current display mode is used so the multisample check matches the
			// surface the device will actually use.
			SurfaceFormat format      = adapter.CurrentDisplayMode.Format;
			int quality               = 0;

			// MultiSampleQuality
			quality = 0;
			// On return, quality holds the number of quality levels the adapter reports for
			// four-sample multisampling. Without four-sample support the device keeps its
			// settings and is made without multisampling.
			if (adapter.CheckDeviceMultiSampleType(DeviceType.Hardware, format, false, MultiSampleType.FourSamples, out quality))
			{
				pp.MultiSampleType    = MultiSampleType.FourSamples;
				// Valid quality values run from 0 to the reported count minus one. For example, a
				// count of 4 gives a quality of 3, the highest level.
				pp.MultiSampleQuality = quality - 1;
			}
		}
	}
}
