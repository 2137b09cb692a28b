/*
 * Start builds the object pools, live lists and reserve lists and starts four worker threads, each
 * moving one arrayEnemyAttack list. Each Update, unless the Guide is open, releases the workers
 * and updates scenario, background, player, player shots, enemies and effects on the main thread.
 * It then waits for the workers, checks collisions, moves reserved enemies and enemy shots into
 * the live lists, plays queued audio, and hands over to the clear or game-over task. Draw renders
 * the same lists with score, loop, gauge and fade overlays. Game objects read score, loop count
 * and Rank scaling through this task.
 */
using System.Collections;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;

namespace SymphonyEngine
{
    /// <summary>
    /// タスク「ゲーム」。
    /// </summary>
    public class TaskGame : TaskBase
    {
        #region フィールド

        // 終了判定
        bool isExit;

        // ビュー行列
        public Matrix matrixView;

        // ビュー行列の逆行列
        public Matrix matrixViewInverse;

        // プロジェクション行列
        public Matrix matrixProjection;

        // ビュー*プロジェクション行列
        public Matrix matrixViewProjection;

        // ゲームオブジェクトのキャッシュ（self）
        public GameObjectCache gameObjectCacheAttack;

        // ゲームオブジェクトのキャッシュ（enemy）
        public GameObjectCache gameObjectCacheEnemy_ID0000;
        public GameObjectCache gameObjectCacheEnemy_ID0001;
        public GameObjectCache gameObjectCacheEnemy_ID0002;
        public GameObjectCache gameObjectCacheEnemy_ID0003;
        public GameObjectCache gameObjectCacheEnemy_ID0004;
        public GameObjectCache gameObjectCacheEnemy_ID0005;
        public GameObjectCache gameObjectCacheEnemy_ID0006;
        public GameObjectCache gameObjectCacheEnemy_ID0007;
        public GameObjectCache gameObjectCacheEnemy_Impact1;
        public GameObjectCache gameObjectCacheEnemy_Impact2;
        /// <summary>
        /// One pool per enemy type, so each Get returns the concrete type its caller casts to.
        /// </summary>
        public GameObjectCache gameObjectCacheEnemy_Boss;

        // ゲームオブジェクトのキャッシュ（effect）
        public GameObjectCache gameObjectCacheEffect_ID0000;
        public GameObjectCache gameObjectCacheEffect_ID0001;
        
        // ゲームオブジェクト（プレイヤー）
        public GameObjectPlayer gameObjectPlayer;

        // ゲームオブジェクト配列（敵）
        public ArrayList arrayEnemy;

        // ゲームオブジェクト配列（プレイヤー攻撃）
        public ArrayList arrayPlayerAttack;

        // ゲームオブジェクト配列（敵攻撃：0～3はスレッドで処理する）
        public ArrayList[] arrayEnemyAttack = new ArrayList[4];
        /// <summary>
        /// Worker i moves only arrayEnemyAttack[i], so during a frame no two threads share a list.
        /// </summary>
        private ThreadManager[] threadEnemyAttack = new ThreadManager[4];

        // ゲームオブジェクト配列（エフェクト）
        public ArrayList arrayEffect;

        // ゲームオブジェクト配列（リザーブ：敵）
        public ArrayList arrayReserveEnemy;

        // ゲームオブジェクト配列（リザーブ：敵攻撃）
        public ArrayList arrayReserveEnemyAttack;

        // シナリオ
        public Scenario scenario;

        // 背景
        public Background background;

        // ゲーム処理
        private GameCore gameCore;

        // 次のタスクへの待ち時間
        private int waitNextTask;

        /// <summary>
        /// viewPosition is rewritten by CreateMatrix on every frame.
        /// </summary>
        private Vector3 viewPosition = new Vector3();
        public InputManager inputManager = new InputManager();
        public AudioManager audioManager = new AudioManager();

        #endregion

        #region ローカルパラメータ

        // ループ数
        private int loop;

        // スコア
        private int score;

        // 敵ライフゲージ表示
        private bool enemyLifeDisplay;

        // 敵ライフ（現在値）
        private int enemyLifeCurrent;

        // 敵ライフ（最大値）
        private int enemyLifeMax;

        #endregion

        #region メソッド

