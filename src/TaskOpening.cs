/*
 * Plays the opening: on its first active Update it requests the opening music, then scrolls a tall
 * image upward over 4800 frames under a fixed story overlay. A or Start, or the scroll reaching
 * its last frame, names the game task as next and returns ExitTask. The scroll keeps advancing
 * while the task manager fades out. End stops the audio and forces a garbage collection when the
 * task manager switches tasks.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace SymphonyEngine
{
    public class TaskOpening : TaskBase
    {
        public InputManager inputManager = new InputManager();
        public AudioManager audioManager = new AudioManager();

        /// <summary>
        /// The music request is made on the first Update that gets past the Guide check, not in
        /// Start.
        /// </summary>
        private bool firstProcess = true;
        private bool isExit;

        /// <summary>
        /// Scroll length in frames: 120 * 40 = 4800.
        /// </summary>
        private int frame = 120 * 40;
        private int frameCnt;

        private int textureY;
        private int textureWidth = 589;

        private Color colorFontUpper = new Color(0, 0, 255, 255);
        private Color colorFontLower = new Color(255, 255, 255, 255);

        //開始
        public void Start(GraphicsDeviceManager graphics, ContentManager content, SoundBank soundBank, GameCore gameCore)
        {
            //初期化
            firstProcess = true;
            // Start resets all progress, so the opening replays from the top each time this task
            // is started again.
            isExit = false;
            inputManager.Initialize(gameCore.currentPlayerIndex);
            audioManager.Initialize();

            frameCnt = 0;
            textureY = 0;
        }

        //終了
        public void End(GraphicsDeviceManager graphics, ContentManager content, SoundBank soundBank, GameCore gameCore)
        {
            audioManager.Stop(soundBank);
            // End runs at full darkness between this task and the next one's Start, so the forced
            // collection happens while nothing visible is changing.
            GC.Collect();
        }

        //更新
        public TaskReturnVal Update(GameTime gameTime, GraphicsDeviceManager graphics, ContentManager content, SoundBank soundBank, GameCore gameCore)
        {
            inputManager.Update();

            if (Guide.IsVisible)
            {
                return TaskReturnVal.None;
            }

            //オーディオ操作、初回のみ行う
            if (firstProcess)
            {
                firstProcess = false;

                audioManager.RequestPlay("bgm_opening");
            }

            //決定ボタンでフェードアウト開始
            if (!isExit)
            {
                // frameCnt stops at frame, so the automatic exit fires on the Update where the
                // count reaches 4800.
                if (inputManager.GetStateDown(InputButton.A) || inputManager.GetStateDown(InputButton.Start) || frameCnt == frame)
                {
                    isExit = true;
                    gameCore.taskManager.SetNextTask(gameCore.taskGame);
                    return TaskReturnVal.ExitTask;
                }
            }

            // Multiplying before dividing keeps integer precision: frameCnt 2400 gives 2400 * 1780
            // / 4800 = 890, then 890 * 2048 / 2500 = 729; the end value is 1458.
            textureY = (frameCnt * (1780) / frame);
            textureY = textureY * 2048 / 2500;
            if (frameCnt < frame)
            {
                frameCnt++;
            }
            
            //オーディオ再生、停止、更新
            audioManager.RequestExecute(soundBank);

            return TaskReturnVal.None;
        }

        //描画
        public void Draw(GameTime gameTime, GraphicsDeviceManager graphics, ContentManager content, SoundBank soundBank, GameCore gameCore)
        {
            // The source offset moves by textureY over a 589-tall band stretched to 1280x720, so a
            // rising textureY scrolls the image upward.
            gameCore.drawManager.DrawSprite2D(graphics, content, gameCore.effectSprite2D, gameCore.textureOpening, 0, 0, 1280, 720, 0, textureY, 1024, textureWidth, Color.White, SpriteAttribute.None);

            // Drawn after the scrolling image, so the story overlay sits on top of it.
            gameCore.drawManager.DrawSprite2D(graphics, content, gameCore.effectSprite2D, gameCore.textureOpeningStory, 0, 0, 1280, 720, 0, 0, 1024, 1024, Color.White, SpriteAttribute.None);

            //フェード描画
            if (gameCore.taskManager.GetStatus() != TaskManagerStatus.None)
            {
                byte alpha = (byte)(gameCore.taskManager.GetFadeParam() * 255);
                gameCore.drawManager.DrawFade(graphics, content, gameCore.effectColor, new Color(0, 0, 0, alpha));
            }
        }

        //終了時通知
        public void OnExiting()
        {
        }
    }
}
