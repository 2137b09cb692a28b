/*
 * Runs the title screen: a four-item menu list and a scrolling credits text, both driven by
 * UserInterfaceManager, plus a trial-mode marketplace prompt. Start builds both elements, routes
 * their messages to Message through a UserInterfaceBridge, and activates the list. Message only
 * records the chosen menu index in uiCommand and toggles visibility. The next Update acts on that
 * index by switching task, showing the credits or exiting the app, then updates the UI and
 * executes queued sound requests. Draw paints the background, the UI, the trial prompt and the
 * fade overlay in that order.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace SymphonyEngine
{
    public class TaskTitle : TaskBase
    {
        // 入力管理オブジェクト.
        public InputManager inputManager = new InputManager();

        // 音響管理オブジェクト.
        public AudioManager audioManager = new AudioManager();

        /// <summary>
        /// Set once a choice leaves this task, so that no further menu command is acted on while
        /// the fade runs.
        /// </summary>
        private bool isExit;

        // UI管理オブジェクト.
        private UserInterfaceBridge uiBridge = null;
        /// <summary>
        /// The menu and the credits text are shown one at a time; Message and Update swap their
        /// visibility.
        /// </summary>
        private UserInterfaceList uiList = null;
        private UserInterfaceText uiText = null;

        // 入力状態.
        int select = 0;

        /// <summary>
        /// Index of the list item chosen, with -1 meaning nothing is pending. It is written by
        /// Message and consumed by Update.
        /// </summary>
        private int uiCommand = -1;

        // 描画を要求したUIを管理するリスト.
        private List<UserInterfaceBase> userinterfaceList = new List<UserInterfaceBase>();

        // メニュー文字列.
        private string[] stringMenu = new string[4];

        /// <summary>
        /// 開始処理を行います.
        /// </summary>
        public void Start(GraphicsDeviceManager graphics, ContentManager content, SoundBank soundBank, GameCore gameCore)
        {
            // タスクスタートフラグを解除する.
            isExit = false;

            // 入力管理オブジェクトを初期化する（プレイヤー情報は前回設定したものを引き継ぐ）.
            inputManager.Initialize(gameCore.currentPlayerIndex);

            // 音響オブジェクトを初期化する.
            audioManager.Initialize();

            // UIの作成.
            uiBridge = new UserInterfaceBridge(Message);

            // リスト.
            uiList = new UserInterfaceList();
            // The owner link is how list events reach Message.
            uiList.SetOwner(uiBridge);
            uiList.SetStatus(UserInterfaceStatus.Show);
            // 座表調整.
            uiList.SetRect(495, 448, 785, 632);
            uiList.SetTextMode(UserInterfaceList.TextMode.Normal);
            uiList.Clear();
            // The order of these Put calls defines the indices Update tests: GAME START is 0,
            // INSTRUCTION 1, CREDIT 2 and EXIT 3.
            uiList.Put("GAME START");
            uiList.Put("INSTRUCTION");
            uiList.Put("CREDIT");
            uiList.Put("EXIT");
            // Only elements in userinterfaceList are updated and drawn by UserInterfaceManager.
            userinterfaceList.Add(uiList);

            // テキスト.
            uiText = new UserInterfaceText();
            uiText.SetOwner(uiBridge);
            // Hidden until CREDIT is chosen.
            uiText.SetStatus(UserInterfaceStatus.None);
            // 座表調整.
            uiText.SetRect(190, 88, 1090, 632);
            uiText.SetTextMode(UserInterfaceText.TextMode.Normal);
            uiText.Clear();
            // Credits alternate a role heading with an indented name line.
            uiText.Put("GAME DESIGN/PROGRAM");
            uiText.Put(" Kenji Placeholder");
            uiText.Put("CHARACTER DESIGN");
            uiText.Put(" Sample Artist");
            uiText.Put("MUSIC");
            uiText.Put(" Sample Music");
            uiText.Put("CHARACTER VOICE");
            uiText.Put(" Aiko Placeholder");
            uiText.Put("ENEMY CHARACTER MATERIAL");
            uiText.Put(" Sample Materials");
            uiText.Put("SOUND EFFECT MATERIAL");
            uiText.Put(" Sample Sound Works");
            uiText.Put("PRODUCT");
            uiText.Put(" EXAMPLE STUDIO");
            userinterfaceList.Add(uiText);

            // UIの初期化.
            UserInterfaceManager.Active(userinterfaceList, uiList);

            // 選択状態の初期化 -1はどの値でも範囲外.
            uiCommand = -1;
            // This array is not read anywhere; the visible menu text comes from the list items
            // above.
            stringMenu[0] = "GAME START";
            stringMenu[1] = "INSTRUCTION";
            stringMenu[2] = "STAFF/CAST";
            stringMenu[3] = "EXIT";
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
                // With the guide open, the menu, UI update and sound execution all pause for the
                // frame.
                return TaskReturnVal.None;
            }

            // 無料版ならコメントを表示し（MArketplaceへの誘導を促す）.
            if (Guide.IsTrialMode)
            {
                // In trial mode X opens the marketplace only for a signed-in current player. The
                // frame returns early either way, skipping menu handling and the UI update.
                if (inputManager.GetStateDown(InputButton.X))
                {
                    if (IsSignin(gameCore))
                    {
                        Guide.ShowMarketplace(gameCore.currentPlayerIndex);
                    }
                    return TaskReturnVal.None;
                }
            }

            // 以降はUserInterfaceをアクティブに使用します.
            if (isExit == false)
            {
                // Each branch resets uiCommand to -1 before acting, so a choice is handled only
                // once.
                if (uiCommand == 0)
                {
                    uiCommand = -1;
                    isExit = true;

                    // スコアをリセットする.
                    gameCore.taskGame.ResetScore();
                    // ループ回数をリセットする.
                    gameCore.taskGame.ResetLoop();

                    // ゲームを開始する.
                    gameCore.taskManager.SetNextTask(gameCore.taskOpening);
                    return TaskReturnVal.ExitTask;
                }
                else
                {
                    if (uiCommand == 1)
                    {
                        uiCommand = -1;
                        isExit = true;

                        // インストラクションを表示する.
                        gameCore.taskManager.SetNextTask(gameCore.taskInstruction);
                        // The instruction task later returns here, and Start rebuilds the UI and
                        // resets the flags.
                        return TaskReturnVal.ExitTask;
                    }
                    else
                    {
                        if (uiCommand == 2)
                        {
                            // The credits choice stays inside this task, so isExit remains false
                            // and the menu works again once the credits close.
                            uiCommand = -1;

                            // スタッフ/キャストを表示するように設定する.
                            uiList.SetStatus(UserInterfaceStatus.None);
                            // Message already hid the list; this shows the text and gives it input
                            // focus.
                            uiText.SetStatus(UserInterfaceStatus.Show);
                            UserInterfaceManager.Active(userinterfaceList, uiText);
                        }
                        else
                        {
                            if (uiCommand == 3)
                            {
                                uiCommand = -1;
                                isExit = true;
                                // No next task is set; ExitApp asks for the application to end.
                                gameCore.taskManager.SetNextTask(null);
                                return TaskReturnVal.ExitApp;
                            }
                        }
                    }
                }
            }

            // ユーザーインターフェースの更新.
            UserInterfaceManager.Update(gameTime, graphics, content, soundBank, gameCore, inputManager, userinterfaceList);

            // 音響オブジェクトを更新する.
            audioManager.RequestExecute(soundBank);

            // Reached every frame that does not switch task, after the UI and audio updates.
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
                gameCore.textureTitle,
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

            // ユーザーインターフェースの描画.
            UserInterfaceManager.Draw(gameTime, graphics, content, soundBank, gameCore, userinterfaceList);

            // 無料版ならコメントを表示し（MArketplaceへの誘導を促す）.
            if (Guide.IsTrialMode)
            {
                // Same sign-in condition as in Update, so the prompt appears only when X would
                // work.
                if (IsSignin(gameCore))
                {
                    gameCore.drawManager.DrawText
                    (
                        graphics,
                        content,
                        gameCore.effectSprite2D,
                        gameCore.textureFont,
                        64,
                        656,
                        20,
                        32,
                        -4,
                        Color.White,
                        Color.White,
                        "X Button : Show Marketplace"
                    );
                }
            }

            // フェードの描画.
            if (gameCore.taskManager.GetStatus() != TaskManagerStatus.None)
            {
                // The same fade overlay as the other tasks: the fade parameter is scaled to a byte
                // alpha.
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

        // 各UserInterfaceからのメッセージハンドル.
        private void Message(UserInterfaceMessage message, UserInterfaceBase userinterface, int param1, int param2)
        {
            // 今回は選択を使わずリストで処理させます.
            if (userinterface == uiList)
            {
                // param2 carries the selected index. The list hides immediately, and Update acts
                // on the index on its next call.
                if ((message == UserInterfaceMessage.Command) && (param1 == (int)ListCommand.Selected))
                {
                    uiCommand = param2;
                    uiList.SetStatus(UserInterfaceStatus.None);
                    return;
                }
            }

            // Any command from the credits text, such as closing it, restores the list and makes
            // it active again.
            if (userinterface == uiText)
            {
                if (message == UserInterfaceMessage.Command)
                {
                    // スタッフキャストのテキスト内部処理は、ほかと異なり、表示状態をこちらで処理しています（Textboxのスクロールを使用するため）.
                    uiList.SetStatus(UserInterfaceStatus.Show);
                    uiText.SetStatus(UserInterfaceStatus.None);
                    UserInterfaceManager.Active(userinterfaceList, uiList);
                }
            }
        }

        /// <summary>
        /// プレイヤーがサインインしているか.
        /// </summary>
        private bool IsSignin(GameCore gameCore)
        {
            bool result = false;

            // Returns true on the first signed-in gamer whose PlayerIndex matches, and false when
            // no gamer is signed in.
            foreach (SignedInGamer gamer in Gamer.SignedInGamers)
            {
                if (gamer.PlayerIndex == gameCore.currentPlayerIndex)
                {
                    result = true;
                    break;
                }
            }

            return result;
        }
    }
}
