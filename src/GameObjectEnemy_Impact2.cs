/*
 * Large enemy taken from gameObjectCacheEnemy_Impact2 and reset by Initialize, which places it at
 * x 128, scales life from 32 to 64 by loop count through Rank, and configures two
 * AttackPattern_ID0002 volleys. Each Move counts wait down from 60 while fading in. It then counts
 * frame up, fires both patterns into the shared enemy-attack reserve and resets a pattern whenever
 * Process returns true. It fades out after frame 900 and returns itself to the pool at frame 960.
 * Collision spends one life per hit; at zero it spawns an explosion, light, vibration, score and
 * sound, then pools itself.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace SymphonyEngine
{
    /// <summary>
    /// ゲームオブジェクト（敵：インパクト２）。
    /// </summary>
    public class GameObjectEnemy_Impact2 : GameObjectBase
    {
        #region フィールド

        /// <summary>
        /// 攻撃コリジョン
        /// </summary>
        private Vector3 attackScale = new Vector3(16, 8, 8);

        /// <summary>
        /// エフェクトタイム
        /// </summary>
        private float effectTime;

        /// <summary>
        /// 描画アルファ値（0.0f～1.0f）
        /// </summary>
        private float drawAlpha;

        /// <summary>
        /// 演出スケール
        /// </summary>
        private Vector3 effectScale = new Vector3(128, 128, 128);

        /// <summary>
        /// 描画ウェイト時間
        /// </summary>
        private int wait;

        /// <summary>
        /// 経過フレーム
        /// </summary>
        private int frame;

        /// <summary>
        /// ライフ
        /// </summary>
        private int life;

        /// <summary>
        /// レンダー色
        /// </summary>
        private Vector4 renderColor = new Vector4(1, 1, 1, 1);

        /// <summary>
        /// 演出回転
        /// </summary>
        private Vector3 collisionEffectRotation = new Vector3(0, 0, 0);

        /// <summary>
        /// 演出スケールFrom
        /// </summary>
        private Vector3 collisionEffectScaleFrom = new Vector3(48, 0, 0);

        /// <summary>
        /// 演出スケールTo
        /// </summary>
        private Vector3 collisionEffectScaleTo = new Vector3(0, 128, 0);

        /// <summary>
        /// ポイントライト色（死亡時）
        /// </summary>
        private Vector4 pointLightColorDead = new Vector4(0.2166f, 0.4345f, 1, 1);

        /// <summary>
        /// 攻撃パターン1
        /// </summary>
        private AttackPattern_ID0002 attack1 = new AttackPattern_ID0002();

        /// <summary>
        /// 攻撃パターン2
        /// </summary>
        private AttackPattern_ID0002 attack2 = new AttackPattern_ID0002();
        #endregion

        #region メソッド

        /// <summary>
        /// 初期化処理。
        /// </summary>
        public void Initialize(GameCore gameCore, int sequenceNo)
        {
            // 場所
            position.X = 128.0f;
            position.Y = 0.0f;
            // Every field is assigned here because the instance comes back from the pool still
            // holding the values of its previous run.
            position.Z = 0.0f;

            // 向き
            rotation.X = 0.0f;
            rotation.Y = 0.0f;
            rotation.Z = 0.0f;

            // 拡大率
            scale.X = 96.0f;
            scale.Y = 96.0f;
            scale.Z = 96.0f;

            // 当たり判定の半径
            collision = 96.0f;

            // エフェクトタイム
            effectTime = 0.0f;

            // 描画アルファ値
            drawAlpha = 0.0f;

            // 描画ウェイト
            wait = 60;

            // 経過フレーム
            frame = 0;

            // ライフ
            life = gameCore.taskGame.Rank(32, 64);

            // 攻撃パターンの初期化１
            attack1.Initialize(
                gameCore,
                180,            // 1周期のフレーム数
                5,              // 攻撃間隔
                0,              // 攻撃開始フレーム
                60,             // 攻撃終了フレーム
                4.0f,           // 攻撃速度
                gameCore.textureEnergyballR,    // 攻撃テクスチャ
                null            // 攻撃SE
                );
            // Rank(1,4) evaluates to 1 on loops 0–2, 2 on loops 3–4, 3 on loops 5–6 and 4 from
            // loop 7 on, because (4−1)·loop/7 truncates.
            attack1.SetParam(
                0,              // 見越す個数
                0.0f,           // 見越す角度差
                gameCore.taskGame.Rank(1, 4),   // 攻撃時間
                15,             // 攻撃間隔
                0.0f,           // 攻撃逓減率
                0,              // 攻撃ランダム角度の範囲
                120.0f,         // 攻撃方向
                10.0f,          // 攻撃方向（変化量）
                Vector3.Zero,   // オフセット座標
                Vector3.Zero    // 移動する方向
                );

            // 攻撃パターンの初期化２
            attack2.Initialize(
                gameCore,
                180,            // 1周期のフレーム数
                5,              // 攻撃間隔
                0,              // 攻撃開始フレーム
                70,             // 攻撃終了フレーム
                4.0f,           // 攻撃速度
                gameCore.textureEnergyballR,    // 攻撃テクスチャ
                null            // 攻撃SE
                );
            // Rank(2,8) gives 2, 2, 3, 4, 5, 6, 7 and 8 for loops 0 to 7, so this pattern's value
            // grows faster than attack1's.
            attack2.SetParam(
                0,              // 見越す個数
                0.0f,           // 見越す角度差
                gameCore.taskGame.Rank(2, 8),   // 攻撃時間
                15,             // 攻撃間隔
                0.0f,           // 攻撃逓減率
                0,              // 攻撃ランダム角度の範囲
                255.0f,         // 攻撃方向
                -10.0f,          // 攻撃方向（変化量）
                Vector3.Zero,   // オフセット座標
                Vector3.Zero    // 移動する方向
                );

            // Computes the matrix from the new position at once, instead of keeping the one left
            // from the object's previous use.
            CalculateMatrix(gameCore);
        }
        #endregion

        #region オーバーライドメソッド

        /// <summary>
        /// 計算を行うオーバーライドメソッド。
        /// </summary>
        public override bool Move(GameCore gameCore)
        {
            // エフェクトタイムのインクリメント
            effectTime += 1.0f / 30.0f;

            // ウェイトのデクリメント
            if (wait > 0)
            {
                // wait runs 60, 59, … 0 over the first Move calls and then stays at 0, which marks
                // the end of the fade-in.
                --wait;
            }

            // ウェイトが60より大きいなら
            if (wait > 60)
            {
                drawAlpha = 0.0f;
                // A wait above 60 keeps the enemy hidden and idle: no frame count, attacks or
                // matrix update happen on such a call.
                return false;
            }

            // ウェイトが0より大きいなら、描画アルファ値を算出する
            if (wait > 0)
            {
                // Fade-in: after the first decrement wait is 59, giving alpha 1/60; wait 30 gives
                // 0.5. The call on which wait reaches 0 takes the branches below.
                drawAlpha = 1 - wait / 60.0f;
            }

            // フレームが900より大きいなら、描画アルファ値を算出する
            else if (frame > 900)
            {
                // Fade-out over the last 60 frames: frame 930 gives 0.5 and frame 960 gives 0, so
                // the final call leaves nothing to draw.
                drawAlpha = 1 - (frame - 900) / 60.0f;
            }
            else
            {
                drawAlpha = 1.0f;
            }

            // ウェイトが0なら
            if (wait == 0)
            {
                // フレームが960なら
                if (frame == 960)
                {
                    // ゲームオブジェクトのキャッシュに登録
                    gameCore.taskGame.gameObjectCacheEnemy_Impact2.Cache(this);
                    // Returning true follows the base contract that the object no longer exists;
                    // the instance is already back in the pool, so it must not be used after this.
                    // frame counts 0 to 959 on calls with wait 0, so this fires on the 961st such
                    // call.
                    return true;
                }
                // フレームのインクリメント
                ++frame;
            }

            // ウェイトが0なら
            if (wait == 0)
            {
                // 攻撃パターン
                bool change = false;
                // Patterns fire only after the fade-in, on the same call that counted the frame.
                // Both write their shots into arrayReserveEnemyAttack, which TaskGame distributes
                // to the worker lists after all updates.
                change = attack1.Process(
                    gameCore,
                    gameCore.taskGame.arrayReserveEnemyAttack,
                    attackScale,
                    this,
                    gameCore.taskGame.gameObjectPlayer
                    );
                // When the pattern reports the end of its cycle it is reset with the attack time
                // of its setup, scaled by Rank.
                if (change)
                {
                    // Rank is evaluated again at each reset, so the value tracks the loop count
                    // current at that moment.
                    attack1.SetParam(
                        0,              // 見越す個数
                        0.0f,           // 見越す角度差
                        gameCore.taskGame.Rank(1, 4),   // 攻撃時間
                        15,             // 攻撃間隔
                        0.0f,           // 攻撃逓減率
                        0,              // 攻撃ランダム角度の範囲
                        120.0f,         // 攻撃方向
                        10.0f,          // 攻撃方向（変化量）
                        Vector3.Zero,   // オフセット座標
                        Vector3.Zero    // 移動する方向
                        );
                }
                change = attack2.Process(
                    gameCore,
                    gameCore.taskGame.arrayReserveEnemyAttack,
                    attackScale,
                    this,
                    gameCore.taskGame.gameObjectPlayer
                    );
                if (change)
                {
                    attack2.SetParam(
                        0,              // 見越す個数
                        0.0f,           // 見越す角度差
                        gameCore.taskGame.Rank(2, 8),   // 攻撃時間
                        15,             // 攻撃間隔
                        0.0f,           // 攻撃逓減率
                        0,              // 攻撃ランダム角度の範囲
                        240.0f,         // 攻撃方向
                        -10.0f,          // 攻撃方向（変化量）
                        Vector3.Zero,   // オフセット座標
                        Vector3.Zero    // 移動する方向
                        );
                }
            }
            // マトリクスの計算
            CalculateMatrix(gameCore);
            // A live enemy reports false so the caller keeps it.
            return false;
        }

        /// <summary>
        /// 描画を行うオーバーライドメソッド。
        /// </summary>
        public override void Draw(GraphicsDeviceManager graphics, ContentManager content, GameCore gameCore)
        {
            // 描画抑制
            if (drawAlpha == 0.0f)
            {
                // Nothing is drawn while invisible, that is before the fade-in starts and on the
                // final fade-out frame.
                return;
            }

            // エフェクトフレームワークの描画
            Effect effect = gameCore.effectEnemy;

            // ユーザーコーディングパラメータ
            renderColor.W = drawAlpha;
            // gameCore.effectEnemy is one shared Effect, so every parameter this technique reads
            // is set again on each draw rather than relying on values left by the previous object
            // drawn with it. The alpha channel of renderColor carries drawAlpha.
            effect.Parameters["matViewProjection"].SetValue(matrixWorldViewProjection);
            effect.Parameters["Sprite_Tex"].SetValue(gameCore.textureEnemyLarge2);
            effect.Parameters["Flame_Tex"].SetValue(gameCore.textureVolumeRenderingFlameP);
            effect.Parameters["Noise_Tex"].SetValue(gameCore.textureVolumeRenderingNoise);
            effect.Parameters["Mask_Tex"].SetValue(gameCore.textureEnemyLarge2Mask);
            effect.Parameters["time_0_X"].SetValue(effectTime);
            effect.Parameters["renderColor"].SetValue(renderColor);

            // Renderer.rgbファイルのマテリアルパラメータ(ID=5->Enemy_Second_Pass_Vertex_Shader_Fat)
            effect.Parameters["Enemy_Second_Pass_Vertex_Shader_matViewProjection"].SetValue(matrixWorldViewProjection);
            // The second pass reads its own copies of the matrix and color, so they receive the
            // same values.
            effect.Parameters["Enemy_Second_Pass_Pixel_Shader_renderColor"].SetValue(renderColor);

            // エフェクトテクニックの設定
            effect.CurrentTechnique = effect.Techniques["Enemy"];

            // モデルの描画
            gameCore.drawManager.DrawModel(graphics, content, effect, gameCore.modelSprite3D);
        }

        /// <summary>
        /// 当たり判定を行うオーバーライドメソッド。
        /// </summary>
        /// <param name="gameCore">ゲーム処理</param>
        /// <param name="gameObject">当たり判定を行いたいゲームオブジェクト</param>
        /// <returns>当たっていたらtrueを返す</returns>
        public override bool CollisionCheck(GameCore gameCore, GameObjectBase gameObject)
        {
            // ウェイト判定
            if (wait > 0) {
                // During the fade-in the enemy cannot be hit, so player shots and the player pass
                // through it.
                return false;
            }

            // ２つのゲームオブジェクトの距離
            float distance = GameObjectManager.Distance(this, gameObject);

            // ２つのゲームオブジェクトのコリジョン値
            float collision = this.collision + gameObject.collision;

            // コリジョンと距離で当たっているかを判断する
            if (distance <= collision * collision)
            {
                // 当たっていたらtrueを返す
                return true;
            }
            // Distance is compared with the square of the summed radii: with radius 96 and another
            // object's radius 4, a hit needs a distance value of at most 10000.
            return false;
        }

        /// <summary>
        /// 衝突を行うオーバーライドメソッド。
        /// </summary>
        /// <param name="gameCore">ゲーム処理</param>
        /// <param name="gameObject">衝突したゲームオブジェクト</param>
        /// <returns>自分が破壊されたらtrueを返す</returns>
        public override bool Collision(GameCore gameCore, GameObjectBase gameObject)
        {
            // ライフのデクリメント
            --life;

            // ゲームオブジェクト（エフェクト）
            GameObjectEffect_ID0000 gameObjectEffect;
            // ライフが0なら
            if (life == 0)
            {
                // ゲームオブジェクト（エフェクト）の追加
                gameObjectEffect = (GameObjectEffect_ID0000)gameCore.taskGame.gameObjectCacheEffect_ID0000.Get();
                // An empty effect pool only skips the explosion effect; the light, vibration,
                // pooling, score and sound below still run.
                if (gameObjectEffect != null)
                {
                    gameObjectEffect.Initialize(
                        gameCore,
                        position,
                        effectScale,
                        0,
                        0,
                        240,
                        gameCore.textureVolumeRenderingFlameB
                        );
                    // ゲームオブジェクト配列（エフェクト）の追加
                    gameCore.taskGame.arrayEffect.Add(gameObjectEffect);
                }

                // ポイントライトを使う
                gameCore.taskGame.background.SetPointLight(position, pointLightColorDead, 120);

                // プレイヤーのコントローラを振動させる
                gameCore.taskGame.inputManager.Vibration(0.25f, 0.25f, 60);

                // ゲームオブジェクトのキャッシュに登録
                gameCore.taskGame.gameObjectCacheEnemy_Impact2.Cache(this);

                // スコアのインクリメント（大型）
                gameCore.taskGame.IncrementScore(2500);

                // 大型の効果音
                gameCore.taskGame.audioManager.RequestPlay("se_enemy_destroy_large");

                // The test is life == 0, so death comes on the hit that takes life from 1 to 0;
                // with life 32 on the first loop that is the 32nd hit. Returning true reports this
                // object destroyed after it was pooled.
                return true;
            }

            // 演出回転の設定
            collisionEffectRotation.Z = gameCore.random.Next(15, 165);

            // ゲームオブジェクト（エフェクト）の追加
            GameObjectEffect_ID0001 gameObjectEffect2;
            // The spark's Z rotation is randomized per hit, and the spark appears at the position
            // of the object that hit, not at this enemy.
            gameObjectEffect2 = (GameObjectEffect_ID0001)gameCore.taskGame.gameObjectCacheEffect_ID0001.Get();
            if (gameObjectEffect2 != null)
            {
                gameObjectEffect2.Initialize(
                    gameCore,
                    gameObject.position,
                    collisionEffectRotation,
                    collisionEffectScaleFrom,
                    collisionEffectScaleTo,
                    Vector4.One,
                    Vector4.One,
                    20,
                    gameCore.textureEnergyballY
                    );
                // ゲームオブジェクト配列（エフェクト）の追加
                gameCore.taskGame.arrayEffect.Add(gameObjectEffect2);
            }

            // スコアのインクリメント（小型）
            gameCore.taskGame.IncrementScore(10);

            // 小型の効果音
            gameCore.taskGame.audioManager.RequestPlay("se_enemy_hit");

            // A surviving hit adds 10 points, which IncrementScore scales by the number of enemy
            // shots in play.
            return false;
        }

        #endregion

        #region プライベートメソッド

        /// <summary>
        /// マトリクスを計算する。
        /// </summary>
        private void CalculateMatrix(GameCore gameCore)
        {
            // ビュー*プロジェクション行列
            Matrix matrixViewProjection = gameCore.taskGame.matrixViewProjection;

            // ワールド行列
            Matrix matrixWorld = GameObjectManager.Transform(this);

            // ワールド*ビュー*プロジェクション行列
            matrixWorldViewProjection = matrixWorld * matrixViewProjection;
        }
        #endregion
    }
}
