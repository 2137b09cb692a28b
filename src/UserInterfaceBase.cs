/*
 * Base for UI panels. It keeps a rectangle and a status, sends each message to the owner and then
 * to itself, and draws a nine-slice frame. SetRect and SetStatus send Size and Status messages
 * only when a value actually changes. The Size message rebuilds the x and y grid that DrawFrame
 * reads, so the frame follows SetRect; writing left, top, right or bottom directly does not
 * rebuild the grid.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace SymphonyEngine {
	public abstract class UserInterfaceBase {
		/// <summary>
		/// x and y hold the four grid edges on screen. t holds the texture edges 0, 16, 48 and 64,
		/// which give 16-pixel corners and a 32-pixel middle.
		/// </summary>
		private float[] x = new float[4];
		private float[] y = new float[4];
		private float[] t = new float[4];

		public int left;
		public int top;
		public int right;
		public int bottom;
		public UserInterfaceStatus status;
		public UserInterfaceBase owner;

		public UserInterfaceBase() {
			// texture position
			t[0] = 0.0f;
			t[1] = 16.0f;
			t[2] = 48.0f;
			t[3] = 64.0f;
		}

		public abstract void Update(GameTime gameTime, GraphicsDeviceManager graphics, ContentManager content, SoundBank soundBank, GameCore gameCore);

		public abstract void Draw(GameTime gameTime, GraphicsDeviceManager graphics, ContentManager content, SoundBank soundBank, GameCore gameCore);

		public virtual void Message(UserInterfaceMessage message, UserInterfaceBase userinterface, int param1, int param2) {
			if (message == UserInterfaceMessage.Size) {
				// position x and y
				x[0] = left;
				x[1] = left + 16;
				x[2] = right - 16;
				x[3] = right;
				y[0] = top;
				y[1] = top + 16;
				y[2] = bottom - 16;
				y[3] = bottom;
			} else if (message == UserInterfaceMessage.Active) {
				if (param1 == 0) {
					// A param1 of 0 clears the Active flag, 1 sets it, and any other value is
					// ignored.
					SetStatus(status & ~(UserInterfaceStatus.Active));
				} else if (param1 == 1) {
					SetStatus(status | UserInterfaceStatus.Active);
				}
			}
		}

		public void SetOwner(UserInterfaceBase owner) {
			this.owner = owner;
		}

		public void SetStatus(UserInterfaceStatus status) {
			if (this.status != status) {
				this.status = status;
				SendMessage(UserInterfaceMessage.Status, 0, 0);
			}
		}

		public void SetRect(int left, int top, int right, int bottom) {
			if ((this.left != left) || (this.top != top) || (this.right != right) || (this.bottom != bottom)) {
				this.left = left;
				this.top = top;
				this.right = right;
				this.bottom = bottom;
				SendMessage(UserInterfaceMessage.Size, 0, 0);
			}
		}

		public void SendMessage(UserInterfaceMessage message, int param1, int param2) {
			// The owner sees the message before this panel handles it.
			if (owner != null) {
				owner.Message(message, this, param1, param2);
			}
			Message(message, this, param1, param2);
		}

		public void DrawFrame(GameTime gameTime, GraphicsDeviceManager graphics, ContentManager content, SoundBank soundBank, GameCore gameCore) {
			// Below 32 pixels the two 16-pixel corners would overlap, so no frame is drawn.
			if (((right - left) < 32) || ((bottom - top) < 32)) {
				return;
			}
			// Rows are i and columns are j. Corners keep their size, edge pieces stretch in one
			// direction and the center stretches in both.
			for (int i = 0; i < 3; i++) {
				for (int j = 0; j < 3; j++) {
					gameCore.drawManager.DrawSprite2D(graphics, content, gameCore.effectSprite2D, gameCore.textureUserinterfaceFrame,
						(int)x[j], (int)y[i], (int)x[j + 1] - (int)x[j], (int)y[i + 1] - (int)y[i],
						(int)t[j], (int)t[i], (int)t[j + 1] - (int)t[j], (int)t[i + 1] - (int)t[i],
						Color.White, SpriteAttribute.None);
				}
			}
		}
	}
}