        /// <summary>
        /// スタート処理
        /// </summary>
        public void Start(GraphicsDeviceManager graphics, ContentManager content, SoundBank soundBank, GameCore gameCore)
        {
            // 終了フラグ
            isExit = false;

            // 入力管理
            inputManager.Initialize(gameCore.currentPlayerIndex);

            // オーディオ管理
            audioManager.Initialize();

            // ゲームオブジェクトのキャッシュ（self）
            gameObjectCacheAttack = new GameObjectCache();

            // ゲームオブジェクトのキャッシュ（enemy）
            gameObjectCacheEnemy_ID0000 = new GameObjectCache();
            gameObjectCacheEnemy_ID0001 = new GameObjectCache();
            gameObjectCacheEnemy_ID0002 = new GameObjectCache();
            gameObjectCacheEnemy_ID0003 = new GameObjectCache();
            gameObjectCacheEnemy_ID0004 = new GameObjectCache();
            gameObjectCacheEnemy_ID0005 = new GameObjectCache();
            gameObjectCacheEnemy_ID0006 = new GameObjectCache();
            gameObjectCacheEnemy_ID0007 = new GameObjectCache();
            gameObjectCacheEnemy_Impact1 = new GameObjectCache();
            gameObjectCacheEnemy_Impact2 = new GameObjectCache();
            gameObjectCacheEnemy_Boss = new GameObjectCache();

            // ゲームオブジェクトのキャッシュ（effect）
            gameObjectCacheEffect_ID0000 = new GameObjectCache();
            gameObjectCacheEffect_ID0001 = new GameObjectCache();
            
            // ゲームオブジェクト（プレイヤー）
            gameObjectPlayer = new GameObjectPlayer();

            // ゲームオブジェクト配列（敵）
            arrayEnemy = new ArrayList();

            // ゲームオブジェクト配列（プレイヤー攻撃）
            arrayPlayerAttack = new ArrayList();

            // ゲームオブジェクト配列（敵攻撃）
            arrayEnemyAttack[0] = new ArrayList();
            arrayEnemyAttack[1] = new ArrayList();
            arrayEnemyAttack[2] = new ArrayList();
            arrayEnemyAttack[3] = new ArrayList();

            // ゲームオブジェクト配列（エフェクト）
            arrayEffect = new ArrayList();

            // ゲームオブジェクト配列（リザーブ：敵）
            arrayReserveEnemy = new ArrayList();

            // ゲームオブジェクト配列（リザーブ：敵攻撃）
            arrayReserveEnemyAttack = new ArrayList();

            // シナリオ
            scenario = new Scenario();

            // 背景
            background = new Background();

            // スレッドマネージャ
            threadEnemyAttack[0] = new ThreadManager(UpdateEnemyAttack1);
            threadEnemyAttack[1] = new ThreadManager(UpdateEnemyAttack2);
            threadEnemyAttack[2] = new ThreadManager(UpdateEnemyAttack3);
            threadEnemyAttack[3] = new ThreadManager(UpdateEnemyAttack4);

            // スレッドマネージャ（スタート）
            threadEnemyAttack[0].Start();
            threadEnemyAttack[1].Start();
            threadEnemyAttack[2].Start();
            threadEnemyAttack[3].Start();

            #region ゲームオブジェクトのキャッシュ作成

            // Pools are filled once per Start and never grow, so their sizes cap how many objects
            // of a kind can be live; a Get on an empty pool returns null and the spawn is skipped.
            int i;

            // ゲームオブジェクトのキャッシュ作成：プレイヤー（4*1024=4096）
            for (i = 0; i < 4096; ++i)
            {
                // This pool also supplies the enemy shots that AttackPattern_ID0001 spawns.
                gameObjectCacheAttack.Cache(new GameObjectAttack());
            }

            // ゲームオブジェクトのキャッシュ作成：敵（32*11=352）
            for (i = 0; i < 32; ++i)
            {
                gameObjectCacheEnemy_ID0000.Cache(new GameObjectEnemy_ID0000());
                gameObjectCacheEnemy_ID0001.Cache(new GameObjectEnemy_ID0001());
                gameObjectCacheEnemy_ID0002.Cache(new GameObjectEnemy_ID0002());
                gameObjectCacheEnemy_ID0003.Cache(new GameObjectEnemy_ID0003());
                gameObjectCacheEnemy_ID0004.Cache(new GameObjectEnemy_ID0004());
                gameObjectCacheEnemy_ID0005.Cache(new GameObjectEnemy_ID0005());
                gameObjectCacheEnemy_ID0006.Cache(new GameObjectEnemy_ID0006());
                gameObjectCacheEnemy_ID0007.Cache(new GameObjectEnemy_ID0007());
                gameObjectCacheEnemy_Impact1.Cache(new GameObjectEnemy_Impact1());
                gameObjectCacheEnemy_Impact2.Cache(new GameObjectEnemy_Impact2());
                // Up to 32 of each enemy type can exist at once; across 11 types that is 352
                // objects.
                gameObjectCacheEnemy_Boss.Cache(new GameObjectEnemy_Boss());
            }

            // ゲームオブジェクトのキャッシュ作成：（512*2=1024）
            for (i = 0; i < 512; ++i)
            {
                gameObjectCacheEffect_ID0000.Cache(new GameObjectEffect_ID0000());
                // 512 of each effect type; explosions and hit sparks draw from these.
                gameObjectCacheEffect_ID0001.Cache(new GameObjectEffect_ID0001());
            }

            #endregion

            // 次のタスクへの待ち時間
            waitNextTask = 0;
        }

