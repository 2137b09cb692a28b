/*
 * Runs the stage-clear screen. SetScore stores the three numbers that Draw shows over a
 * full-screen image. Start clears the exit flag and binds input to the current player. Update then
 * polls input and, once A or Start is pressed, advances the game loop, picks the next task and
 * returns ExitTask once. Draw also darkens the screen while the task manager is fading.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;

namespace SymphonyEngine
{
    /// <summary>
    /// クリアのタスククラスです。
    /// </summary>
    public class TaskClear : TaskBase
    {
        public InputManager inputManager = new InputManager();          // インプットマネージャ。

        /// <summary>
        /// This flag makes the confirm press act only once per visit; only Start clears it.
        /// </summary>
        private bool isExit;            // 終了フラグ。
        /// <summary>
        /// These scores are set by SetScore and drawn as eight-digit numbers; they keep their
        /// values until the next call.
        /// </summary>
        private int lifeBonus;          // ボーナス。
        private int specialAttackBonus; // ボーナス。
        private int totalScore;         // 合計スコア。

        /// <summary>
        /// colorFontUpper and colorFontLower are not used; Draw passes White and DarkGray.
        /// </summary>
        private Color colorFontUpper = new Color(0x00, 0x00, 0xff, 0xff);    // フォント色。
        private Color colorFontLower = new Color(0xff, 0xff, 0xff, 0xff);    // フォント色。

        /// <summary>
        /// ジャンプ中に呼び出される開始処理です。
        /// </summary>
        /// <param name="graphics">GraphicsDeviceManagerのインスタンス。</param>
        /// <param name="content">ContentManagerのインスタンス。</param>
        /// <param name="soundBank">サウンドバンクのインスタンス。</param>
        /// <param name="gameCore">ゲーム全体を管理するゲームコアクラスのインスタンス。</param>
        public void Start(GraphicsDeviceManager graphics, ContentManager content, SoundBank soundBank, GameCore gameCore)
        {
            // 各属性を初期化。
            isExit = false;

            // インプットマネージャを初期化。
            inputManager.Initialize(gameCore.currentPlayerIndex);
        }

        /// <summary>
        /// ジャンプ中に呼び出される終了処理です。
        /// </summary>
        /// <param name="graphics">GraphicsDeviceManagerのインスタンス。</param>
        /// <param name="content">ContentManagerのインスタンス。</param>
        /// <param name="soundBank">サウンドバンクのインスタンス。</param>
        /// <param name="gameCore">ゲーム全体を管理するゲームコアクラスのインスタンス。</param>
        public void End(GraphicsDeviceManager graphics, ContentManager content, SoundBank soundBank, GameCore gameCore)
        {
        }

        /// <summary>
        /// ゲームの更新処理を行います。
        /// </summary>
        /// <param name="gameTime">スナップショットの経過時間。</param>
        /// <param name="graphics">GraphicsDeviceManagerのインスタンス。</param>
        /// <param name="content">ContentManagerのインスタンス。</param>
        /// <param name="soundBank">サウンドバンクのインスタンス。</param>
        /// <param name="gameCore">ゲーム全体を管理するゲームコアクラスのインスタンス。</param>
        /// <returns>タスク戻り値クラスのインスタンス。</returns>
        public TaskReturnVal Update(GameTime gameTime, GraphicsDeviceManager graphics, ContentManager content, SoundBank soundBank, GameCore gameCore)
        {
            // 入力デバイスからのインプットをサンプリングする。
            inputManager.Update();

            // ダッシュボードが表示されている場合は処理を中断する。
            if (Guide.IsVisible)
            {
                // Input is still sampled above, but it is not acted on while the Guide overlay is
                // shown.
                return TaskReturnVal.None;
            }

            // 終了していない場合は終了確認。
            if (!isExit)
            {
                // ボタンチェック。
                if (inputManager.GetStateDown(InputButton.A) || inputManager.GetStateDown(InputButton.Start))
                {
                    // 次の周回へ。
                    gameCore.taskGame.IncrementLoop();
                    // Setting the flag first stops later Update calls before the switch from
                    // advancing the loop again.
                    isExit = true;
                    // In trial mode the game returns to the title screen instead of starting the
                    // next loop.
                    if (Guide.IsTrialMode)
                    {
                        gameCore.taskManager.SetNextTask(gameCore.taskTitle);
                    }
                    else
                    {
                        gameCore.taskManager.SetNextTask(gameCore.taskGame);
                    }
                    return TaskReturnVal.ExitTask;
                }
            }

            // 継続。
            return TaskReturnVal.None;
        }

        /// <summary>
        /// ゲームの描画処理を行います。
        /// </summary>
        /// <param name="gameTime">スナップショットの経過時間。</param>
        /// <param name="graphics">GraphicsDeviceManagerのインスタンス。</param>
        /// <param name="content">ContentManagerのインスタンス。</param>
        /// <param name="soundBank">サウンドバンクのインスタンス。</param>
        /// <param name="gameCore">ゲーム全体を管理するゲームコアクラスのインスタンス。</param>
        public void Draw(GameTime gameTime, GraphicsDeviceManager graphics, ContentManager content, SoundBank soundBank, GameCore gameCore)
        {
            // クリア画面を表示。
            gameCore.drawManager.DrawSprite2D(graphics, content, gameCore.effectSprite2D, gameCore.textureClear, 0, 0, 1280, 720, 0, 0, 1024, 1024, Color.White, SpriteAttribute.None);
            // The 1024 × 1024 image region is stretched over the 1280 × 720 screen.
            const int MARGIN_RIGHT = 64;
            const int MARGIN_TOP = 36;

            // ボーナス表示。
            gameCore.drawManager.DrawText(graphics, content, gameCore.effectSprite2D, gameCore.textureFont, 1280 - MARGIN_RIGHT - 32 - 180, MARGIN_TOP + 250, 24, 32, -6, Color.White, Color.DarkGray, "LIFE BONUS");
            // The widths subtracted from the right edge are 18 pixels per character: LIFE BONUS is
            // 10 × 18 = 180, and eight digits take 144. This aligns every line's right end at 1280
            // − 64 − 32 = 1184. D8 pads with zeros, so 2500 shows as 00002500.
            gameCore.drawManager.DrawText(graphics, content, gameCore.effectSprite2D, gameCore.textureFont, 1280 - MARGIN_RIGHT - 32 - 144, MARGIN_TOP + 250 + 40, 24, 32, -6, Color.White, Color.DarkGray, lifeBonus.ToString("D8"));
            // SPECIAL ATTACK BONUS has 20 characters, so it uses 360 for the same alignment.
            gameCore.drawManager.DrawText(graphics, content, gameCore.effectSprite2D, gameCore.textureFont, 1280 - MARGIN_RIGHT - 32 - 360, MARGIN_TOP + 350, 24, 32, -6, Color.White, Color.DarkGray, "SPECIAL ATTACK BONUS");
            gameCore.drawManager.DrawText(graphics, content, gameCore.effectSprite2D, gameCore.textureFont, 1280 - MARGIN_RIGHT - 32 - 144, MARGIN_TOP + 350 + 40, 24, 32, -6, Color.White, Color.DarkGray, specialAttackBonus.ToString("D8"));
            // SCORE has 5 characters, so it uses 90.
            gameCore.drawManager.DrawText(graphics, content, gameCore.effectSprite2D, gameCore.textureFont, 1280 - MARGIN_RIGHT - 32 - 90, MARGIN_TOP + 500, 24, 32, -6, Color.White, Color.DarkGray, "SCORE");
            gameCore.drawManager.DrawText(graphics, content, gameCore.effectSprite2D, gameCore.textureFont, 1280 - MARGIN_RIGHT - 32 - 144, MARGIN_TOP + 500 + 40, 24, 32, -6, Color.White, Color.DarkGray, totalScore.ToString("D8"));

            // タスクマネージャのフェード値を画面描画へ反映する。
            if (gameCore.taskManager.GetStatus() != TaskManagerStatus.None)
            {
                // フェード値を取得する。
                byte fade = (byte)(gameCore.taskManager.GetFadeParam() * 255);

                // フェード処理を行う。
                gameCore.drawManager.DrawFade(graphics, content, gameCore.effectColor, new Color(0, 0, 0, fade));
            }
        }

        /// <summary>
        /// ゲームを終了します。
        /// </summary>
        public void OnExiting()
        {
        }

        /// <summary>
        /// スコアをセットします。
        /// </summary>
        /// <param name="lifeBonus">ボーナス。</param>
        /// <param name="specialAttackBonus">ボーナス。</param>
        /// <param name="totalScore">合計スコア。</param>
        public void SetScore(int lifeBonus, int specialAttackBonus, int totalScore)
        {
            // Only Draw reads these values; nothing here recalculates them.
            this.lifeBonus = lifeBonus;
            this.specialAttackBonus = specialAttackBonus;
            this.totalScore = totalScore;
        }
    }
}
