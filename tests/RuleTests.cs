using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using SymphonyEngine;
using Xunit;

namespace CrescendoSymphony.Tests
{
	/// <summary>
	/// The rules that the jobs rest on, the five mended slips among them.
	/// </summary>
	public class RuleTests
	{
		/// <summary>
		/// Moves the enemy, unseen by TaskGame, and counts the enemy shots each Move queues.
		/// </summary>
		static List<int> ShotsPerMove(Harness h, GameObjectBase enemy, int moves)
		{
			List<int> shots = new List<int>();
			for (int i = 0; i < moves; i++)
			{
				int before = h.Core.taskGame.arrayReserveEnemyAttack.Count;
				enemy.Move(h.Core);
				shots.Add(h.Core.taskGame.arrayReserveEnemyAttack.Count - before);
			}
			return shots;
		}

		[Fact]
		public void RankGivesMinOnTheFirstLoopAndMaxFromTheEighth()
		{
			TaskGame game = new TaskGame();
			game.ResetLoop();
			Assert.Equal(32, game.Rank(32, 64));
			Assert.Equal(4.0f, game.Rank(4.0f, 6.0f));
			game.IncrementLoop();
			Assert.Equal(36, game.Rank(32, 64));
			for (int i = 0; i < 6; i++)
			{
				game.IncrementLoop();
			}
			Assert.Equal(64, game.Rank(32, 64));
			Assert.Equal(6.0f, game.Rank(4.0f, 6.0f));
			game.IncrementLoop();
			Assert.Equal(64, game.Rank(32, 64));
		}

		/// <summary>
		/// The boss's third phase fires the same volley in its second cycle as in its first: p3_1
		/// is re-armed as it was set up, like its mirror p3_2.
		/// </summary>
		[Fact]
		public void BossRearmsItsThirdPhaseAsItWasSetUp()
		{
			using (Harness h = new Harness())
			{
				h.ToGame(Harness.Quiet);
				GameObjectEnemy_Boss boss = (GameObjectEnemy_Boss)h.Core.taskGame.gameObjectCacheEnemy_Boss.Get();
				boss.Initialize(h.Core, 0);
				List<int> shots = ShotsPerMove(h, boss, 2100);
				// Move 60 ends the fade-in and is frame 0 of a 1141-frame cycle; p3 fires first at
				// frame 840, eight shots from each of p3_1 and p3_2 on the first loop.
				Assert.Equal(16, shots[59 + 840]);
				Assert.Equal(16, shots[59 + 1141 + 840]);
			}
		}

		[Fact]
		public void WaitingBulletHitsNothing()
		{
			using (Harness h = new Harness())
			{
				GameObjectPlayer player = new GameObjectPlayer();
				GameObjectAttack shot = h.Shot(player.position, 2, 0.0f);
				Assert.False(shot.CollisionCheck(h.Core, player));
				shot.Move(h.Core);
				shot.Move(h.Core);
				Assert.True(shot.CollisionCheck(h.Core, player));
			}
		}

		/// <summary>
		/// The second impact fires the same volley after its patterns are re-armed as before: the
		/// divides stay scaled by rank.
		/// </summary>
		[Fact]
		public void SecondImpactRearmsItsAttacksScaledByRank()
		{
			using (Harness h = new Harness())
			{
				h.ToGame(Harness.Quiet);
				GameObjectEnemy_Impact2 enemy = (GameObjectEnemy_Impact2)h.Core.taskGame.gameObjectCacheEnemy_Impact2.Get();
				enemy.Initialize(h.Core, 0);
				List<int> shots = ShotsPerMove(h, enemy, 300);
				// Move 60 is frame 0 of a 181-frame cycle; both patterns fire on its frame 0, one
				// and two shots on the first loop.
				Assert.Equal(3, shots[59]);
				Assert.Equal(3, shots[59 + 181]);
			}
		}

		[Fact]
		public void QueuedEnemyShotsGoToTheWorkerListsWithTheFewestItems()
		{
			using (Harness h = new Harness())
			{
				h.ToGame(Harness.Quiet);
				h.Core.taskGame.arrayEnemyAttack[1].Add(new GameObjectAttack());
				for (int i = 0; i < 7; i++)
				{
					h.Core.taskGame.arrayReserveEnemyAttack.Add(h.Shot(Vector3.Zero, 1000, 0.0f));
				}
				h.Step();
				Assert.All(h.Core.taskGame.arrayEnemyAttack, list => Assert.Equal(2, list.Count));
			}
		}