        /// <summary>
        /// エンド処理
        /// </summary>
        public void End(GraphicsDeviceManager graphics, ContentManager content, SoundBank soundBank, GameCore gameCore)
        {
            // スレッド終了待ち
            threadEnemyAttack[0].Join();
            // The workers are joined before the lists they move are set to null below.
            threadEnemyAttack[1].Join();
            threadEnemyAttack[2].Join();
            threadEnemyAttack[3].Join();

            // オーディオの停止
            audioManager.Stop(soundBank);

            #region メモリの開放

            // ゲームオブジェクトのキャッシュ（self）
            gameObjectCacheAttack = null;

            // ゲームオブジェクトのキャッシュ（enemy）
            gameObjectCacheEnemy_ID0000 = null;
            gameObjectCacheEnemy_ID0001 = null;
            gameObjectCacheEnemy_ID0002 = null;
            gameObjectCacheEnemy_ID0003 = null;
            gameObjectCacheEnemy_ID0004 = null;
            gameObjectCacheEnemy_ID0005 = null;
            gameObjectCacheEnemy_ID0006 = null;
            gameObjectCacheEnemy_ID0007 = null;
            gameObjectCacheEnemy_Impact1 = null;
            gameObjectCacheEnemy_Impact2 = null;
            gameObjectCacheEnemy_Boss = null;

            // ゲームオブジェクトのキャッシュ（effect）
            gameObjectCacheEffect_ID0000 = null;
            gameObjectCacheEffect_ID0001 = null;

            // ゲームオブジェクト（プレイヤー）
            gameObjectPlayer = null;

            // ゲームオブジェクト配列（敵）
            arrayEnemy = null;

            // ゲームオブジェクト配列（プレイヤー攻撃）
            arrayPlayerAttack = null;

            // ゲームオブジェクト配列（敵攻撃）
            arrayEnemyAttack[0] = null;
            arrayEnemyAttack[1] = null;
            arrayEnemyAttack[2] = null;
            arrayEnemyAttack[3] = null;

            // ゲームオブジェクト配列（エフェクト）
            arrayEffect = null;

            // ゲームオブジェクト配列（リザーブ：敵）
            arrayReserveEnemy = null;

            // ゲームオブジェクト配列（リザーブ：敵攻撃）
            arrayReserveEnemyAttack = null;

            // シナリオ
            scenario = null;

            // 背景
            background = null;

            // スレッド
            threadEnemyAttack[0] = null;
            threadEnemyAttack[1] = null;
            threadEnemyAttack[2] = null;
            // Dropping the references above first lets this collection reclaim the pools and lists
            // they held.
            threadEnemyAttack[3] = null;

            // ガベージ・ギャザリング
            System.GC.Collect();
            #endregion
        }

