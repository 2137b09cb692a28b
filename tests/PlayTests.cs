/*
 * Plays from the title through the opening, the game, clear and game over, one harness frame at a
 * time, checking task switches, player state, HUD quads, worker threads and sound cues. Helpers
 * hold pad states over many frames, step until a task type is current, read private worker threads
 * by reflection and measure the power gauge from the HUD quads.
 */
using System.Linq;
using System.Threading;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using SymphonyEngine;
using Xunit;

namespace CrescendoSymphony.Tests
{
	/// <summary>
	/// Past the title: opening, game, clear, game over and sounds, through GameCore as Game1 joins
	/// it.
	/// </summary>
	public class PlayTests
	{
		/// <summary>
		/// Unlike Harness.Press, keeps the state over every frame given, then releases it so the
		/// next test steps start with an idle pad.
		/// </summary>
		static void Hold(Harness h, GamePadState state, int frames)
		{
			GamePad.SetState(PlayerIndex.One, state);
			h.Steps(frames);
			GamePad.SetState(PlayerIndex.One, new GamePadState());
		}

		static void StepUntil<T>(Harness h)
		{
			// Gives up after 300 frames; the IsType check then fails the test.
			for (int i = 0; i < 300 && !(h.Current is T); i++)
			{
				h.Step();
			}
			Assert.IsType<T>(h.Current);
		}

		static Thread[] Workers(TaskGame game)
		{
			// Each worker's thread field comes from its private threadEnemyAttack entry.
			return Harness.Get<ThreadManager[]>(game, "threadEnemyAttack").Select(worker => Harness.Get<Thread>(worker, "thread")).ToArray();
		}

		/// <summary>
		/// The width of the power gauge's fill in the HUD, in layout pixels.
		/// </summary>
		static float PowerFill(Harness h)
		{
			// The second effectColor quad is taken as the power gauge's fill, after its
			// background; a clip-space width times 640 gives layout pixels because clip width 2
			// spans 1280.
			VertexPositionColorTexture[] fill = h.Device.DrawnPrimitives.Where(d => d.Effect == h.Core.effectColor).Select(Pads.Vertices).ElementAt(1);
			return (fill[1].Position.X - fill[0].Position.X) * 640;
		}

		[Fact]
		public void OpeningPlaysItsMusicAndGoesToTheGameOnStartOrAfter4800Frames()
		{
			using (Harness h = new Harness())
			{
				h.ToTitle();
				h.Press(InputButton.A);
				h.Settle();
				Assert.IsType<TaskOpening>(h.Current);
				Cue music = Assert.Single(h.Cues("bgm_opening"));
				Assert.True(music.IsPlaying);
				h.Press(InputButton.Start);
				h.Settle();
				Assert.IsType<TaskGame>(h.Current);
				Assert.True(music.IsStopped);
			}
			// A second run leaves the opening alone: frame 4800 still has no fade, and frame 4801
			// starts the fade-out.
			using (Harness h = new Harness())
			{
				h.ToTitle();
				h.Press(InputButton.A);
				StepUntil<TaskOpening>(h);
				h.Steps(4800);
				Assert.Equal(TaskManagerStatus.None, h.Core.taskManager.GetStatus());
				h.Step();
				Assert.Equal(TaskManagerStatus.FadeOut, h.Core.taskManager.GetStatus());
				h.Settle();
				Assert.IsType<TaskGame>(h.Current);
			}
		}

		[Fact]
		public void PlayerMovesWithTheDPadAndTheStickSlowerWithLeftShoulderInsideThePlayArea()
		{
			using (Harness h = new Harness())
			{
				h.ToGame(Harness.Quiet);
				GameObjectBase player = h.Core.taskGame.gameObjectPlayer;
				// Speeds follow from the traces below: Right moves 30 pixels in 10 frames, 3 a
				// frame; with LeftShoulder 10 in 10, 1 a frame; the stick at (0.5, -0.5) adds 30
				// on x and -30 on y.
				Assert.Equal(new Vector3(-160, 0, 0), player.position);

				Hold(h, Pads.State(InputButton.Right), 10);
				Assert.Equal(-130, player.position.X);
				Hold(h, Pads.State(InputButton.Right | InputButton.LeftShoulder), 10);
				Assert.Equal(-120, player.position.X);
				GamePadState stick = new GamePadState();
				stick.ThumbSticks.Left = new Vector2(0.5f, -0.5f);
				Hold(h, stick, 10);
				Assert.Equal(new Vector3(-90, -30, 0), player.position);

				// Two hundred frames is far more than the distance needs, so the player ends at
				// the play area's corners, x ±256 and y ±116.
				Hold(h, Pads.State(InputButton.Left | InputButton.Up), 200);
				Assert.Equal(new Vector3(-256, 116, 0), player.position);
				Hold(h, Pads.State(InputButton.Right | InputButton.Down), 200);
				Assert.Equal(new Vector3(256, -116, 0), player.position);
			}
		}

