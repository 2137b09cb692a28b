/*
 * Shows the game-over screen and returns to the title when the player confirms. Update reads input
 * every frame, ignores it while the system Guide is open, and on the first A or Start press names
 * the title task as next and returns ExitTask so the task manager fades out. Draw layers the
 * background, the stored score and a black fade overlay whose alpha comes from the task manager's
 * fade state. SetScore supplies the score that Draw shows.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;

namespace SymphonyEngine
{
    public class TaskGameover : TaskBase
    {
        public InputManager inputManager = new InputManager();
        /// <summary>
        /// Set once the exit is requested, so presses during the fade-out do not call SetNextTask
        /// or return ExitTask again; Start clears it.
        /// </summary>
        private bool isExit;

        private Color colorFontUpper = new Color(0, 0, 255, 255);
        private Color colorFontLower = new Color(255, 255, 255, 255);

        private int resultScore;

        public void Start(GraphicsDeviceManager graphics, ContentManager content, SoundBank soundBank, GameCore gameCore)
        {
            isExit = false;
            inputManager.Initialize(gameCore.currentPlayerIndex);
        }

        public void End(GraphicsDeviceManager graphics, ContentManager content, SoundBank soundBank, GameCore gameCore)
        {
        }

        public TaskReturnVal Update(GameTime gameTime, GraphicsDeviceManager graphics, ContentManager content, SoundBank soundBank, GameCore gameCore)
        {
            inputManager.Update();

            // Input is updated before this check so button edges stay current, but nothing reacts
            // while the Guide overlay is open.
            if (Guide.IsVisible)
            {
                return TaskReturnVal.None;
            }

            if (!isExit)
            {
                if (inputManager.GetStateDown(InputButton.A) || inputManager.GetStateDown(InputButton.Start))
                {
                    isExit = true;
                    gameCore.taskManager.SetNextTask(gameCore.taskTitle);
                    return TaskReturnVal.ExitTask;
                }
            }

            return TaskReturnVal.None;
        }

        public void Draw(GameTime gameTime, GraphicsDeviceManager graphics, ContentManager content, SoundBank soundBank, GameCore gameCore)
        {
            //タイトル描画
            gameCore.drawManager.DrawSprite2D(graphics, content, gameCore.effectSprite2D, gameCore.textureGameover, 0, 0, 1280, 720, 0, 0, 1024, 1024, Color.White, SpriteAttribute.None);

            //右寄せ
            int textX = 1280 - 64 - 252;
            // The score sits at x = 1280 - 64 - 252 = 964 and y = 720 - 36 - 32 = 652, near the
            // bottom-right corner.
            int textY = 720 - 36 - 32;
            // D8 pads to eight digits, so a score of 1234 shows as "SCORE 00001234".
            gameCore.drawManager.DrawText(graphics, content, gameCore.effectSprite2D, gameCore.textureFont, textX, textY, 24, 32, -6, Color.White, Color.DarkGray, "SCORE " + resultScore.ToString("D8"));
            
            //フェード描画
            if(gameCore.taskManager.GetStatus() != TaskManagerStatus.None)
            {
                // The fade value runs from 0 to 1, so 0.5 gives (byte)127.5 = 127, a half-dark
                // overlay.
                byte alpha = (byte)(gameCore.taskManager.GetFadeParam() * 255);
                    gameCore.drawManager.DrawFade(graphics, content, gameCore.effectColor, new Color(0, 0, 0, alpha));
            }
        }

        public void OnExiting()
        {
        }

        /// <summary>
        /// Start does not reset this value, so the screen shows the last score set, or 0 if none
        /// was set.
        /// </summary>
        public void SetScore(int resultScore)
        {
            this.resultScore = resultScore;
        }
    }
}