        /// <summary>
        /// アップデート処理
        /// </summary>
        public TaskReturnVal Update(GameTime gameTime, GraphicsDeviceManager graphics, ContentManager content, SoundBank soundBank, GameCore gameCore)
        {
            // 入力管理
            inputManager.Update();
            // While the system Guide is open only input is polled, so the whole game state stays
            // frozen for that frame.
            if (Guide.IsVisible) {
                return TaskReturnVal.None;
            }

            // ゲーム処理
            this.gameCore = gameCore;

            // シナリオによる敵ライフゲージ表示OFF
            enemyLifeDisplay = false;

            // シナリオからの戻り値
            ScenarioReturnVal scenarioReturnVal = ScenarioReturnVal.None;

            // Matrixの作成
            CreateMatrix(graphics);

            #region スレッドに処理を委譲する

            // gameCore was stored just above, because the worker methods pass this.gameCore to
            // GameObjectManager.Move. Shots spawned by the main-thread updates below land in
            // arrayReserveEnemyAttack, not in the lists the workers are moving.
            for (int i = 0; i < 4; ++i) {
                threadEnemyAttack[i].ProcessStart();
            }
            #endregion

            #region スレッドで処理可能な処理（メインスレッド側）

            // シナリオ更新
            scenarioReturnVal = scenario.Update(gameCore);

            // 背景更新
            background.Update(gameCore);

            // ゲームオブジェクト（プレイヤー）更新
            gameObjectPlayer.Move(gameCore);

            // ゲームオブジェクト管理（プレイヤー攻撃）更新
            GameObjectManager.Move(gameCore, arrayPlayerAttack);

            // ゲームオブジェクト管理（敵）更新
            GameObjectManager.Move(gameCore, arrayEnemy);

            // ゲームオブジェクト管理（エフェクト）更新
            GameObjectManager.Move(gameCore, arrayEffect);

            #endregion
            
            #region スレッドの終了待ち

            for (int i = 0; i < 4; ++i) {
                // Collisions and the shot distribution below read and change arrayEnemyAttack, so
                // they wait for all four workers to finish.
                threadEnemyAttack[i].ProcessJoin();
            }
            #endregion

            // 終了フラグがfalseなら
            if (!isExit) {

                #region 当たり判定

                // Once the session is ending no hits are processed, so score and lives stay fixed.
                Collision(gameCore);
                #endregion
            }

            #region ゲームオブジェクトリザーブの追加・振り分け

            // ゲームオブジェクトリザーブの追加：敵
            foreach (GameObjectBase gameObject in arrayReserveEnemy)
            {
                arrayEnemy.Add(gameObject);
            }
            // Enemies spawned during this frame's updates are added only after every update has
            // finished, so the live list does not grow while it is being moved; clearing prevents
            // adding them twice.
            arrayReserveEnemy.Clear();

            // ゲームオブジェクトリザーブの振り分け：敵攻撃
            int j;
            // Each queued shot goes to the worker list with the fewest items to balance thread
            // load; the counts are taken anew for each shot, so the lists' growth is seen.
            foreach (GameObjectBase gameObject in arrayReserveEnemyAttack)
            {
                int index = 0;
                int min = arrayEnemyAttack[0].Count;
                for (j = 0; j < arrayEnemyAttack.Length; ++j) {
                    if (min > arrayEnemyAttack[j].Count) {
                        min = arrayEnemyAttack[j].Count;
                        // Strict > keeps the lowest index on ties: counts 10, 7, 7, 9 send the
                        // shot to list 1, after which 10, 8, 7, 9 send the next one to list 2.
                        index = j;
                    }
                }
                arrayEnemyAttack[index].Add(gameObject);
            }
            // Cleared so the same shots are not distributed again next frame.
            arrayReserveEnemyAttack.Clear();
            #endregion

            // オーディオの再生処理を実行
            audioManager.RequestExecute(soundBank);

            // 終了フラグがfalseなら
            if (!isExit) {

                #region リザルトゲームへ

                // シナリオがシナリオ終了なら
                if (scenarioReturnVal == ScenarioReturnVal.Finish)
                {
                    // 終了フラグの設定
                    isExit = true;

                    // 残機数と超必殺数のボーナスをスコアに加算
                    score += gameObjectPlayer.GetLife() * 10000 + gameObjectPlayer.GetAttackSpecial() * 20000;

                    // リザルト処理へ制御を渡す
                    gameCore.taskClear.SetScore(
                        gameObjectPlayer.GetLife() * 10000,
                        gameObjectPlayer.GetAttackSpecial() * 20000,
                        score);
                    // The life and special bonuses are added to score directly rather than through
                    // IncrementScore, so the enemy-shot multiplier does not apply; the parts are
                    // also passed separately to taskClear.
                    gameCore.taskManager.SetNextTask(gameCore.taskClear);

                    // リザルト処理へ
                    return TaskReturnVal.ExitTask;
                }
                #endregion

                #region ゲームオーバーへ

                // プレイヤーの残機表示が0なら
                if (gameObjectPlayer.GetLife() == 0)
                {
                    // ウェイトタイムが300なら
                    if (waitNextTask == 300)
                    {
                        // 終了フラグの設定
                        isExit = true;

                        // スコア表示処理へ制御を渡す
                        gameCore.taskGameover.SetScore(score);
                        // waitNextTask counts only frames with zero lives and is not reset here,
                        // so game over comes on the 301st such frame.
                        gameCore.taskManager.SetNextTask(gameCore.taskGameover);

                        // ゲームオーバー処理へ
                        return TaskReturnVal.ExitTask;
                    }
                    ++waitNextTask;
                }
                #endregion

            }
            return TaskReturnVal.None;
        }

