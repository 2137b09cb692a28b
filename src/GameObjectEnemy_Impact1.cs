/*
 * Implements a pooled large enemy that appears at a fixed point, fades in over 60 frames and fires
 * its attack pattern at the player every active frame. After 900 active frames it fades out over
 * 60 more and returns itself to its cache at frame 960. Each collision costs one life and adds a
 * hit spark, a small score and a sound. When life reaches zero, it adds an explosion effect, a
 * point light, controller vibration, a larger score and a sound, then recycles itself.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace SymphonyEngine
{
    /// <summary>
    /// 敵の体当たり攻撃。
    /// </summary>
    public class GameObjectEnemy_Impact1 : GameObjectBase
    {
        /// <summary>
        /// Scale given to each bullet the attack pattern spawns.
        /// </summary>
        private Vector3 attackScale = new Vector3(16.0f, 8.0f, 8.0f);                       // 攻撃のスケール。
        /// <summary>
        /// Scale of the explosion effect added on destruction.
        /// </summary>
        private Vector3 effectScale = new Vector3(128.0f, 128.0f, 128.0f);                  // エフェクトのスケール。
        private Vector4 renderColor = new Vector4(1.0f, 1.0f, 1.0f, 1.0f);                  // 描画色。
        /// <summary>
        /// Shader time, advanced by 1/30 on every Move, including while waiting.
        /// </summary>
        private float effectTime;                                                           // エフェクト用の時間カウンタ。
        /// <summary>
        /// Opacity from 0 to 1; Draw skips the enemy entirely at exactly 0.
        /// </summary>
        private float drawAlpha;                                                            // 描画の透明度。
        /// <summary>
        /// Frames of fade-in before the enemy can act or be hit.
        /// </summary>
        private int wait;                                                                   // 発生してから動くまでの時間。
        /// <summary>
        /// Active frames counted after the wait has ended; the enemy is recycled at 960.
        /// </summary>
        private int frame;                                                                  // 動き始めてからのフレーム数。
        /// <summary>
        /// Hits remaining; destruction happens when a hit brings it to 0.
        /// </summary>
        private int life;                                                                   // 残り耐久力。
        /// <summary>
        /// Only Z is used, and it is randomised per hit to vary the spark's angle.
        /// </summary>
        private Vector3 collisionEffectRotation = new Vector3(0.0f, 0.0f, 0.0f);            // コリジョンエフェクトの回転角度。
        /// <summary>
        /// The spark shrinks from 48 wide to 0 while growing to 128 tall.
        /// </summary>
        private Vector3 collisionEffectScaleFrom = new Vector3(48.0f, 0.0f, 0.0f);          // コリジョンエフェクトの開始スケール。
        private Vector3 collisionEffectScaleTo = new Vector3(0.0f, 128.0f, 0.0f);           // コリジョンエフェクトの終了スケール。
        /// <summary>
        /// Colour of the point light set on destruction.
        /// </summary>
        private Vector4 pointLightColorDead = new Vector4(0.2166f, 0.4345f, 1.0f, 1.0f);    // 消滅時のポイントライト色。

        // 攻撃パターン。
        private AttackPattern_ID0001 attack = new AttackPattern_ID0001();

        /// <summary>
        /// 初期化を行います。
        /// </summary>
        /// <param name="gameCore">ゲーム全体を管理するゲームコアクラスのインスタンス。</param>
        /// <param name="sequenceNo">シーケンス番号。</param>
        public void Initialize(GameCore gameCore, int sequenceNo)
        {
            // 座標を設定。
            position.X = 128.0f;
            // Every spawn starts from the same point.
            position.Y = 0.0f;
            position.Z = 0.0f;
            // 回転角度を設定。
            rotation.X = 0.0f;
            rotation.Y = 0.0f;
            rotation.Z = 0.0f;
            // スケーリングを設定。
            scale.X = 96.0f;
            scale.Y = 96.0f;
            // The collision radius of 96 matches this scale.
            scale.Z = 96.0f;

            // コリジョンを設定。
            collision = 96.0f;

            // 各属性を初期化。
            effectTime = 0.0f;
            drawAlpha = 0.0f;
            // This equals the fade-in length, so opacity reaches 1 on the first active frame.
            wait = 60;
            frame = 0;
            // Both life and several attack settings come from taskGame.Rank.
            life = gameCore.taskGame.Rank(32, 64);

            // 攻撃属性を初期化。
            attack.Initialize(gameCore, 240, gameCore.taskGame.Rank(40, 15), 0, 180, 4.0f, gameCore.textureEnergyballR, null);
            // The same AttackPattern_ID0001 field is reconfigured on every Initialize, so a
            // recycled enemy does not keep the previous settings.
            attack.SetParam(1, 0, 0.0f, gameCore.taskGame.Rank(10, 20), 5.0f, gameCore.taskGame.Rank(0, 60), gameCore.taskGame.Rank(0.0f, -1.0f), Vector3.Zero, Vector3.Zero, Vector3.Zero);

            // ワールドビュー射影行列を計算。
            CalculateMatrix(gameCore);
        }

        /// <summary>
        /// 移動を行います。
        /// </summary>
        /// <param name="gameCore">ゲーム全体を管理するゲームコアクラスのインスタンス。</param>
        /// <returns>終了フラグ。</returns>
        public override bool Move(GameCore gameCore)
        {
            // エフェクト用の時間カウンタを進める。
            effectTime += 1.0f / 30.0f;

            // 開始前のウェイトを消化。
            if (wait > 0)
            {
                // The decrement comes before the opacity is computed, so the first Move sees a
                // wait of 59 and an alpha of 1/60.
                wait--;
            }
            if (wait > 60)
            {
                drawAlpha = 0.0f;
                return false;
            }

            // 表示判定。
            if (wait > 0)
            {
                // For example, a wait of 30 gives an alpha of 0.5.
                drawAlpha = 1.0f - ((float)wait / 60.0f);
            }
            else if (frame > 900)
            {
                // Frame 930 gives 0.5 and frame 960 gives 0; the frame counter is read here before
                // it advances.
                drawAlpha = 1.0f - ((float)(frame - 900) / 60.0f);
            }
            else
            {
                drawAlpha = 1.0f;
            }

            // ウェイトが終了したタイミングが開始。
            if (wait == 0)
            {
                // 表示時間が終了したか。
                if (frame == 60 + 900)
                {
                    // キャッシュに移動。
                    gameCore.taskGame.gameObjectCacheEnemy_Impact1.Cache(this);
                    // 終了。
                    return true;
                }
                // フレームを進める。
                frame++;
            }

            // 攻撃を処理。
            if (wait == 0)
            {
                // The attack runs every active frame, including during fade-out, and targets the
                // player while filling the enemy attack reserve list.
                attack.Process(gameCore, gameCore.taskGame.arrayReserveEnemyAttack, attackScale, this, gameCore.taskGame.gameObjectPlayer);
            }

            // ワールドビュー射影行列を計算。
            CalculateMatrix(gameCore);

            // 継続。
            return false;
        }

        /// <summary>
        /// 描画を行います。
        /// </summary>
        /// <param name="graphics">GraphicsDeviceManagerのインスタンス。</param>
        /// <param name="content">ContentManagerのインスタンス。</param>
        /// <param name="gameCore">ゲーム全体を管理するゲームコアクラスのインスタンス。</param>
        public override void Draw(GraphicsDeviceManager graphics, ContentManager content, GameCore gameCore)
        {
            // 描画フラグのチェック。
            if (drawAlpha == 0.0f)
            {
                // The enemy is hidden before the first Move and on its final frame.
                return;
            }

            // 描画で使用するエフェクトを取得する。
            Effect effect = gameCore.effectEnemy;

            // プリミティブの描画を開始する。
            renderColor.W = drawAlpha;
            // Alpha is written into the shared colour, which both shader passes receive.
            effect.Parameters["matViewProjection"].SetValue(matrixWorldViewProjection);
            effect.Parameters["Sprite_Tex"].SetValue(gameCore.textureEnemyLarge1);
            effect.Parameters["Flame_Tex"].SetValue(gameCore.textureVolumeRenderingFlameP);
            effect.Parameters["Noise_Tex"].SetValue(gameCore.textureVolumeRenderingNoise);
            effect.Parameters["Mask_Tex"].SetValue(gameCore.textureEnemyLarge1Mask);
            effect.Parameters["time_0_X"].SetValue(effectTime);
            effect.Parameters["renderColor"].SetValue(renderColor);
            // The second pass has its own parameter names for the same matrix and colour.
            effect.Parameters["Enemy_Second_Pass_Vertex_Shader_matViewProjection"].SetValue(matrixWorldViewProjection);
            effect.Parameters["Enemy_Second_Pass_Pixel_Shader_renderColor"].SetValue(renderColor);
            effect.CurrentTechnique = effect.Techniques["Enemy"];
            gameCore.drawManager.DrawModel(graphics, content, effect, gameCore.modelSprite3D);
        }

        /// <summary>
        /// コリジョンチェックを行い判定結果を取得します。
        /// </summary>
        /// <param name="gameCore">ゲーム全体を管理するゲームコアクラスのインスタンス。</param>
        /// <param name="gameObject">コリジョン検査を行う対象のゲームオブジェクトクラスのインスタンス。</param>
        /// <returns>コリジョン検査の結果。</returns>
        public override bool CollisionCheck(GameCore gameCore, GameObjectBase gameObject)
        {
            // ウェイトを確認。
            if (wait > 0)
            {
                // During fade-in, the enemy neither collides nor takes damage.
                return false;
            }

            // 距離チェック。
            float distance = GameObjectManager.Distance(this, gameObject);
            // The enemy's radius of 96 is added to the other object's radius.
            float collisionDistance = this.collision + gameObject.collision;
            // GameObjectManager.Distance returns a squared distance, so it is compared with the
            // squared sum of radii.
            if (distance <= collisionDistance * collisionDistance)
            {
                // 当たり。
                return true;
            }

            // 当たらず。
            return false;
        }

        /// <summary>
        /// コリジョンを処理します。
        /// 同期処理が行われるので、スレッドセーフです。
        /// </summary>
        /// <param name="gameCore">ゲーム全体を管理するゲームコアクラスのインスタンス。</param>
        /// <param name="gameObject">衝突したゲームオブジェクトクラスのインスタンス。</param>
        /// <returns>終了フラグ。</returns>
        public override bool Collision(GameCore gameCore, GameObjectBase gameObject)
        {
            // 耐久力を減少。
            life--;

            // 耐久力チェック。
            if (life == 0)
            {
                // 消滅エフェクトを登録。
                GameObjectEffect_ID0000 gameObjectEffect_ID0000 = (GameObjectEffect_ID0000)gameCore.taskGame.gameObjectCacheEffect_ID0000.Get();
                // When the cache has no free effect, the explosion visual is skipped, but
                // destruction continues.
                if (gameObjectEffect_ID0000 != null)
                {
                    // The explosion stays in place because its speed is 0, and it lasts 240
                    // frames.
                    gameObjectEffect_ID0000.Initialize(gameCore, position, effectScale, 0.0f, 0.0f, 240, gameCore.textureVolumeRenderingFlameB);
                    gameCore.taskGame.arrayEffect.Add(gameObjectEffect_ID0000);
                }

                // ポイントライトを設定。
                gameCore.taskGame.background.SetPointLight(position, pointLightColorDead, 120);

                // 入力デバイスを振動。
                gameCore.taskGame.inputManager.Vibration(0.25f, 0.25f, 60);

                // キャッシュに移動。
                gameCore.taskGame.gameObjectCacheEnemy_Impact1.Cache(this);

                // スコアを加算。
                gameCore.taskGame.IncrementScore(2500);

                // SEを再生。
                gameCore.taskGame.audioManager.RequestPlay("se_enemy_destroy_large");

                // 終了。
                return true;
            }

            // ヒットエフェクトを登録。
            collisionEffectRotation.Z = gameCore.random.Next(15, 165);
            // Random.Next(15, 165) gives a spark angle of 15 to 164 degrees.
            GameObjectEffect_ID0001 gameObjectEffect_ID0001 = (GameObjectEffect_ID0001)gameCore.taskGame.gameObjectCacheEffect_ID0001.Get();
            if (gameObjectEffect_ID0001 != null)
            {
                // The spark appears at the colliding object's position, lasts 20 frames and stays
                // white, so only its scale animates.
                gameObjectEffect_ID0001.Initialize(gameCore, gameObject.position, collisionEffectRotation, collisionEffectScaleFrom, collisionEffectScaleTo, Vector4.One, Vector4.One, 20, gameCore.textureEnergyballY);
                gameCore.taskGame.arrayEffect.Add(gameObjectEffect_ID0001);
            }

            // スコアを加算。
            gameCore.taskGame.IncrementScore(10);

            // SEを再生。
            gameCore.taskGame.audioManager.RequestPlay("se_enemy_hit");

            // 処理は行わない。
            return false;
        }

        /// <summary>
        /// ワールドビュー射影行列を計算する。
        /// </summary>
        /// <param name="gameCore">ゲーム全体を管理するゲームコアクラスのインスタンス。</param>
        private void CalculateMatrix(GameCore gameCore)
        {
            // ビュー射影行列を取得する。
            Matrix matrixViewProjection = gameCore.taskGame.matrixViewProjection;

            // トランスフォーム行列を作成する。
            Matrix matrixTransform = GameObjectManager.Transform(this);

            // ワールドビュー射影行列を計算する。
            this.matrixWorldViewProjection = matrixTransform * matrixViewProjection;
        }
    }
}
