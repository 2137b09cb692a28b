using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using SymphonyEngine;
using Xunit;

namespace CrescendoSymphony.Tests
{
	/// <summary>
	/// Reads the quads DrawManager left on the stand-in device: corners top left, top right, bottom
	/// left, bottom right, in clip space, on the 1280x720 layout.
	/// </summary>
	public class DrawManagerTests
	{
		/// <summary>
		/// Layout x 0..1280 maps to clip -1..1, and y 0..720 maps to 1..-1 because clip y points
		/// up; x = 320, y = 180 gives (-0.5, 0.5). Only corners 0 and 3 are checked, to four
		/// decimal places.
		/// </summary>
		static void AssertRect(DrawnPrimitive drawn, float x, float y, float w, float h)
		{
			VertexPositionColorTexture[] v = Pads.Vertices(drawn);
			Assert.Equal(x / 640 - 1, v[0].Position.X, 4);
			Assert.Equal(1 - y / 360, v[0].Position.Y, 4);
			Assert.Equal((x + w) / 640 - 1, v[3].Position.X, 4);
			Assert.Equal(1 - (y + h) / 360, v[3].Position.Y, 4);
		}

		/// <summary>
		/// With corners in top left, top right, bottom left, bottom right order, U runs left,
		/// right, left, right and V runs top, top, bottom, bottom; a mirrored sprite shows up as
		/// left greater than right.
		/// </summary>
		static void AssertUV(DrawnPrimitive drawn, float left, float top, float right, float bottom)
		{
			VertexPositionColorTexture[] v = Pads.Vertices(drawn);
			Assert.Equal(new[] { left, right, left, right }, v.Select(c => c.TextureCoordinate.X));
			Assert.Equal(new[] { top, top, bottom, bottom }, v.Select(c => c.TextureCoordinate.Y));
		}

		/// <summary>
		/// The upper colour sits on the two top corners and the lower on the two bottom ones,
		/// giving a vertical gradient.
		/// </summary>
		static void AssertColors(DrawnPrimitive drawn, Color upper, Color lower)
		{
			Assert.Equal(new[] { upper, upper, lower, lower }, Pads.Vertices(drawn).Select(c => c.Color));
		}

		[Fact]
		public void StartupTextIsCentredWithItsGlyphCellsAndColours()
		{
			using (Harness h = new Harness())
			{
				h.Step();
				List<DrawnPrimitive> glyphs = h.Device.DrawnPrimitives.Where(d => d.Texture == h.Core.textureFont).ToList();
				Assert.Equal("PRESS ANY BUTTON", h.ScreenText());
				for (int i = 0; i < glyphs.Count; i++)
				{
					char c = "PRESS ANY BUTTON"[i];
					// Glyph cells are 20 pixels wide but advance 16, so the 16 characters span 256
					// pixels and start at (1280 - 256) / 2 = 512.
					AssertRect(glyphs[i], 512 + i * 16, 540, 20, 32);
					// The ASCII sheet is a 16x16 grid indexed by character code: 'P' is 80, column
					// 0 and row 5, so its UV box is (0, 0.3125)-(0.0625, 0.375).
					AssertUV(glyphs[i], (c % 16) / 16f, (c / 16) / 16f, (c % 16 + 1) / 16f, (c / 16 + 1) / 16f);
					AssertColors(glyphs[i], Color.White, Color.White);
					Assert.Same(h.Core.effectSprite2D, glyphs[i].Effect);
				}
			}
		}

		[Fact]
		public void GaugeFillsFromTheLeftOrTheRightEdge()
		{
			using (Harness h = new Harness())
			{
				Color fillUpper = new Color(1, 2, 3, 255), fillLower = new Color(4, 5, 6, 255);
				foreach (GaugeAttribute side in new[] { GaugeAttribute.Left, GaugeAttribute.Right })
				{
					h.Device.Clear(Color.White);
					// A fill of 0.25 on a 400-pixel gauge is 100 pixels wide; a left gauge starts
					// it at x 100, and a right one ends it at the gauge's right edge, 500, so it
					// starts at 400.
					h.Core.drawManager.DrawGauge(h.Graphics, h.Content, h.Core.effectColor, 100, 50, 400, 12, 0.25f, fillUpper, fillLower, Color.White, Color.Gray, side);
					List<DrawnPrimitive> drawn = h.Device.DrawnPrimitives;
					Assert.Equal(2, drawn.Count);
					// The background quad comes first, over the full gauge rectangle, with its own
					// white-to-gray gradient.
					AssertRect(drawn[0], 100, 50, 400, 12);
					AssertColors(drawn[0], Color.White, Color.Gray);
					AssertRect(drawn[1], side == GaugeAttribute.Left ? 100 : 400, 50, 100, 12);
					AssertColors(drawn[1], fillUpper, fillLower);
					Assert.Same(h.Core.effectColor, drawn[1].Effect);
				}
			}
		}

