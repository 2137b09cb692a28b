using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework.Graphics;
using SymphonyEngine;
using Xunit;

namespace CrescendoSymphony.Tests
{
	public class ContentTests
	{
		[Fact]
		public void ShippedScenarioStartsItsMusicAndItsFirstWave()
		{
			using (Harness h = new Harness())
			{
				h.ToGame();
				// Five frames after reaching the game are enough for the scenario's first wave to
				// reach the enemy list.
				h.Steps(5);
				Assert.True(Assert.Single(h.Cues("bgm_stage")).IsPlaying);
				Assert.NotEmpty(h.Core.taskGame.arrayEnemy);
				Assert.All(h.Core.taskGame.arrayEnemy.Cast<GameObjectBase>(), enemy => Assert.Contains(enemy.GetType().Name, new[] { "GameObjectEnemy_ID0000", "GameObjectEnemy_ID0001", "GameObjectEnemy_ID0002", "GameObjectEnemy_ID0003" }));
			}
		}

		[Fact]
		public void TextPanelInDictionaryModeDrawsFromTheDictionaryFont()
		{
			using (Harness h = new Harness())
			{
				UserInterfaceText text = new UserInterfaceText();
				text.SetRect(100, 100, 500, 300);
				text.SetTextMode(UserInterfaceText.TextMode.FontDictionary);
				text.Put("うえ");
				h.Device.Clear(Color.White);
				text.Draw(null, h.Graphics, h.Content, h.SoundBank, h.Core);

				// Only quads textured with the first dictionary sheet count as glyphs; anything
				// else the panel draws is left out.
				List<DrawnPrimitive> glyphs = h.Device.DrawnPrimitives.Where(d => d.Texture == h.Core.textureFontJp0).ToList();
				Assert.Equal(2, glyphs.Count);
				// う and え are at texels (64, 0) and (96, 0) of the 512x512 sheet.
				Assert.Equal(64 / 512f, Pads.Vertices(glyphs[0])[0].TextureCoordinate.X);
				Assert.Equal(96 / 512f, Pads.Vertices(glyphs[1])[0].TextureCoordinate.X);
				// Clip-space x is layout x / 640 - 1, so the first glyph's left edge at 120 gives
				// -0.8125, and the second, one 32-pixel cell on at 152, gives -0.7625.
				Assert.Equal(120 / 640f - 1, Pads.Vertices(glyphs[0])[0].Position.X, 4);
				Assert.Equal(152 / 640f - 1, Pads.Vertices(glyphs[1])[0].Position.X, 4);
			}
		}
	}
}
