/*
 * Drives one pooled enemy that waits for a staggered delay, fades in, circles a fixed center at a
 * constant angular speed, fires through an attack pattern once fully spawned, then fades out and
 * returns itself to its cache. Initialize picks the delay and starting angle from sequenceNo,
 * resets timers and life, and sets up the attack. Move advances the timers, the opacity, the
 * position and the world-view-projection matrix, and Draw renders from the drawAlpha and matrix
 * that Move last wrote. CollisionCheck ignores contact until the delay ends, and Collision counts
 * down life, spawning hit or kill effects.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace SymphonyEngine
{
    public class GameObjectEnemy_ID0003 : GameObjectBase
    {
        /// <summary>
        /// Shader time, advanced by 1/30 on every Move call, including the hidden ones. Initialize
        /// never resets it, so it keeps growing when the object is reused from the cache.
        /// </summary>
        private float effectTime;

        /// <summary>
        /// Opacity from 0 to 1, written by Move. Draw renders nothing while it is exactly 0.
        /// </summary>
        private float drawAlpha;

        /// <summary>
        /// Frames left before the enemy acts. Above 60 it stays hidden and still, from 60 down to 1
        /// it fades in while moving, and at 0 it attacks and can be hit.
        /// </summary>
        private int wait;

        /// <summary>
        /// Frames counted once wait reaches 0. The fade-out starts after 300, and at 360 the enemy
        /// caches itself.
        /// </summary>
        private int frame;

        /// <summary>
        /// Hits remaining. Collision kills the enemy when this reaches exactly 0.
        /// </summary>
        private int life;

        private Vector3 attackScale = new Vector3(16, 8, 8);

        private Vector3 effectScale = new Vector3(48, 48, 48);

        private Vector4 renderColor = new Vector4(1, 1, 1, 1);

        private Vector3 collisionEffectRotation = new Vector3(0, 0, 0);

        /// <summary>
        /// Start and end scale of the spark spawned on a non-lethal hit.
        /// </summary>
        private Vector3 collisionEffectScaleFrom = new Vector3(48, 0, 0);

        private Vector3 collisionEffectScaleTo = new Vector3(0, 128, 0);

        private Vector3 center = new Vector3(0, 0, 0);
        private Vector3 range = new Vector3(0, 0, 0);

        /// <summary>
        /// Current angle on the circle in degrees. It is converted to radians only when the
        /// position is computed.
        /// </summary>
        private float theta;
        private float transition;

        private AttackPattern_ID0000 attack = new AttackPattern_ID0000();

        /// <summary>
        /// 初期化処理を行います.
        /// </summary>
        public void Initialize(GameCore gameCore, int sequenceNo)
        {
            // 現れるタイミング.
            int[] wait = { 0, 20, 40, 60, 0, 20, 40, 60 };
            // 発生位置.
            float[] angle = { 90, 90, 90, 90, 270, 270, 270, 270 };

            // 位置を初期化する.
            position.X = 0;
            position.Y = 0;
            position.Z = 0;

            // 回転を初期化する.
            rotation.X = 0;
            rotation.Y = 0;
            rotation.Z = 0;

            // 拡縮を初期化する.
            scale.X = 24;
            scale.Y = 24;
            scale.Z = 24;

            // 自機との判定を初期化する.
            collision = 24;

            drawAlpha = 0;

            // sequenceNo must be 0 to 7 to index both local arrays. For example, 5 gives wait 80
            // and theta 270: the enemy stays hidden 20 frames, then fades in starting at (120 + 0,
            // 0 - 120) = (120, -120).
            this.wait = 60 + wait[sequenceNo];
            frame = 0;
            life = gameCore.taskGame.Rank(4, 8);

            // 中心点.
            center.X = 120;
            center.Y = 0;
            center.Z = 0;

            // 旋回半径.
            range.X = 120;
            range.Y = 120;
            range.Z = 0;

            // 現在の角度.
            theta = angle[sequenceNo];

            // 移行値.
            transition = 2;

            // 攻撃パターンを初期化する.
            attack.Initialize(gameCore, 360, gameCore.taskGame.Rank(300, 120), 60, 360, gameCore.taskGame.Rank(2f, 4f), gameCore.textureEnergyballR, null);

            // 攻撃パラメータを設定する.
            attack.SetParam(
                0,
                0,
                1,
                0,
                0.5f,
                0,
                Vector3.Zero,
                Vector3.Zero);

            // 行列を計算する.
            CalculateMatrix(gameCore);
        }

        /// <summary>
        /// 移動処理を行います.
        /// </summary>
        public override bool Move(GameCore gameCore)
        {
            effectTime += 1.0f / 30.0f;

            // Decremented before the checks below. A wait of 60 therefore shows alpha 1 - 59/60 on
            // the first call.
            if (wait > 0)
            {
                wait--;
            }

            // 移動を遅延させる.
            if (wait > 60)
            {
                // No position or matrix update happens here, so the enemy neither moves nor turns
                // while hidden.
                drawAlpha = 0;
                return false;
            }

            // 出現中・消失中は透明度を変化させる.
            if (wait > 0)
            {
                // For example, wait 30 gives alpha 1 - 30/60 = 0.5.
                drawAlpha = 1 - (wait / 60.0f);
            }
            else
            {
                if (frame > 300)
                {
                    // Fades out over the last 60 frames. Frame 330 gives 0.5 and frame 360 gives
                    // 0.
                    drawAlpha = 1 - ((frame - 300) / 60.0f);
                }
                else
                {
                    drawAlpha = 1;
                }
            }

            // 出現後にフレームを進める.
            if (wait == 0)
            {
                // Checked before incrementing, so the enemy runs until frame reaches 360 after
                // wait hits 0. It then returns true without moving or attacking again.
                if (frame == 360)
                {
                    // キャッシュに戻す.
                    gameCore.taskGame.gameObjectCacheEnemy_ID0003.Cache(this);
                    return true;
                }
                frame++;
            }

            // 円運動している.
            position.X = (float)System.Math.Cos(MathHelper.ToRadians(theta)) * range.X + center.X;
            position.Y = (float)System.Math.Sin(MathHelper.ToRadians(theta)) * range.Y + center.Y;
            position.Z = 0;

            theta += transition;

            // 攻撃処理.
            if (wait == 0)
            {
                // Runs only once wait is 0, including during the fade-out frames.
                attack.Process(gameCore, gameCore.taskGame.arrayReserveEnemyAttack, attackScale, this, gameCore.taskGame.gameObjectPlayer);
            }

            // 行列を計算する.
            CalculateMatrix(gameCore);

            return false;
        }

        /// <summary>
        /// 描画処理を行います.
        /// </summary>
        public override void Draw(GraphicsDeviceManager graphics, ContentManager content, GameCore gameCore)
        {
            if (drawAlpha == 0)
            {
                return;
            }

            // エフェクトを取得する.
            Effect effect = gameCore.effectEnemy;

            // Only the alpha of the otherwise white render color changes.
            renderColor.W = drawAlpha;

            // パラメータを設定する.
            effect.Parameters["matViewProjection"].SetValue(matrixWorldViewProjection);
            effect.Parameters["Sprite_Tex"].SetValue(gameCore.textureEnemySmall1);
            effect.Parameters["Flame_Tex"].SetValue(gameCore.textureVolumeRenderingFlameP);
            effect.Parameters["Noise_Tex"].SetValue(gameCore.textureVolumeRenderingNoise);
            effect.Parameters["Mask_Tex"].SetValue(gameCore.textureEnemySmall1Mask);
            effect.Parameters["time_0_X"].SetValue(effectTime);
            effect.Parameters["renderColor"].SetValue(renderColor);
            // The second shader pass takes its own copies of the same matrix and color.
            effect.Parameters["Enemy_Second_Pass_Vertex_Shader_matViewProjection"].SetValue(matrixWorldViewProjection);
            effect.Parameters["Enemy_Second_Pass_Pixel_Shader_renderColor"].SetValue(renderColor);

            // テクニックをセットする.
            effect.CurrentTechnique = effect.Techniques["Enemy"];

            // モデルを描画する.
            gameCore.drawManager.DrawModel(graphics, content, effect, gameCore.modelSprite3D);
        }

        /// <summary>
        /// 衝突判定を行います.
        /// </summary>
        public override bool CollisionCheck(GameCore gameCore, GameObjectBase gameObject)
        {
            if (wait > 0)
            {
                // Cannot be hit during the delay or the fade-in.
                return false;
            }

            // オブジェクトが衝突したか.
            float distance = GameObjectManager.Distance(this, gameObject);
            float collision = this.collision + gameObject.collision;
            // The summed radii are squared, so Distance is compared as a squared distance. For
            // example, radii 24 and 8 give 32, and a hit registers at a value of 1024 or less.
            if (distance <= collision * collision)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 衝突発生時の処理を行います.
        /// </summary>
        public override bool Collision(GameCore gameCore, GameObjectBase gameObject)
        {
            life--;
            if (life == 0)
            {
                // エフェクトを設定する.
                GameObjectEffect_ID0000 effect = (GameObjectEffect_ID0000)gameCore.taskGame.gameObjectCacheEffect_ID0000.Get();
                if (effect != null)
                {
                    effect.Initialize(gameCore, position, effectScale, 0, 0, 240, gameCore.textureVolumeRenderingFlameB);
                    gameCore.taskGame.arrayEffect.Add(effect);
                }

                // キャッシュに戻す.
                gameCore.taskGame.gameObjectCacheEnemy_ID0003.Cache(this);

                // スコアを増加させる.
                gameCore.taskGame.IncrementScore(800);

                // SEを鳴らす.
                gameCore.taskGame.audioManager.RequestPlay("se_enemy_destroy_small");

                return true;
            }

            // Random Z rotation between 15 and 164 so successive sparks differ.
            collisionEffectRotation.Z = gameCore.random.Next(15, 165);

            // エフェクトを設定する.
            GameObjectEffect_ID0001 gameObjectEffect = (GameObjectEffect_ID0001)gameCore.taskGame.gameObjectCacheEffect_ID0001.Get();
            if (gameObjectEffect != null)
            {
                // The spark is placed at the colliding object's position, not at the enemy's.
                gameObjectEffect.Initialize(gameCore, gameObject.position, collisionEffectRotation, collisionEffectScaleFrom, collisionEffectScaleTo, Vector4.One, Vector4.One, 20, gameCore.textureEnergyballY);
                gameCore.taskGame.arrayEffect.Add(gameObjectEffect);
            }

            // スコアを増加させる.
            gameCore.taskGame.IncrementScore(10);

            // SEを鳴らす.
            gameCore.taskGame.audioManager.RequestPlay("se_enemy_hit");

            // 敵の死亡判定はしない.
            return false;
        }

        /// <summary>
        /// 行列を計算します.
        /// </summary>
        private void CalculateMatrix(GameCore gameCore)
        {
            Matrix matrixViewProjection = gameCore.taskGame.matrixViewProjection;

            Matrix matrixWorld = GameObjectManager.Transform(this);
            // World times view-projection, the order used for XNA's row-vector matrices.
            matrixWorldViewProjection = matrixWorld * matrixViewProjection;
        }
    }
}