        /// <summary>
        /// ドロー処理
        /// </summary>
        public void Draw(GameTime gameTime, GraphicsDeviceManager graphics, ContentManager content, SoundBank soundBank, GameCore gameCore)
        {
            // 背景の描画
            background.Draw(graphics, content, gameCore);

            #region Game's objects drawing

            // プレイヤーの描画
            gameObjectPlayer.Draw(graphics, content, gameCore);

            // ゲームオブジェクト管理の描画
            GameObjectManager.Draw(graphics, content, gameCore, arrayEnemy);
            GameObjectManager.Draw(graphics, content, gameCore, arrayPlayerAttack);
            for (int i = 0; i < 4; ++i) {
                // Lists are drawn in this order: enemies, player shots, the four enemy-shot lists,
                // then effects.
                GameObjectManager.Draw(graphics, content, gameCore, arrayEnemyAttack[i]);
            }
            GameObjectManager.Draw(graphics, content, gameCore, arrayEffect);
            #endregion

            #region Interface drawing

            // マージン領域
            int hm = 64;
            // Margins for a 1280×720 layout: the score starts at x 176, y 52 and the loop counter
            // at x 1090, y 652.
            int vm = 36;

            // スコアの描画
            gameCore.drawManager.DrawText(graphics, content, gameCore.effectSprite2D, gameCore.textureFont,
                hm + 96 + 16, vm + 16, 24, 32, -6,
                new Color(255, 255, 255, 255), Color.DarkGray,
                "SCORE " + score.ToString("D8"));

            // ループ数の描画
            gameCore.drawManager.DrawText(graphics, content, gameCore.effectSprite2D, gameCore.textureFont,
                1280 - hm - 126, 720 - vm - 32, 24, 32, -6,
                new Color(255, 255, 255, 255), Color.DarkGray,
                "LOOP=" + (loop + 1).ToString("D2"));

            // プレイヤー超必殺数の描画
            gameObjectPlayer.DrawInterface(graphics, content, gameCore);

            // 敵ライフゲージ表示がONなら
            if (enemyLifeDisplay)
            {
                // 敵のライフゲージの描画
                float alpha = (float)enemyLifeCurrent / (float)enemyLifeMax;
                // Fraction of the enemy's life left, e.g. 48 of 64 gives 0.75. enemyLifeDisplay is
                // cleared at the start of every Update, so the gauge shows only on frames in which
                // SetEnemyLife was called.
                gameCore.drawManager.DrawGauge(graphics, content, gameCore.effectColor,
                    640, vm, 640 - hm, 12, alpha,
                    Color.Pink, new Color(255, 000, 000, 255), new Color(255, 255, 255, 255), Color.Gray,
                    GaugeAttribute.Right);
            }
            #region フェードイン／フェードアウトの描画

            // フェードイン／フェードアウトの制御がOFFでないなら
            if (gameCore.taskManager.GetStatus() != TaskManagerStatus.None)
            {
                // フェード値からアルファ値を算出する
                byte alpha = (byte)(gameCore.taskManager.GetFadeParam() * 255.0f);

                // フェードインの描画
                gameCore.drawManager.DrawFade(graphics, content, gameCore.effectColor, new Color(0, 0, 0, alpha));
            }
            #endregion
            #endregion
        }

        /// <summary>
        /// 画面終了時に呼ばれる
        /// </summary>
        public void OnExiting()
        {
            // スレッド終了待ち
            threadEnemyAttack[0].Join();
            threadEnemyAttack[1].Join();
            threadEnemyAttack[2].Join();
            // Joins the workers when the game window closes, as End does.
            threadEnemyAttack[3].Join();
        }

