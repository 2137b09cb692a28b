/*
 * Implements a pooled, camera-facing sprite effect that linearly blends its scale and RGBA colour
 * from start values to end values over dispFrame frames. After that, it returns itself to
 * gameObjectCacheEffect_ID0001. Initialize starts the scale at scaleFrom and resets the frame
 * counter. Each Move computes the blend factor from the count before incrementing it, then
 * rebuilds the matrix for Draw. The enemy in this document uses it as a hit spark; it never
 * collides.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace SymphonyEngine
{
    /// <summary>
    /// エフェクトクラス。
    /// </summary>
    public class GameObjectEffect_ID0001 : GameObjectBase
    {
        /// <summary>
        /// Frames the effect lasts; when the counter equals this value, Move recycles the effect.
        /// </summary>
        private int dispFrame;                      // 表示フレーム数。
        /// <summary>
        /// Frames processed so far, from 0 to dispFrame.
        /// </summary>
        private int dispFrameCnt;                   // 経過フレーム数。
        private Texture2D texture;                  // ベーステクスチャ。
        /// <summary>
        /// Colour sent to the shader; Move rewrites it each frame, and Initialize does not reset
        /// it.
        /// </summary>
        private Vector4 renderColor = new Vector4(1.0f, 1.0f, 1.0f, 1.0f);
        /// <summary>
        /// Start and end of the scale blend; the current scale is written into the inherited scale
        /// field.
        /// </summary>
        private Vector3 scaleFrom = new Vector3(0.0f, 0.0f, 0.0f);
        private Vector3 scaleTo = new Vector3(0.0f, 0.0f, 0.0f);
        /// <summary>
        /// Start and end of the colour blend, with W as alpha.
        /// </summary>
        private Vector4 renderColorFrom = new Vector4(0.0f, 0.0f, 0.0f, 0.0f);
        private Vector4 renderColorTo = new Vector4(0.0f, 0.0f, 0.0f, 0.0f);

        /// <summary>
        /// コンストラクタ。
        /// </summary>
        public GameObjectEffect_ID0001()
        {
        }

        /// <summary>
        /// 初期化を行います。
        /// </summary>
        /// <param name="gameCore">ゲーム全体を管理するゲームコアクラスのインスタンス。</param>
        /// <param name="position">座標。</param>
        /// <param name="rotation">回転角度。</param>
        /// <param name="scaleFrom">開始スケーリング。</param>
        /// <param name="scaleTo">終了スケーリング。</param>
        /// <param name="renderColorFrom">開始描画色。</param>
        /// <param name="renderColorTo">終了描画色。</param>
        /// <param name="dispFrame">表示フレーム数。</param>
        /// <param name="texture">ベーステクスチャ。</param>
        public void Initialize(GameCore gameCore, Vector3 position, Vector3 rotation, Vector3 scaleFrom, Vector3 scaleTo, Vector4 renderColorFrom, Vector4 renderColorTo, int dispFrame, Texture2D texture)
        {
            // 各属性を初期化。
            this.position.X = position.X;
            this.position.Y = position.Y;
            this.position.Z = position.Z;
            this.rotation.X = rotation.X;
            this.rotation.Y = rotation.Y;
            this.rotation.Z = rotation.Z;
            // The visible scale begins at scaleFrom, matching a blend factor of 0.
            this.scale.X = scaleFrom.X;
            this.scale.Y = scaleFrom.Y;
            this.scale.Z = scaleFrom.Z;
            this.scaleFrom.X = scaleFrom.X;
            this.scaleFrom.Y = scaleFrom.Y;
            this.scaleFrom.Z = scaleFrom.Z;
            this.scaleTo.X = scaleTo.X;
            this.scaleTo.Y = scaleTo.Y;
            this.scaleTo.Z = scaleTo.Z;
            this.renderColorFrom.X = renderColorFrom.X;
            this.renderColorFrom.Y = renderColorFrom.Y;
            this.renderColorFrom.Z = renderColorFrom.Z;
            this.renderColorFrom.W = renderColorFrom.W;
            this.renderColorTo.X = renderColorTo.X;
            this.renderColorTo.Y = renderColorTo.Y;
            this.renderColorTo.Z = renderColorTo.Z;
            this.renderColorTo.W = renderColorTo.W;
            this.dispFrame = dispFrame;
            // The counter restarts, so a recycled effect blends from its start values again.
            this.dispFrameCnt = 0;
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
                gameCore.taskGame.gameObjectCacheEffect_ID0001.Cache(this);
                // 終了。
                return true;
            }

            // スケーリング。
            float scaler = (float)dispFrameCnt / (float)dispFrame;
            // The blend factor runs 0, 1/N, …, (N-1)/N, so the end values are approached but never
            // drawn exactly. With N = 20, from (48, 0, 0) and to (0, 128, 0), count 10 gives scale
            // (24, 64, 0). A dispFrame of 0 ends the effect before this division.
            scale.X = ((scaleTo.X - scaleFrom.X) * scaler) + scaleFrom.X;
            scale.Y = ((scaleTo.Y - scaleFrom.Y) * scaler) + scaleFrom.Y;
            scale.Z = ((scaleTo.Z - scaleFrom.Z) * scaler) + scaleFrom.Z;
            // Each colour channel blends the same way, including alpha in W.
            renderColor.X = ((renderColorTo.X - renderColorFrom.X) * scaler) + renderColorFrom.X;
            renderColor.Y = ((renderColorTo.Y - renderColorFrom.Y) * scaler) + renderColorFrom.Y;
            renderColor.Z = ((renderColorTo.Z - renderColorFrom.Z) * scaler) + renderColorFrom.Z;
            renderColor.W = ((renderColorTo.W - renderColorFrom.W) * scaler) + renderColorFrom.W;

            // フレームを進める。
            dispFrameCnt++;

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
            Effect effect = gameCore.effectLightning;

            // 描画を開始する。
            effect.Parameters["matViewProjection"].SetValue(matrixWorldViewProjection);
            effect.Parameters["base_Tex"].SetValue(texture);
            // The blended colour tints the texture in the shader.
            effect.Parameters["renderColor"].SetValue(renderColor);
            effect.CurrentTechnique = effect.Techniques["Lightning"];
            // The effect is drawn on gameCore.modelSprite3D.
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

            // The inverse view matrix is applied before the translation, as in the explosion
            // effect, so the sprite keeps facing the camera.
            Matrix matrixWorld = Matrix.CreateScale(this.scale) * Matrix.CreateRotationY(MathHelper.ToRadians(this.rotation.Y)) * Matrix.CreateRotationX(MathHelper.ToRadians(this.rotation.X)) * Matrix.CreateRotationZ(MathHelper.ToRadians(this.rotation.Z));

            // ワールドビュー射影行列を計算する。
            this.matrixWorldViewProjection = matrixWorld * matrixViewInverse * Matrix.CreateTranslation(this.position) * matrixViewProjection;
        }
    }
}