		[Fact]
		public void AFiresAndAFullGaugeFiresThePowerShotAndEmptiesIt()
		{
			using (Harness h = new Harness())
			{
				h.ToGame(Harness.Quiet);
				// The gauge starts full at 384 layout pixels; an A press with it full plays the
				// power voice and empties it.
				Assert.Equal(384, PowerFill(h), 2);
				h.Press(InputButton.A);
				Assert.Single(h.Cues("vo_powerattack"));
				Assert.Equal(0, PowerFill(h), 2);
				Assert.NotEmpty(h.Core.taskGame.arrayPlayerAttack);

				h.Steps(30);
				// Thirty frames refill it partly; an A press then fires an ordinary shot and no
				// second power voice.
				Assert.InRange(PowerFill(h), 1, 383);
				int shots = h.Cues("se_player_attack").Count;
				h.Press(InputButton.A);
				Assert.True(h.Cues("se_player_attack").Count > shots);
				Assert.Single(h.Cues("vo_powerattack"));
			}
		}

		[Fact]
		public void BFiresTheSpecialAttackThreeTimesAGame()
		{
			using (Harness h = new Harness())
			{
				h.ToGame(Harness.Quiet);
				// Four presses 300 frames apart, yet only three special voices play and the count
				// reaches zero.
				for (int i = 0; i < 4; i++)
				{
					h.Press(InputButton.B);
					h.Steps(300);
				}
				Assert.Equal(3, h.Cues("vo_specialattack").Count);
				Assert.Equal(0, h.Core.taskGame.gameObjectPlayer.GetAttackSpecial());
			}
		}

		[Fact]
		public void PlayerShotsThatHitAnEnemyScoreAndDestroyIt()
		{
			using (Harness h = new Harness())
			{
				h.ToGame(Harness.Quiet);
				GameObjectEnemy_ID0000 enemy = (GameObjectEnemy_ID0000)h.Core.taskGame.gameObjectCacheEnemy_ID0000.Get();
				enemy.Initialize(h.Core, 3);
				h.Core.taskGame.arrayReserveEnemy.Add(enemy);
				h.Steps(61);
				for (int i = 0; i < 4 && h.Core.taskGame.arrayEnemy.Contains(enemy); i++)
				{
					h.Press(InputButton.A);
					h.Steps(30);
				}
				Assert.DoesNotContain(enemy, h.Core.taskGame.arrayEnemy.Cast<GameObjectBase>());
				// The score must reach at least 120 once the enemy is gone.
				Assert.True(Harness.Get<int>(h.Core.taskGame, "score") >= 10 + 10 + 100);
				Assert.Contains("se_enemy_destroy_small", h.SoundBank.Cues.Select(cue => cue.Name));
			}
		}

		/// <summary>
		/// A shot costs a life and gives the player 120 invincible frames, in which the next shot
		/// does not hit; an enemy's body costs a life too.
		/// </summary>
		[Fact]
		public void EnemiesAndTheirShotsCostLivesAndGiveInvincibleFrames()
		{
			using (Harness h = new Harness())
			{
				h.ToGame(Harness.Quiet);
				GameObjectPlayer player = h.Core.taskGame.gameObjectPlayer;
				// A stationary shot with no wait, on the player, hits within two frames: five
				// lives become four.
				h.Steps(120);
				h.Core.taskGame.arrayReserveEnemyAttack.Add(h.Shot(player.position, 0, 0.0f));
				h.Steps(2);
				Assert.Equal(4, player.GetLife());

				h.Core.taskGame.arrayReserveEnemyAttack.Add(h.Shot(player.position, 0, 0.0f));
				// The second shot sits on the player through the invincible frames; 110 frames
				// later the life count is still four, and by frame 125 the shot has hit.
				h.Steps(110);
				Assert.Equal(4, player.GetLife());
				h.Steps(15);
				Assert.Equal(3, player.GetLife());

				h.Steps(120);
				GameObjectEnemy_Impact1 enemy = (GameObjectEnemy_Impact1)h.Core.taskGame.gameObjectCacheEnemy_Impact1.Get();
				enemy.Initialize(h.Core, 0);
				h.Core.taskGame.arrayReserveEnemy.Add(enemy);
				// The new enemy is given 61 frames in the game before the player is moved onto its
				// body.
				h.Steps(61);
				player.position = enemy.position;
				h.Steps(2);
				Assert.Equal(2, player.GetLife());
			}
		}

		/// <summary>
		/// Each worker moves its own shot list; the workers end when the game exits.
		/// </summary>
		[Fact]
		public void WorkerThreadsMoveTheShotListsAndEndWhenTheGameExits()
		{
			using (Harness h = new Harness())
			{
				h.ToGame(Harness.Quiet);
				Thread[] workers = Workers(h.Core.taskGame);
				Assert.All(workers, worker => Assert.True(worker.IsAlive));
				GameObjectAttack[] shots = new GameObjectAttack[4];
				for (int i = 0; i < 4; i++)
				{
					// One 2-speed shot per worker list, starting at x 0; one frame later each is
					// at x 2, so every worker moved its list.
					shots[i] = h.Shot(new Vector3(0, 100, 0), 0, 2.0f);
					h.Core.taskGame.arrayEnemyAttack[i].Add(shots[i]);
				}
				h.Step();
				Assert.All(shots, shot => Assert.Equal(2.0f, shot.position.X));

				// OnExiting ends the workers, so none of the captured threads is still alive.
				h.Core.OnExiting(h, System.EventArgs.Empty);
				Assert.All(workers, worker => Assert.False(worker.IsAlive));
			}
		}

