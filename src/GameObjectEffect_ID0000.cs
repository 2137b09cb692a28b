/*
 * Implements a pooled explosion effect that lives for a fixed number of frames and then returns
 * itself to its cache. Initialize sets its position, scale, an optional drift and its lifetime.
 * Move counts frames, and once the count reaches dispFrame it recycles the effect and returns
 * true. Draw passes the total and elapsed time in seconds, at 60 frames per second, to the
 * explosion shader. The effect never collides.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace SymphonyEngine
{
    /// <summary>
    /// エフェクトクラス。
    /// </summary>
    public class GameObjectEffect_ID0000 : GameObjectBase
    {
        private float direction;            // 方向。
        private float speed;                // 速度。
        /// <summary>
        /// Lifetime in frames; Move ends the effect when dispFrameCnt equals it, so 0 ends on the
        /// first Move.
        /// </summary>
        private int dispFrame;              // 表示フレーム数。
        private int dispFrameCnt;           // 表示フレーム数のカウンタ。
        /// <summary>
        /// Total lifetime in seconds at 60 frames per second; for example, 240 frames gives 4.0.
        /// </summary>
        private float effectTime;           // 演出用の時間カウンタ。
        /// <summary>
        /// Elapsed seconds, updated each Move from dispFrameCnt.
        /// </summary>
        private float effectTimeCnt;        // 演出用の時間カウンタ。
        private Texture2D texture;          // ベーステクスチャ。

        /// <summary>
        /// コンストラクタ。
        /// </summary>
        public GameObjectEffect_ID0000()
        {
        }

        /// <summary>
        /// 初期化を行います。
        /// </summary>
        /// <param name="gameCore">ゲーム全体を管理するゲームコアクラスのインスタンス。</param>
        /// <param name="position">座標。</param>
        /// <param name="scale">スケール。</param>
        /// <param name="direction">方向。</param>
        /// <param name="speed">速度。</param>
        /// <param name="dispFrame">表示フレーム数。</param>
        /// <param name="texture">ベーステクスチャ。</param>
        public void Initialize(GameCore gameCore, Vector3 position, Vector3 scale, float direction, float speed, int dispFrame, Texture2D texture)
        {
            // 各属性を初期化。
            this.position.X = position.X;
            this.position.Y = position.Y;
            this.position.Z = position.Z;
            // Nothing in this class changes rotation afterwards, so its rotation terms stay at
            // identity.
            this.rotation.X = 0.0f;
            this.rotation.Y = 0.0f;
            this.rotation.Z = 0.0f;
            this.scale.X = scale.X;
            this.scale.Y = scale.Y;
            this.scale.Z = scale.Z;
            this.direction = direction;
            this.speed = speed;
            this.dispFrame = dispFrame;
            this.dispFrameCnt = 0;
            // This value is sent to the shader as effectTime alongside the elapsed time.
            this.effectTime = (float)dispFrame / 60.0f;
            this.effectTimeCnt = 0.0f;
            this.texture = texture;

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
            // 表示時間が終了か。
            if (dispFrameCnt == dispFrame)
            {
                // タスクからキャッシュに移動。
                gameCore.taskGame.gameObjectCacheEffect_ID0000.Cache(this);
                // 終了。
                return true;
            }

            // フレームを進める。
            dispFrameCnt++;
            // The count is raised before the time is derived, so the first Move gives 1/60 s and
            // the last drawn frame reaches effectTime.
            effectTimeCnt = (float)dispFrameCnt / 60.0f;

            // 速度が0の場合は移動を行わない。
            if (speed > 0.0f)
            {
                // 前進。
                position.X += (float)Math.Cos(MathHelper.ToRadians(direction)) * speed;
                // Drift happens only for a positive speed; a zero speed keeps the effect in place.
                position.Y += (float)Math.Sin(MathHelper.ToRadians(direction)) * speed;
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
            // 描画で使用するエフェクトを取得する。
            Effect effect = gameCore.effectExplosion;

            // 描画を開始する。
            effect.Parameters["matViewProjection"].SetValue(matrixWorldViewProjection);
            // The shader receives the flame texture given to Initialize, plus shared noise and
            // mask textures from gameCore.
            effect.Parameters["Flame_Tex"].SetValue(texture);
            effect.Parameters["Noise_Tex"].SetValue(gameCore.textureVolumeRenderingNoise);
            effect.Parameters["Mask_Tex"].SetValue(gameCore.textureExplosionMask);
            // The shader receives both the total duration and the elapsed time.
            effect.Parameters["effectTime"].SetValue(effectTime);
            effect.Parameters["time_0_X"].SetValue(effectTimeCnt);
            effect.CurrentTechnique = effect.Techniques["Explosion"];
            // The effect is drawn on gameCore.modelVolumeRendering rather than the sprite model.
            gameCore.drawManager.DrawModel(graphics, content, effect, gameCore.modelVolumeRendering);
        }

        /// <summary>
        /// コリジョンチェックを行い判定結果を取得します。
        /// </summary>
        /// <param name="gameCore">ゲーム全体を管理するゲームコアクラスのインスタンス。</param>
        /// <param name="gameObject">コリジョン検査を行う対象のゲームオブジェクトクラスのインスタンス。</param>
        /// <returns>コリジョン検査の結果。</returns>
        public override bool CollisionCheck(GameCore gameCore, GameObjectBase gameObject)
        {
            // 判定対象でないから当たらずを返す。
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

            // ビュー逆行列を取得。
            Matrix matrixViewInverse = gameCore.taskGame.matrixViewInverse;

            // The scaled and rotated model is transformed by the inverse view matrix before being
            // moved to position, so its orientation follows the camera rather than staying fixed
            // in world space.
            Matrix matrixWorld = Matrix.CreateScale(this.scale) * Matrix.CreateRotationY(MathHelper.ToRadians(this.rotation.Y)) * Matrix.CreateRotationX(MathHelper.ToRadians(this.rotation.X)) * Matrix.CreateRotationZ(MathHelper.ToRadians(this.rotation.Z));

            // ワールドビュー射影行列を計算する。
            this.matrixWorldViewProjection = matrixWorld * matrixViewInverse * Matrix.CreateTranslation(this.position) * matrixViewProjection;
        }
    }
}
