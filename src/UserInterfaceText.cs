/*
 * A UI panel that draws its frame followed by lines of text. It also turns Input messages into
 * Command and Sound messages. Lines are added with Put, removed with Clear, and drawn in either
 * the plain font or the dictionary-based font.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace SymphonyEngine {
	public class UserInterfaceText : UserInterfaceBase {
		public enum TextMode {
			Normal = 0,
			FontDictionary = 1,
		}

		private List<string> text = new List<string>();
		/// <summary>
		/// Defaults to Normal, the enum's 0 value.
		/// </summary>
		private TextMode textMode;

		public override void Update(GameTime gameTime, GraphicsDeviceManager graphics, ContentManager content, SoundBank soundBank, GameCore gameCore) {
		}

		public override void Draw(GameTime gameTime, GraphicsDeviceManager graphics, ContentManager content, SoundBank soundBank, GameCore gameCore) {
			DrawFrame(gameTime, graphics, content, soundBank, gameCore);
			// Text is inset 20 pixels, plus 2 more vertically, and each line is 36 pixels below
			// the last. With top 100, lines start at 122, 158, 194.
			int x = left + 20;
			int y = top + 20 + 2;
			for (int i = 0; i < text.Count; i++) {
				// Normal mode draws textureFont in 20×32 cells. FontDictionary mode draws
				// textureFontJpSet in 32×32 cells, looked up through fontDictionary.
				if (textMode == TextMode.Normal) {
					gameCore.drawManager.DrawText(graphics, content, gameCore.effectSprite2D, gameCore.textureFont,
						x, y, 20, 32,
						-4, Color.White, Color.White,
						text[i]);
				} else if (textMode == TextMode.FontDictionary) {
					gameCore.drawManager.DrawText(graphics, content, gameCore.effectSprite2D, gameCore.textureFontJpSet, gameCore.fontDictionary,
						x, y, 32, 32,
						0, Color.White, Color.White,
						text[i]);
				}
				y += 36;
			}
		}

		public override void Message(UserInterfaceMessage message, UserInterfaceBase userinterface, int param1, int param2) {
			// The base handles Size and Active first, so the frame grid and status stay current.
			base.Message(message, userinterface, param1, param2);
			if (message == UserInterfaceMessage.Input) {
				// A param1 of 0 sends Command 0 and Sound (0,0). A param1 of 1 sends Command 1 and
				// Sound (0,1). Both go to the owner and then to this panel, and other values send
				// nothing.
				if (param1 == 0) {
					SendMessage(UserInterfaceMessage.Command, 0, 0);
					SendMessage(UserInterfaceMessage.Sound, 0, 0);
				} else if (param1 == 1) {
					SendMessage(UserInterfaceMessage.Command, 1, 0);
					SendMessage(UserInterfaceMessage.Sound, 0, 1);
				}
			}
		}

		public void Clear() {
			text.Clear();
		}

		public void Put(string text) {
			this.text.Add(text);
		}

		public void SetTextMode(TextMode textMode) {
			this.textMode = textMode;
		}
	}
}