		/// <summary>
		/// The end of the script adds the life and special bonuses and the clear screen shows them;
		/// the game's workers end with it. A then goes to the title in trial mode.
		/// </summary>
		[Fact]
		public void ClearAddsTheBonusesAndATakesTrialModeToTheTitle()
		{
			using (Harness h = new Harness())
			{
				h.ToTitle();
				// A two-frame script ends the game almost at once, with full lives and specials.
				h.Core.xmlScenario = new[] { "WaitFrame,2" }.ToList();
				h.Press(InputButton.A);
				h.Settle();
				h.Press(InputButton.A);
				StepUntil<TaskGame>(h);
				Thread[] workers = Workers(h.Core.taskGame);
				h.Settle();
				Assert.IsType<TaskClear>(h.Current);
				Assert.All(workers, worker => Assert.False(worker.IsAlive));
				string screen = h.ScreenText();
				Assert.Contains("LIFE BONUS00050000", screen);
				Assert.Contains("SPECIAL ATTACK BONUS00060000", screen);
				// The score is the two bonuses' sum, 50000 + 60000, since nothing else scored.
				Assert.Contains("SCORE00110000", screen);

				// Harness.Reset leaves trial mode on, so A here leads to the title.
				h.Press(InputButton.A);
				h.Settle();
				Assert.IsType<TaskTitle>(h.Current);
			}
		}

		[Fact]
		public void ClearGoesToTheNextLoopInTheFullVersion()
		{
			using (Harness h = new Harness())
			{
				Guide.SimulateTrialMode = false;
				h.ToGame("WaitFrame,2");
				Assert.IsType<TaskClear>(h.Current);
				h.Press(InputButton.Start);
				StepUntil<TaskGame>(h);
				// On the second loop Rank(0, 7) gives 1, and the HUD shows LOOP=02.
				Assert.Equal(1, h.Core.taskGame.Rank(0, 7));
				Assert.Contains("LOOP=02", h.ScreenText());
			}
		}

		[Fact]
		public void GameOverComes300FramesAfterTheLastLifeAndShowsTheScore()
		{
			using (Harness h = new Harness())
			{
				h.ToGame(Harness.Quiet);
				GameObjectPlayer player = h.Core.taskGame.gameObjectPlayer;
				// The score is set by reflection so the game-over screen's eight-digit,
				// zero-padded figure can be checked.
				Harness.Set(h.Core.taskGame, "score", 4321);
				for (int i = 0; i < 5; i++)
				{
					// Five collisions of the player with itself take all five lives.
					player.Collision(h.Core, player);
				}
				Assert.Equal(0, player.GetLife());
				// The 300 frames after the last life still run with no fade; the next frame starts
				// one.
				h.Steps(300);
				Assert.Equal(TaskManagerStatus.None, h.Core.taskManager.GetStatus());
				h.Step();
				h.Settle();
				Assert.IsType<TaskGameover>(h.Current);
				Assert.Contains("SCORE 00004321", h.ScreenText());

				h.Press(InputButton.A);
				h.Settle();
				Assert.IsType<TaskTitle>(h.Current);
			}
		}

		/// <summary>
		/// Requests made during a frame play once each; a name played and stopped in one frame
		/// ends stopped.
		/// </summary>
		[Fact]
		public void SoundRequestsPlayOnceEachAndAStopInTheSameFrameWins()
		{
			using (Harness h = new Harness())
			{
				AudioManager audio = new AudioManager();
				audio.Initialize();
				// The second request for the same name in one frame adds no second cue.
				audio.RequestPlay("se_enemy_hit");
				audio.RequestPlay("se_enemy_hit");
				audio.RequestPlay("se_player_attack");
				audio.RequestExecute(h.SoundBank);
				Assert.True(Assert.Single(h.Cues("se_enemy_hit")).IsPlaying);
				Assert.True(Assert.Single(h.Cues("se_player_attack")).IsPlaying);

				audio.RequestPlay("vo_damage1");
				// A stop after a play for the same name in one frame leaves that cue stopped.
				audio.RequestStop("vo_damage1");
				audio.RequestExecute(h.SoundBank);
				Assert.True(Assert.Single(h.Cues("vo_damage1")).IsStopped);
				// Three cues in all: one per name played.
				Assert.Equal(3, h.SoundBank.Cues.Count);

				// A device reset unloads and reloads the graphics; the audio engine runs on.
				h.Core.UnloadGraphicsContent(true);
				h.Core.LoadGraphicsContent(true);
				h.Step();
				Assert.True(Assert.Single(h.Cues("se_player_attack")).IsPlaying);
			}
		}
	}
}