		[Fact]
		public void SpriteSamplesItsTexelRectangleAndMirrorsIt()
		{
			using (Harness h = new Harness())
			{
				// texture_face is 128x128: texels (32, 16, 64, 32) are (0.25, 0.125)-(0.75, 0.375).
				Dictionary<SpriteAttribute, float[]> expected = new Dictionary<SpriteAttribute, float[]>
				{
					{ SpriteAttribute.None, new[] { 0.25f, 0.125f, 0.75f, 0.375f } },
					{ SpriteAttribute.HorizontalReverse, new[] { 0.75f, 0.125f, 0.25f, 0.375f } },
					{ SpriteAttribute.VerticalReverse, new[] { 0.25f, 0.375f, 0.75f, 0.125f } },
					{ SpriteAttribute.AllReverse, new[] { 0.75f, 0.375f, 0.25f, 0.125f } },
				};
				foreach (KeyValuePair<SpriteAttribute, float[]> uv in expected)
				{
					h.Device.Clear(Color.White);
					// The texel rectangle is x, y, width, height: 32, 16, 64, 32 ends at 96 and
					// 48, which over 128 gives 0.75 and 0.375.
					h.Core.drawManager.DrawSprite2D(h.Graphics, h.Content, h.Core.effectSprite2D, h.Core.textureFace, 10, 20, 96, 48, 32, 16, 64, 32, Color.Pink, uv.Key);
					DrawnPrimitive drawn = Assert.Single(h.Device.DrawnPrimitives);
					AssertRect(drawn, 10, 20, 96, 48);
					AssertUV(drawn, uv.Value[0], uv.Value[1], uv.Value[2], uv.Value[3]);
					AssertColors(drawn, Color.Pink, Color.Pink);
					Assert.Same(h.Core.textureFace, drawn.Texture);
				}
			}
		}

		[Fact]
		public void DictionaryTextDrawsKnownGlyphsAndKeepsThePlaceOfAnUnknownOne()
		{
			using (Harness h = new Harness())
			{
				h.Device.Clear(Color.White);
				h.Core.drawManager.DrawText(h.Graphics, h.Content, h.Core.effectSprite2D, h.Core.textureFontJpSet, h.Core.fontDictionary, 100, 200, 32, 32, 4, Color.White, Color.Gray, "あ?い");
				List<DrawnPrimitive> drawn = h.Device.DrawnPrimitives;
				Assert.Equal(2, drawn.Count);
				AssertRect(drawn[0], 100, 200, 32, 32);
				// The unknown '?' draws no quad but still takes its cell, so い lands two steps of
				// 32 + 4 = 36 pixels on, at x 172.
				AssertRect(drawn[1], 100 + 2 * 36, 200, 32, 32);
				// あ is at texels (0, 0) and い at (32, 0) of the 512x512 sheet.
				AssertUV(drawn[0], 0f, 0f, 1 / 16f, 1 / 16f);
				AssertUV(drawn[1], 1 / 16f, 0f, 2 / 16f, 1 / 16f);
				AssertColors(drawn[1], Color.White, Color.Gray);
				// Both glyphs come from sheet 0 although the whole sheet set is passed in.
				Assert.All(drawn, d => Assert.Same(h.Core.textureFontJp0, d.Texture));
			}
		}

		[Fact]
		public void FadeCoversTheWholeScreenInItsColour()
		{
			using (Harness h = new Harness())
			{
				// An alpha of 128 makes the full-screen quad roughly half transparent black.
				Color black = new Color(0, 0, 0, 128);
				h.Device.Clear(Color.White);
				h.Core.drawManager.DrawFade(h.Graphics, h.Content, h.Core.effectColor, black);
				DrawnPrimitive drawn = Assert.Single(h.Device.DrawnPrimitives);
				AssertRect(drawn, 0, 0, 1280, 720);
				AssertColors(drawn, black, black);
				Assert.Same(h.Core.effectColor, drawn.Effect);
				Assert.Same(h.Core.effectColor.CurrentTechnique, drawn.Technique);
			}
		}
	}
}