		/// <summary>
		/// An exit asked for during a fade-in fades out from the darkness reached, not from clear.
		/// </summary>
		[Fact]
		public void ExitDuringAFadeInFadesOutFromWhereItIs()
		{
			using (Harness h = new Harness())
			{
				h.Steps(20);
				float reached = h.Core.taskManager.GetFadeParam();
				GamePad.SetState(PlayerIndex.One, Pads.State(InputButton.A));
				h.Step();
				Assert.Equal(TaskManagerStatus.FadeOut, h.Core.taskManager.GetStatus());
				Assert.InRange(h.Core.taskManager.GetFadeParam(), reached, reached + 2 / 60f);
			}
		}

		/// <summary>
		/// Fade frames lowered below the count reached end a fade-in, and end a fade-out with the
		/// switch to the next task.
		/// </summary>
		[Fact]
		public void LoweringTheFadeFramesMidFadeEndsTheFade()
		{
			using (Harness h = new Harness())
			{
				h.Steps(40);
				h.Core.taskManager.SetFadeFrame(20);
				h.Step();
				Assert.Equal(TaskManagerStatus.None, h.Core.taskManager.GetStatus());

				h.Core.taskManager.SetFadeFrame(60);
				h.Press(InputButton.A);
				h.Steps(40);
				h.Core.taskManager.SetFadeFrame(20);
				h.Step();
				Assert.IsType<TaskTitle>(h.Current);
				Assert.Equal(TaskManagerStatus.FadeIn, h.Core.taskManager.GetStatus());
			}
		}

		/// <summary>
		/// A blank or unknown script line is skipped, and WaitFrame,0 holds one frame like
		/// WaitFrame,1.
		/// </summary>
		[Fact]
		public void ScenarioSkipsUnknownLinesAndAZeroWaitHoldsOneFrame()
		{
			using (Harness h = new Harness())
			{
				h.ToGame(Harness.Quiet);
				h.Core.xmlScenario = new List<string> { "", "Wait,5", "WaitFrame,0", "AudioPlay,bgm_stage" };
				Scenario scenario = new Scenario();
				Task<ScenarioReturnVal> first = Task.Run(() => scenario.Update(h.Core));
				Assert.True(first.Wait(5000));
				Assert.Equal(ScenarioReturnVal.Continue, first.Result);
				Assert.Equal(ScenarioReturnVal.Finish, scenario.Update(h.Core));
			}
		}

		/// <summary>
		/// The small enemies' effect clock runs on the frame's elapsed game time.
		/// </summary>
		[Fact]
		public void EnemyEffectTimeFollowsTheElapsedGameTime()
		{
			using (Harness h = new Harness())
			{
				h.ToGame(Harness.Quiet);
				GameObjectEnemy_ID0001 enemy = (GameObjectEnemy_ID0001)h.Core.taskGame.gameObjectCacheEnemy_ID0001.Get();
				enemy.Initialize(h.Core, 0);
				h.Core.taskGame.arrayReserveEnemy.Add(enemy);
				h.Steps(31);
				Assert.Equal(30 / 60.0f, Harness.Get<float>(enemy, "effectTime"), 4);
			}
		}

		[Fact]
		public void VibrationStopsWhenItsFramesRunOut()
		{
			InputManager input = new InputManager();
			input.Initialize(PlayerIndex.Three);
			input.Vibration(0.25f, 0.5f, 2);
			input.Update();
			Assert.Equal(new Vector2(0.25f, 0.5f), GamePad.Vibration[2]);
			input.Update();
			Assert.Equal(new Vector2(0.0f, 0.0f), GamePad.Vibration[2]);
		}

		/// <summary>
		/// Headings run from 0 along +X through 90 along +Y; coincident points give -1.
		/// </summary>
		[Fact]
		public void DirectionCoversEveryQuadrant()
		{
			Assert.Equal(45.0f, GameObjectManager.Direction(Vector3.Zero, new Vector3(1, 1, 0)), 3);
			Assert.Equal(135.0f, GameObjectManager.Direction(Vector3.Zero, new Vector3(-1, 1, 0)), 3);
			Assert.Equal(225.0f, GameObjectManager.Direction(Vector3.Zero, new Vector3(-1, -1, 0)), 3);
			Assert.Equal(315.0f, GameObjectManager.Direction(Vector3.Zero, new Vector3(1, -1, 0)), 3);
			Assert.Equal(270.0f, GameObjectManager.Direction(Vector3.Zero, new Vector3(0, -1, 0)));
			Assert.Equal(-1.0f, GameObjectManager.Direction(Vector3.Zero, Vector3.Zero));
		}
	}
}
