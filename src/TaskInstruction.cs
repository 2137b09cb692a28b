/*
 * Shows the instruction screen as a full-screen image and waits for A or Start to return to the
 * title task. Start clears the exit latch and binds input to the current player. Update polls
 * input every frame and, on the first press, makes the title the next task and reports ExitTask.
 * Draw paints the background and, whenever the task manager's status is not None, a black overlay
 * whose alpha follows the fade parameter.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;

namespace SymphonyEngine
{
    public class TaskInstruction : TaskBase
    {
        // 入力管理オブジェクト.
        public InputManager inputManager = new InputManager();

        /// <summary>
        /// Latches after the first press so that later frames during the fade return None instead
        /// of requesting another task switch.
        /// </summary>
        private bool isExit;

        // インストラクションフォントの上部と下部の色.
        private Color colorFontUpper = new Color(0, 0, 255, 255);

        private Color colorFontLower = new Color(255, 255, 255, 255);

        /// <summary>
        /// 開始処理を行います.
        /// </summary>
        public void Start(GraphicsDeviceManager graphics, ContentManager content, SoundBank soundBank, GameCore gameCore)
        {
            // タスクスタートフラグを解除する.
            isExit = false;

            // 入力管理オブジェクトを初期化する.
            inputManager.Initialize(gameCore.currentPlayerIndex);
        }

        /// <summary>
        /// 終了処理を行います.
        /// </summary>
        public void End(GraphicsDeviceManager graphics, ContentManager content, SoundBank soundBank, GameCore gameCore)
        {
        }

        /// <summary>
        /// 更新処理を行います.
        /// </summary>
        public TaskReturnVal Update(GameTime gameTime, GraphicsDeviceManager graphics, ContentManager content, SoundBank soundBank, GameCore gameCore)
        {
            // 入力管理オブジェクトを更新する.
            inputManager.Update();

            // システムのコントローラ接続ガイドを状態を表示しているなら、更新をストップさせます.
            if (Guide.IsVisible)
            {
                // Input is still updated above while the system guide is open, but nothing reacts
                // to it.
                return TaskReturnVal.None;
            }

            // インストラクションを終了していないなら、更新処理を行う.
            if (isExit == false)
            {
                // AボタンまたはStartボタンが押された場合.
                if (inputManager.GetStateDown(InputButton.A) || inputManager.GetStateDown(InputButton.Start))
                {
                    // インストラクションタスクを終了し、タイトルへ戻る.
                    isExit = true;
                    // Only queues the title task; the ExitTask result is what ends this task.
                    gameCore.taskManager.SetNextTask(gameCore.taskTitle);
                    return TaskReturnVal.ExitTask;
                }
            }

            // Returned while no button is pressed or after the exit has latched.
            return TaskReturnVal.None;
        }

        /// <summary>
        /// 描画処理を行います.
        /// </summary>
        public void Draw(GameTime gameTime, GraphicsDeviceManager graphics, ContentManager content, SoundBank soundBank, GameCore gameCore)
        {
            // バックグラウンドの描画.
            gameCore.drawManager.DrawSprite2D
            (
                graphics,
                content,
                gameCore.effectSprite2D,
                gameCore.textureInstruction,
                0,
                0,
                1280,
                720,
                0,
                0,
                1024,
                1024,
                Color.White,
                SpriteAttribute.None
            );

            // フェードの描画.
            if (gameCore.taskManager.GetStatus() != TaskManagerStatus.None)
            {
                // The fade parameter is scaled to a byte alpha, and the cast truncates; for
                // example, 0.5 gives 127.
                byte alpha = (byte)(gameCore.taskManager.GetFadeParam() * 255);

                gameCore.drawManager.DrawFade
                (
                    graphics,
                    content,
                    gameCore.effectColor,
                    new Color(0, 0, 0, alpha)
                );
            }
        }

        /// <summary>
        /// 終了時の処理を行います.
        /// </summary>
        public void OnExiting()
        {
        }
    }
}
