/*
 * Shows the credits screen until A or Start is pressed, then asks the task manager for the title
 * task. Start resets the exit flag and binds input to the current player. Update polls input and
 * does nothing while the Guide overlay is shown. Draw paints the credit image and, while a task
 * switch is in progress, the fade overlay.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;

namespace SymphonyEngine {
	public class TaskCredit : TaskBase {
		public InputManager inputManager = new InputManager();
		private Color colorFontUpper = new Color(0, 0, 255, 255);
		private Color colorFontLower = new Color(255, 255, 255, 255);
		private bool isExit;

		public void Start(GraphicsDeviceManager graphics, ContentManager content, SoundBank soundBank, GameCore gameCore) {
			isExit = false;
			inputManager.Initialize(gameCore.currentPlayerIndex);
		}

		public void End(GraphicsDeviceManager graphics, ContentManager content, SoundBank soundBank, GameCore gameCore) {
		}

		public TaskReturnVal Update(GameTime gameTime, GraphicsDeviceManager graphics, ContentManager content, SoundBank soundBank, GameCore gameCore) {
			// Input is read before the Guide check, so its state stays current while the overlay
			// is open.
			inputManager.Update();
			if (Guide.IsVisible == true) {
				return TaskReturnVal.None;    // Guide表示時はパス
			}
			// Once set, isExit stops any further SetNextTask requests from this screen.
			if (isExit == false) {
				if (inputManager.GetStateDown(InputButton.A) || inputManager.GetStateDown(InputButton.Start)) {
					isExit = true;
					gameCore.taskManager.SetNextTask(gameCore.taskTitle);
					return TaskReturnVal.ExitTask;
				}
			}
			return TaskReturnVal.None;
		}

		public void Draw(GameTime gameTime, GraphicsDeviceManager graphics, ContentManager content, SoundBank soundBank, GameCore gameCore) {
			// A 1024×1024 region of the texture is stretched over the full 1280×720 screen.
			gameCore.drawManager.DrawSprite2D(graphics, content, gameCore.effectSprite2D, gameCore.textureCredit, 0, 0, 1280, 720, 0, 0, 1024, 1024, Color.White, SpriteAttribute.None);
			if (gameCore.taskManager.GetStatus() != TaskManagerStatus.None) {
				// The fade amount is scaled to a byte; for example 0.5 gives 127.5, which is
				// truncated to 127.
				byte fadeAlpha = (byte)(gameCore.taskManager.GetFadeParam() * 255.0f);
				gameCore.drawManager.DrawFade(graphics, content, gameCore.effectColor, new Color(0, 0, 0, fadeAlpha));
			}
		}

		public void OnExiting() {
		}
	}
}
