using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace SymphonyEngine
{
	/// <summary>
	/// Class-Definition of DrawManager
	/// </summary>
	public class DrawManager
	{
		// Every 2D call places things on a 1280x720 layout, converted to the device's clip space.
		const float screenWidth		= 1280.0f;
		const float screenHeight	= 720.0f;

		// The ASCII font sheet is a 16x16 grid of glyph cells, one cell per character code.
		const int fontGrid			= 16;

		VertexDeclaration			vertexDeclaration;
		VertexPositionColorTexture[] vertices = new VertexPositionColorTexture[4];

		public DrawManager(GraphicsDeviceManager graphics)
		{
			vertexDeclaration = new VertexDeclaration(graphics.GraphicsDevice, VertexPositionColorTexture.VertexElements);
		}

		/// <summary>
		/// Draws the texture rectangle (u, v, uw, vh), in texels, over the screen rectangle
		/// (x, y, w, h); the attribute mirrors it left to right, top to bottom, or both.
		/// </summary>
		public void DrawSprite2D(GraphicsDeviceManager graphics, ContentManager content, Effect effect, Texture2D texture, int x, int y, int w, int h, int u, int v, int uw, int vh, Color color, SpriteAttribute spriteAttribute)
		{
			float left		= (float)u / texture.Width;
			float top		= (float)v / texture.Height;
			float right		= (float)(u + uw) / texture.Width;
			float bottom	= (float)(v + vh) / texture.Height;

			if (spriteAttribute == SpriteAttribute.HorizontalReverse || spriteAttribute == SpriteAttribute.AllReverse)
			{
				float swap = left;
				left = right;
				right = swap;
			}
			if (spriteAttribute == SpriteAttribute.VerticalReverse || spriteAttribute == SpriteAttribute.AllReverse)
			{
				float swap = top;
				top = bottom;
				bottom = swap;
			}

			effect.Parameters["base_Tex"].SetValue(texture);
			DrawQuad(graphics, effect, x, y, w, h, left, top, right, bottom, color, color);
		}

		/// <summary>
		/// Draws a w x h glyph per character from the ASCII font sheet, each w + spacing to the
		/// right of the last; the top corners take upper and the bottom corners lower.
		/// </summary>
		public void DrawText(GraphicsDeviceManager graphics, ContentManager content, Effect effect, Texture2D font, int x, int y, int w, int h, int spacing, Color upper, Color lower, string text)
		{
			float cellWidth		= 1.0f / fontGrid;
			float cellHeight	= 1.0f / fontGrid;

			effect.Parameters["base_Tex"].SetValue(font);
			for (int i = 0; i < text.Length; i++)
			{
				float left	= (text[i] % fontGrid) * cellWidth;
				float top	= (text[i] / fontGrid) * cellHeight;
				DrawQuad(graphics, effect, x + i * (w + spacing), y, w, h, left, top, left + cellWidth, top + cellHeight, upper, lower);
			}
		}

		/// <summary>
		/// Places and colours glyphs as the ASCII DrawText does, each taken from the dictionary:
		/// w x h texels at (textureU, textureV) of fonts[textureID]. A character the dictionary
		/// lacks draws nothing and keeps its place.
		/// </summary>
		public void DrawText(GraphicsDeviceManager graphics, ContentManager content, Effect effect, Texture2D[] fonts, FontDictionary fontDictionary, int x, int y, int w, int h, int spacing, Color upper, Color lower, string text)
		{
			FontDictionaryData fontDictionaryData;
			for (int i = 0; i < text.Length; i++)
			{
				fontDictionary.GetFontDictionaryData(text[i].ToString(), out fontDictionaryData);
				if (fontDictionaryData.textureID == -1)
				{
					continue;
				}

				Texture2D font = fonts[fontDictionaryData.textureID];
				float left	= (float)fontDictionaryData.textureU / font.Width;
				float top	= (float)fontDictionaryData.textureV / font.Height;
				effect.Parameters["base_Tex"].SetValue(font);
				DrawQuad(graphics, effect, x + i * (w + spacing), y, w, h, left, top, left + (float)w / font.Width, top + (float)h / font.Height, upper, lower);
			}
		}

		/// <summary>
		/// Covers the whole screen in the colour.
		/// </summary>
		public void DrawFade(GraphicsDeviceManager graphics, ContentManager content, Effect effect, Color color)
		{
			DrawQuad(graphics, effect, 0, 0, screenWidth, screenHeight, 0.0f, 0.0f, 1.0f, 1.0f, color, color);
		}

		/// <summary>
		/// Draws the back over the whole w x h, then the filled part, rate x w wide, from the left
		/// edge for Left or from the right edge for Right.
		/// </summary>
		public void DrawGauge(GraphicsDeviceManager graphics, ContentManager content, Effect effect, int x, int y, int w, int h, float rate, Color fillUpper, Color fillLower, Color backUpper, Color backLower, GaugeAttribute gaugeAttribute)
		{
			DrawQuad(graphics, effect, x, y, w, h, 0.0f, 0.0f, 1.0f, 1.0f, backUpper, backLower);

			float fillWidth = w * rate;
			float fillX = (gaugeAttribute == GaugeAttribute.Left) ? x : x + w - fillWidth;
			DrawQuad(graphics, effect, fillX, y, fillWidth, h, 0.0f, 0.0f, 1.0f, 1.0f, fillUpper, fillLower);
		}

		/// <summary>
		/// Draws each mesh of the model with the effect and the technique its caller chose.
		/// </summary>
		public void DrawModel(GraphicsDeviceManager graphics, ContentManager content, Effect effect, Model model)
		{
			foreach (ModelMesh mesh in model.Meshes)
			{
				foreach (ModelMeshPart part in mesh.MeshParts)
				{
					part.Effect = effect;
				}
				mesh.Draw();
			}
		}

		/// <summary>
		/// One quad over the layout rectangle as a triangle strip: top left, top right, bottom
		/// left, bottom right, through the effect's current technique and passes.
		/// </summary>
		private void DrawQuad(GraphicsDeviceManager graphics, Effect effect, float x, float y, float w, float h, float left, float top, float right, float bottom, Color upper, Color lower)
		{
			float x0 = x / screenWidth * 2.0f - 1.0f;
			float x1 = (x + w) / screenWidth * 2.0f - 1.0f;
			float y0 = 1.0f - y / screenHeight * 2.0f;
			float y1 = 1.0f - (y + h) / screenHeight * 2.0f;

			vertices[0] = new VertexPositionColorTexture(new Vector3(x0, y0, 0.0f), upper, new Vector2(left, top));
			vertices[1] = new VertexPositionColorTexture(new Vector3(x1, y0, 0.0f), upper, new Vector2(right, top));
			vertices[2] = new VertexPositionColorTexture(new Vector3(x0, y1, 0.0f), lower, new Vector2(left, bottom));
			vertices[3] = new VertexPositionColorTexture(new Vector3(x1, y1, 0.0f), lower, new Vector2(right, bottom));

			GraphicsDevice device = graphics.GraphicsDevice;
			device.VertexDeclaration = vertexDeclaration;
			effect.Begin();
			foreach (EffectPass pass in effect.CurrentTechnique.Passes)
			{
				pass.Begin();
				device.DrawUserPrimitives(PrimitiveType.TriangleStrip, vertices, 0, 2);
				pass.End();
			}
			effect.End();
		}
	}
}
