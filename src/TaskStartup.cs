using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Net;
using Microsoft.Xna.Framework.Media;
#if WINDOWS_PHONE
using Microsoft.Phone.Tasks;
#endif

namespace SymphonyEngine
{
	///////////////////////////////////////////////////
	// TaskStartup
	///////////////////////////////////////////////////
	public class TaskStartup : TaskBase
	{
		string stringPressAnyButton = @"PRESS ANY BUTTON";

		bool isExit;

		///////////////////////////////////////////////////
		// Start
		///////////////////////////////////////////////////	
		// 開始
		///////////////////////////////////////////////////
		public void Start(GraphicsDeviceManager graphics, ContentManager content, SoundBank soundBank, GameCore gameCore)
		{
			isExit = false;
		}

		///////////////////////////////////////////////////
		// End
		///////////////////////////////////////////////////	
		// 終了
		///////////////////////////////////////////////////
		public void End(GraphicsDeviceManager graphics, ContentManager content, SoundBank soundBank, GameCore gameCore)
		{

		}

		///////////////////////////////////////////////////
		// Update
		///////////////////////////////////////////////////	
		// 更新
		///////////////////////////////////////////////////
		public TaskReturnVal Update(GameTime gameTime, GraphicsDeviceManager graphics, ContentManager content, SoundBank soundBank, GameCore gameCore)
		{
			// 存在確認
			if (Guide.IsVisible)
			{
				return TaskReturnVal.None;
			}

#if !WINDOWS_PHONE
			if (!isExit)
			{
				// プレイヤー操作判定
				int playerIndex = InputManager.GetControlPlayerIndex();
				if ((int)PlayerIndex.One <= playerIndex && playerIndex <= (int)PlayerIndex.Four)
				{
					isExit = true;

					// プレイヤー記録
					gameCore.currentPlayerIndex = (PlayerIndex)playerIndex;

					// 次のタスクを設定
					gameCore.taskManager.SetNextTask(gameCore.taskTitle);

					// タスクを切り替え
					return TaskReturnVal.ExitTask;
				}
			}
#endif
			return TaskReturnVal.None;
		}

		///////////////////////////////////////////////////
		// Draw
		///////////////////////////////////////////////////	
		// 描画
		///////////////////////////////////////////////////
		public void Draw(GameTime gameTime, GraphicsDeviceManager graphics, ContentManager content, SoundBank soundBank, GameCore gameCore)
		{
			// スプライト描画
			gameCore.drawManager.DrawSprite2D(graphics, content, gameCore.effectSprite2D, gameCore.textureTitle, 0, 0, 1280, 720, 0, 0, 1024, 1024, Color.White, SpriteAttribute.None);

			// 文字描画
			gameCore.drawManager.DrawText(graphics, content, gameCore.effectSprite2D, gameCore.textureFont, 1280 / 2 - (stringPressAnyButton.Length * 16) / 2, 540, 20, 32, -4, Color.White, Color.White, stringPressAnyButton);

			// フェード
			if (gameCore.taskManager.GetStatus() != TaskManagerStatus.None)
			{
				byte alpha = (byte)(gameCore.taskManager.GetFadeParam() * 255.0f);
				gameCore.drawManager.DrawFade(graphics, content, gameCore.effectColor, new Color(0, 0, 0, alpha));
			}
		}

		///////////////////////////////////////////////////
		// OnExiting
		///////////////////////////////////////////////////	
		// 終了時通知
		///////////////////////////////////////////////////
		public void OnExiting()
		{

		}
	}
}