        /// <summary>
        /// ループ数をリセットする。
        /// </summary>
        public void ResetLoop()
        {
            // ループ数を0にする
            loop = 0;
        }

        /// <summary>
        /// ループ数をインクリメントする。
        /// </summary>
        public void IncrementLoop()
        {
            // ループ数のインクリメント
            ++loop;

            // Capped at 98, shown as LOOP=99, to fit the two-digit LOOP display.
            if (loop > 98) {
                loop = 98;
            }
        }

        /// <summary>
        /// スコアをリセットする。
        /// </summary>
        public void ResetScore()
        {
            // スコアを0にする
            score = 0;
        }

        /// <summary>
        /// スコアをインクリメントする。
        /// </summary>
        /// <param name="score">インクリメント分</param>
        public void IncrementScore(int score)
        {
            // 敵攻撃数に応じてボーナスが付く
            int bonus = 10;
            for (int i = 0; i < arrayEnemyAttack.Length; i++) {
                // Bonus is 10 plus the number of live enemy shots: with 50 shots, a 2500-point
                // kill adds 2500·60/10 = 15000.
                bonus += (arrayEnemyAttack[i].Count);
            }
            // Multiply before dividing keeps integer precision; score*bonus can overflow int only
            // for very large inputs.
            this.score += score * bonus / 10;
            if (this.score > 99999999) {
                // Clamped to 99999999, the largest value the eight-digit D8 score display holds.
                this.score = 99999999;
            }
        }

        /// <summary>
        /// ループ数に応じた難易度で、数値を補正する。
        /// </summary>
        /// <param name="min">補正する数値の最小値</param>
        /// <param name="max">補正する数値の最大値</param>
        /// <returns>ループ数に応じた補正後の数値</returns>
        public int Rank(int min, int max)
        {
            // Interpolates from min on the first loop (loop 0) to max on the eighth and later, e.g.
            // Rank(32,64) gives 32, 36, ... 64.
            int loop = this.loop;
            if (loop > 7)
            {
                loop = 7;
            }
            // Integer division truncates toward zero; Rank(1,4) on the second loop gives 3*1/7+1 = 1.
            return (max - min) * loop / 7 + min;
        }

        /// <summary>
        /// ループ数に応じた難易度で、数値を補正する。
        /// </summary>
        /// <param name="min">補正する数値の最小値</param>
        /// <param name="max">補正する数値の最大値</param>
        /// <returns>ループ数に応じた補正後の数値</returns>
        public float Rank(float min, float max)
        {
            int loop = this.loop;
            if (loop > 7)
            {
                loop = 7;
            }
            // Same clamp as the int overload but without truncation: Rank(1f,4f) on loop 1 gives
            // 3/7 + 1 ≈ 1.43.
            return ((max - min) * loop) / 7 + min;
        }

        /// <summary>
        /// Matrixを作成する。
        /// </summary>
        private void CreateMatrix(GraphicsDeviceManager graphics)
        {
            // View*Projectionの作成
            float zoomInOut = 180.0f / (float)System.Math.Tan(MathHelper.ToRadians(22.5f));
            viewPosition.X = 0.0f;
            viewPosition.Y = 0.0f;
            // 180 / tan(22.5°) ≈ 434.6 puts the camera where a 45° vertical view shows 180 units
            // above and below the origin, a 360-unit-high field that is 640 units wide at 16:9.
            viewPosition.Z = zoomInOut;
            matrixView = Matrix.CreateLookAt(viewPosition, Vector3.Zero, Vector3.Up);
            matrixViewInverse = Matrix.Invert(matrixView);
            matrixViewInverse.M41 = matrixViewInverse.M42 = matrixViewInverse.M43 = 0;
            // Removing the translation leaves only the camera's rotation, with M44 = 1 so the
            // matrix stays affine.
            matrixViewInverse.M44 = 1;
            // Near plane 1 and far plane ten times the camera distance, about 4346 units.
            matrixProjection = Matrix.CreatePerspectiveFieldOfView(MathHelper.ToRadians(45.0f), 16.0f / 9.0f, 1, zoomInOut * 10);
            // XNA multiplies row vectors, so view comes first and projection second.
            matrixViewProjection = matrixView * matrixProjection;
        }

