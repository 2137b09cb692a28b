/*
 * Scrolling text list inside a framed window. It tracks the cursor row within the visible window
 * (select) and the index of the first visible item (display); their sum is the chosen item. A Size
 * message must arrive before drawing or input, because it sets the cursor's nine-slice columns and
 * how many 36-pixel rows fit. Input codes move the cursor or scroll, and confirm or cancel; each
 * reports back through Command and Sound messages.
 */
using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

using System.Collections.Generic;
using System.Linq;

namespace SymphonyEngine {
	public class UserInterfaceList : UserInterfaceBase {
        public enum TextMode {
            Normal,
            FontDictionary
        };

        TextMode textMode;

		List<string> item = new List<string>();

		/// <summary>
		/// Nine-slice grid for the cursor: x and y are screen edges, t holds texture edges 0, 16,
		/// 48 and 64, giving 16-pixel corners around a stretched middle.
		/// </summary>
		float[] x = new float[4];
		float[] y = new float[4];
		float[] t = new float[4];

		int select;
		int display;
		int displayMax;

		public UserInterfaceList() {
			t[0] = 0;
			t[1] = 16;
			t[2] = 48;
			t[3] = 64;
			return;
		}

		public override void Update(GameTime gameTime, GraphicsDeviceManager graphics, ContentManager content, SoundBank soundBank, GameCore gameCore) {
			return;
		}

		public override void Draw(GameTime gameTime, GraphicsDeviceManager graphics, ContentManager content, SoundBank soundBank, GameCore gameCore) {
			DrawFrame(gameTime, graphics, content, soundBank, gameCore);

			int tx = left + 20;
			int ty = top + 20 + 2;
			// Draws at most displayMax rows starting at display, stopping early at the end of the
			// list.
			for (int n = display; n < display + displayMax; n++) {
				if (n == item.Count) {
					break;
				}

				// The cursor is drawn only on the selected row, and only while the list is active.
				if (n == select + display && (status & UserInterfaceStatus.Active) != 0) {
					// The cursor is 48 pixels tall, starting 8 pixels above the text, with a
					// 16-pixel middle band.
					y[0] = ty - 2 - 6;
					y[1] = y[0] + 16;
					y[2] = y[0] + 32 + 4 + 12 - 16;
					y[3] = y[0] + 32 + 4 + 12;
					for (int v = 0; v < 3; v++) {
						for (int u = 0; u < 3; u++) {
							gameCore.drawManager.DrawSprite2D(graphics, content, gameCore.effectSprite2D, gameCore.textureUserinterfaceCursor,
								(int)x[u], (int)y[v], (int)x[u + 1] - (int)x[u], (int)y[v + 1] - (int)y[v],
								(int)t[u], (int)t[v], (int)t[u + 1] - (int)t[u], (int)t[v + 1] - (int)t[v],
								Color.White, SpriteAttribute.None);
						}
					}
				}

				if (textMode == TextMode.Normal) {
					gameCore.drawManager.DrawText(graphics, content, gameCore.effectSprite2D, gameCore.textureFont,
						tx, ty, 20, 32, -4,
						Color.White, Color.White, item[n]);
				} else if (textMode == TextMode.FontDictionary) {
					gameCore.drawManager.DrawText(graphics, content, gameCore.effectSprite2D, gameCore.textureFontJpSet, gameCore.fontDictionary,
						tx, ty, 32, 32, 0,
						Color.White, Color.White, item[n]);
				}

				// The 36-pixel row pitch matches the divisor used for displayMax.
				ty += 36;
			}

			return;
		}

		public override void Message(UserInterfaceMessage message, UserInterfaceBase userinterface, int param1, int param2) {
			bool moveFlag = false;

			base.Message(message, userinterface, param1, param2);

			if (message == UserInterfaceMessage.Size) {
				x[0] = left + 8;
				x[1] = left + 8 + 16;
				x[2] = right - 8 - 16;
				x[3] = right - 8;
				// E.g. a height of 220 gives (220 - 40) / 36 = 5 visible rows.
				displayMax = (bottom - top - 40) / 36;
			} else if (message == UserInterfaceMessage.Input) {
				// Code 4 confirms with the absolute index, and 5 sends command 1 as a cancel; 0
				// and 1 move up and down.
				if (param1 == 4) {
					SendMessage(UserInterfaceMessage.Command, (int)ListCommand.Selected, select + display);
					SendMessage(UserInterfaceMessage.Sound, 1, 0);
				} else if (param1 == 5) {
					SendMessage(UserInterfaceMessage.Command, 1, 0);
					SendMessage(UserInterfaceMessage.Sound, 1, 1);
				} else if (item.Count <= displayMax) {
					if (param1 == 0) {
						if (select > 0) {
							select--;
							moveFlag = true;
						}
					} else if (param1 == 1) {
						if (select < item.Count - 1) {
							select++;
							moveFlag = true;
						}
					}
				} else {
					if (param1 == 0) {
						if (select > 0) {
							select--;
							moveFlag = true;
						} else if (display > 0) {
							display--;
							moveFlag = true;
						}
					} else if (param1 == 1) {
						if (select < displayMax - 1) {
							select++;
							moveFlag = true;
						} else if (display < item.Count - displayMax) {
							display++;
							moveFlag = true;
						}
					}
				}
				if (moveFlag) {
					// Command 2 reports the new absolute index after any move.
					SendMessage(UserInterfaceMessage.Command, 2, select + display);
					SendMessage(UserInterfaceMessage.Sound, 1, 2);
				}
			}
			return;
		}

		/// <summary>
		/// Resets the cursor and scroll position, but keeps the text mode and displayMax.
		/// </summary>
		public void Clear() {
			item.Clear();
			select = 0;
			display = 0;
			return;
		}

		public void Put(string item) {
			this.item.Add(item);
			return;
		}

        public void SetTextMode(TextMode textMode) {
            this.textMode = textMode;
        }

        public int GetSelect() {
            return select + display;
        }
	}
}
