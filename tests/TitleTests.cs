/*
 * Tests of the title menu, each driving a fresh Harness to the title with ToTitle and pressing pad
 * One one frame at a time. Each test then checks what Press returns, which task is current,
 * private TaskGame fields read by reflection, or the text drawn in the last frame.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using SymphonyEngine;
using Xunit;

namespace CrescendoSymphony.Tests
{
	public class TitleTests
	{
		[Fact]
		public void DownAndUpMoveTheCursorAndExitQuits()
		{
			using (Harness h = new Harness())
			{
				h.ToTitle();
				// Four Downs, an Up and a Down end where A returns Exit. StartTests reaches EXIT
				// with three Downs, so Down on the last item must leave the cursor there.
				foreach (InputButton button in new[] { InputButton.Down, InputButton.Down, InputButton.Down, InputButton.Down, InputButton.Up, InputButton.Down })
				{
					Assert.Equal(GameCoreReturnVal.None, h.Press(button));
				}
				Assert.Equal(GameCoreReturnVal.Exit, h.Press(InputButton.A));
			}
		}

		[Fact]
		public void GameStartResetsScoreAndLoopAndGoesToTheOpening()
		{
			using (Harness h = new Harness())
			{
				h.ToTitle();
				h.Core.taskGame.IncrementLoop();
				// Score and loop are set away from zero first so that GAME START resetting them to
				// zero can be seen.
				Harness.Set(h.Core.taskGame, "score", 1234);
				h.Press(InputButton.A);
				h.Settle();
				Assert.IsType<TaskOpening>(h.Current);
				Assert.Equal(0, Harness.Get<int>(h.Core.taskGame, "score"));
				Assert.Equal(0, Harness.Get<int>(h.Core.taskGame, "loop"));
			}
		}

		[Fact]
		public void InstructionShowsItsScreenAndABringsTheTitleBack()
		{
			using (Harness h = new Harness())
			{
				h.ToTitle();
				// One Down from GAME START selects the second item, the instruction screen.
				h.Press(InputButton.Down);
				h.Press(InputButton.A);
				h.Settle();
				Assert.IsType<TaskInstruction>(h.Current);
				h.Press(InputButton.A);
				h.Settle();
				Assert.IsType<TaskTitle>(h.Current);
			}
		}

		/// <summary>
		/// CREDIT shows the credits panel in place of the menu; the panel takes no menu input, and
		/// up or down closes it.
		/// </summary>
		[Fact]
		public void CreditShowsThePanelThatUpOrDownCloses()
		{
			using (Harness h = new Harness())
			{
				h.ToTitle();
				h.Press(InputButton.Down);
				h.Press(InputButton.Down);
				// A second pass reopens the panel with A, so closing it must leave the cursor on
				// CREDIT.
				foreach (InputButton close in new[] { InputButton.Down, InputButton.Up })
				{
					h.Press(InputButton.A);
					Assert.Contains("GAME DESIGN/PROGRAM", h.ScreenText());
					Assert.DoesNotContain("GAME START", h.ScreenText());

					// A and Left on the open panel must neither exit nor start a fade.
					Assert.Equal(GameCoreReturnVal.None, h.Press(InputButton.A));
					h.Press(InputButton.Left);
					Assert.Equal(TaskManagerStatus.None, h.Core.taskManager.GetStatus());
					Assert.Contains("GAME DESIGN/PROGRAM", h.ScreenText());

					// ScreenText reads only the frame drawn since the last clear, which here is
					// Press's release frame.
					h.Press(close);
					Assert.Contains("GAME START", h.ScreenText());
					Assert.DoesNotContain("GAME DESIGN/PROGRAM", h.ScreenText());
				}
			}
		}

		/// <summary>
		/// In trial mode X shows the marketplace to the current player when that player is signed
		/// in (the title then shows the hint), and does nothing when nobody is.
		/// </summary>
		[Fact]
		public void TrialXShowsTheMarketplaceOnlyToASignedInPlayer()
		{
			using (Harness h = new Harness())
			{
				h.ToTitle();
				// Harness.Reset turned trial mode on and signed everyone out, so this X comes from
				// nobody signed in.
				h.Press(InputButton.X);
				Assert.Null(Guide.MarketplaceShownTo);
				Assert.DoesNotContain("Show Marketplace", h.ScreenText());

				Gamer.SignedInGamers.Add(new SignedInGamer(PlayerIndex.One));
				h.Press(InputButton.X);
				Assert.Equal(PlayerIndex.One, Guide.MarketplaceShownTo);
				Assert.Contains("X Button : Show Marketplace", h.ScreenText());
				Assert.IsType<TaskTitle>(h.Current);
			}
		}
	}
}