        /// <summary>
        /// 当たり判定を行う。
        /// </summary>
        private void Collision(GameCore gameCore)
        {
            GameObjectManager.CollisionCheck(gameCore, arrayPlayerAttack, arrayEnemy);
            GameObjectManager.CollisionCheck(gameCore, gameObjectPlayer, arrayEnemy);
            for (int i = 0; i < 4; ++i) {
                // Player shots are tested against enemies, and the player against enemies and each
                // enemy-shot list; this method tests enemy shots only against the player.
                GameObjectManager.CollisionCheck(gameCore, gameObjectPlayer, arrayEnemyAttack[i]);
            }
        }

        /// <summary>
        /// ゲームオブジェクト更新処理。ゲームオブジェクト配列[enemyAttack1]。
        /// </summary>
        public void UpdateEnemyAttack1()
        {
            // プロセッサ割り当て
            threadEnemyAttack[0].SetProcessorAffinity(1);

            while (true) {
                // Each worker loops through ProcessBegin, the exit check, moving its own list and
                // ProcessEnd, while Update brackets the frame with ProcessStart and ProcessJoin.
                threadEnemyAttack[0].ProcessBegin();

                // スレッド終了
                if (threadEnemyAttack[0].IsExit()) return;

                // ゲームオブジェクト管理更新
                GameObjectManager.Move(gameCore, arrayEnemyAttack[0]);

                threadEnemyAttack[0].ProcessEnd();
            }
        }

        /// <summary>
        /// ゲームオブジェクト更新処理。ゲームオブジェクト配列[enemyAttack2]。
        /// </summary>
        public void UpdateEnemyAttack2()
        {
            // プロセッサ割り当て
            threadEnemyAttack[1].SetProcessorAffinity(3);

            while (true) {
                // Same loop as UpdateEnemyAttack1, on arrayEnemyAttack[1].
                threadEnemyAttack[1].ProcessBegin();

                // スレッド終了
                if (threadEnemyAttack[1].IsExit()) return;

                // ゲームオブジェクト管理更新
                GameObjectManager.Move(gameCore, arrayEnemyAttack[1]);

                threadEnemyAttack[1].ProcessEnd();
            }
        }

        /// <summary>
        /// ゲームオブジェクト更新処理。ゲームオブジェクト配列[enemyAttack3]。
        /// </summary>
        public void UpdateEnemyAttack3()
        {
            // プロセッサ割り当て
            threadEnemyAttack[2].SetProcessorAffinity(4);

            while (true) {
                // Same loop as UpdateEnemyAttack1, on arrayEnemyAttack[2].
                threadEnemyAttack[2].ProcessBegin();

                // スレッド終了
                if (threadEnemyAttack[2].IsExit()) return;

                // ゲームオブジェクト管理更新
                GameObjectManager.Move(gameCore, arrayEnemyAttack[2]);

                threadEnemyAttack[2].ProcessEnd();
            }
        }

        /// <summary>
        /// ゲームオブジェクト更新処理。ゲームオブジェクト配列[enemyAttack4]。
        /// </summary>
        public void UpdateEnemyAttack4()
        {
            // プロセッサ割り当て
            threadEnemyAttack[3].SetProcessorAffinity(5);

            while (true) {
                // Same loop as UpdateEnemyAttack1, on arrayEnemyAttack[3].
                threadEnemyAttack[3].ProcessBegin();

                // スレッド終了
                if (threadEnemyAttack[3].IsExit()) return;

                // ゲームオブジェクト管理更新
                GameObjectManager.Move(gameCore, arrayEnemyAttack[3]);

                threadEnemyAttack[3].ProcessEnd();
            }
        }

        /// <summary>
        /// 敵ライフの設定を行う。
        /// </summary>
        /// <param name="enemyLifeCurrent">敵ライフ（現在値）</param>
        /// <param name="enemyLifeMax">敵ライフ（最大値）</param>
        public void SetEnemyLife(int enemyLifeCurrent, int enemyLifeMax)
        {
            // 敵ライフゲージ表示ON
            enemyLifeDisplay = true;

            // 敵ライフの設定
            this.enemyLifeCurrent = enemyLifeCurrent;
            // Update clears the display flag every frame before scenario.Update runs, so this must
            // be called again each frame for the gauge to stay visible.
            this.enemyLifeMax = enemyLifeMax;
        }

        #endregion
    }
}
