using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using SymphonyEngine;
using Xunit;

namespace CrescendoSymphony.Tests
{
	public class StartTests
	{
		/// <summary>
		/// Game1 as Program runs it: the startup waits; a button on pad Two fades the startup out
		/// and the title in, and the title answers pad Two, whose EXIT ends the game.
		/// </summary>
		[Fact]
		public void PadTwoTakesTheStartupThroughTheFadesToTheTitleWhoseExitEndsTheGame()
		{
			Harness.Reset();
			using (Game1 game = new Game1())
			{
				bool exiting = false;
				game.Exiting += (sender, args) => exiting = true;
				game.RunOneFrame();
				GameCore core = Harness.Get<GameCore>(game, "gameCore");
				for (int i = 0; i < 200; i++)
				{
					game.RunOneFrame();
				}
				Assert.IsType<TaskStartup>(Harness.Get<TaskBase>(core.taskManager, "taskCurrent"));

				GamePad.SetState(PlayerIndex.Two, Pads.State(InputButton.A));
				game.RunOneFrame();
				GamePad.SetState(PlayerIndex.Two, new GamePadState());
				List<float> fade = new List<float>();
				do
				{
					game.RunOneFrame();
					fade.Add(core.taskManager.GetFadeParam());
				}
				while (core.taskManager.GetStatus() != TaskManagerStatus.None);

				int peak = fade.IndexOf(1.0f);
				Assert.True(peak > 0);
				Assert.Equal(fade.Take(peak + 1).OrderBy(f => f), fade.Take(peak + 1));
				Assert.Equal(fade.Skip(peak).OrderByDescending(f => f), fade.Skip(peak));
				Assert.Equal(0.0f, fade.Last());
				Assert.Equal(PlayerIndex.Two, core.currentPlayerIndex);
				Assert.IsType<TaskTitle>(Harness.Get<TaskBase>(core.taskManager, "taskCurrent"));

				foreach (InputButton button in new[] { InputButton.Down, InputButton.Down, InputButton.Down, InputButton.A })
				{
					GamePad.SetState(PlayerIndex.Two, Pads.State(button));
					game.RunOneFrame();
					GamePad.SetState(PlayerIndex.Two, new GamePadState());
					game.RunOneFrame();
				}
				Assert.True(exiting);
			}
		}

		/// <summary>
		/// An adapter with four-sample multisampling gets it at its top quality; one without it
		/// gets a device without multisampling.
		/// </summary>
		[Fact]
		public void MultisamplingIsAskedForOnlyWhereTheAdapterOffersIt()
		{
			using (Harness h = new Harness())
			{
				Assert.Equal(MultiSampleType.FourSamples, h.Device.PresentationParameters.MultiSampleType);
				Assert.Equal(0, h.Device.PresentationParameters.MultiSampleQuality);
			}
			GraphicsAdapter.SupportsFourSamples = false;
			try
			{
				using (Harness h = new Harness())
				{
					Assert.Equal(MultiSampleType.None, h.Device.PresentationParameters.MultiSampleType);
					Assert.Equal(0, h.Device.PresentationParameters.MultiSampleQuality);
				}
			}
			finally
			{
				GraphicsAdapter.SupportsFourSamples = true;
			}
		}
	}
}
