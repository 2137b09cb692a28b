/*
 * Implements one pooled bullet that is taken from and returned to the game's attack cache.
 * Initialize copies its launch state and computes its matrix. Move runs once per frame: it first
 * counts down a start delay, then steps along its heading, recycles itself once it leaves a
 * screen-sized box, and can bend its heading for a set number of frames. While the delay runs,
 * Draw and CollisionCheck do nothing. A hit, reported through Collision, returns the bullet to the
 * cache, and a true result tells the caller the bullet has ended.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace SymphonyEngine
{
    /// <summary>
    /// 攻撃クラス。
    /// </summary>
    public class GameObjectAttack : GameObjectBase
    {
        /// <summary>
        /// While positive, the bullet does not move, draw or collide.
        /// </summary>
        private int wait;                                // 移動を開始するのまでの時間。
        /// <summary>
        /// Heading in degrees: 0 moves toward +X and 90 toward +Y, since Move steps by its cosine
        /// and sine.
        /// </summary>
        private float direction;                         // 方向。
        private float speed;                             // 速度。
        private GameObjectAttackTransitionFunction transitionFunction;    // 推移処理。
        /// <summary>
        /// Number of frames over which the heading is still steered; it counts down to 0.
        /// </summary>
        private int transitionFrame;                             // 推移実行中フレーム。
        /// <summary>
        /// For Add, the degrees added each frame; for Sin and Cos, the amplitude of the per-frame
        /// change.
        /// </summary>
        private float transitionParam;                             // 推移パラメータ。
        /// <summary>
        /// Degrees that transitionTheta advances each frame in Sin and Cos modes.
        /// </summary>
        private float transitionSpeed;                             // 推移速度。
        private float transitionTheta;                             // 推移現在角度。
        private Texture2D texture;                              // ベーステクスチャ。

        /// <summary>
        /// コンストラクタ。
        /// </summary>
        public GameObjectAttack()
        {
        }

        /// <summary>
        /// 初期化を行います。
        /// </summary>
        /// <param name="gameCore">ゲーム全体を管理するゲームコアクラスのインスタンス。</param>
        /// <param name="position">座標。</param>
        /// <param name="scale">スケール。</param>
        /// <param name="wait">移動を開始するのまでの時間。</param>
        /// <param name="direction">方向。</param>
        /// <param name="speed">速度。</param>
        /// <param name="transitionFunction">推移処理。</param>
        /// <param name="transitionFrame">推移実行中フレーム。</param>
        /// <param name="transitionParam">推移パラメータ。</param>
        /// <param name="transitionSpeed">推移速度。</param>
        /// <param name="texture">ベーステクスチャ。</param>
        public void Initialize(GameCore gameCore, Vector3 position, Vector3 scale, int wait, float direction, float speed, GameObjectAttackTransitionFunction transitionFunction, int transitionFrame, float transitionParam, float transitionSpeed, Texture2D texture)
        {
            // 座標を設定。
            this.position.X = position.X;
            // Components are copied one by one into the inherited position.
            this.position.Y = position.Y;
            this.position.Z = position.Z;

            // 回転角度を設定。
            this.rotation.X = 0.0f;
            // Rotation is cleared here; Move later copies the heading into rotation.Z.
            this.rotation.Y = 0.0f;
            this.rotation.Z = 0.0f;

            // スケーリングを設定。
            this.scale.X = scale.X;
            this.scale.Y = scale.Y;
            this.scale.Z = scale.Z;

            // コリジョンを設定。
            collision = 8.0f;

            // 各属性を初期化。
            this.wait = wait;
            this.direction = direction;
            this.speed = speed;
            this.transitionFunction = transitionFunction;
            this.transitionFrame = transitionFrame;
            this.transitionParam = transitionParam;
            this.transitionSpeed = transitionSpeed;
            // The phase restarts for every reuse, so Sin mode's first step adds the full
            // transitionParam (cos 0 = 1) and Cos mode's first step adds 0.
            this.transitionTheta = 0.0f;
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
            // ウェイトの確認。
            if (wait > 0)
            {
                // 待機時間を減少。
                wait--;
                // While waiting, the matrix from Initialize is left unchanged.
                return false;
            }

            // 方向をモデルに反映する。
            rotation.Z = direction;

            // 前進。
            position.X += (float)Math.Cos(MathHelper.ToRadians(direction)) * speed;
            // For example, a heading of 90 with speed 4 moves the bullet by about (0, 4) per
            // frame.
            position.Y += (float)Math.Sin(MathHelper.ToRadians(direction)) * speed;

            // 画面外に出たかを判定するため、攻撃の最大スケールを算出して3D座標系の制限をセットする。
            float maxScale = scale.X;
            // The largest scale axis widens the box, so a large bullet is recycled only once it is
            // fully outside the screen area.
            if (maxScale < scale.Y) maxScale = scale.Y;
            if (maxScale < scale.Z) maxScale = scale.Z;
            // With scale (16, 8, 8), the bullet is recycled beyond |X| > 336 or |Y| > 196.
            float outerScreenX = 320.0f + maxScale;
            float outerScreenY = 180.0f + maxScale;
            // The test runs after this frame's step but before steering, so a bullet leaving the
            // box is recycled without being steered.
            if (position.X < -outerScreenX || position.X > outerScreenX || position.Y < -outerScreenY || position.Y > outerScreenY)
            {
                // タスクからキャッシュに移動。
                gameCore.taskGame.gameObjectCacheAttack.Cache(this);
                // 終了。
                return true;
            }

            // 移動算出。
            if (transitionFrame > 0)
            {
                // The count drops before steering is applied, so a starting value of N gives
                // exactly N steered frames.
                transitionFrame--;
                // GameObjectAttackTransitionFunction.None matches none of these branches, so the
                // heading stays fixed.
                if (transitionFunction == GameObjectAttackTransitionFunction.Add)
                {
                    // 加算。
                    direction += transitionParam;
                }
                else if (transitionFunction == GameObjectAttackTransitionFunction.Sin)
                {
                    // Sin波は前進に対する角度の加算値を算出する。
                    direction += transitionParam * (float)Math.Cos(MathHelper.ToRadians(transitionTheta));
                    // With transitionParam 2 and transitionSpeed 90, the heading changes by +2 on
                    // the first steered frame and by about 0 on the second.
                    transitionTheta += transitionSpeed;
                }
                else if (transitionFunction == GameObjectAttackTransitionFunction.Cos)
                {
                    // Cos波は前進に対する角度の加算値を算出する。
                    direction += transitionParam * (float)Math.Sin(MathHelper.ToRadians(transitionTheta));
                    // This mirrors the Sin branch with sine and cosine swapped.
                    transitionTheta += transitionSpeed;
                }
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
            // ウェイトの確認。
            if (wait > 0)
            {
                // A bullet that is still waiting stays hidden.
                return;
            }

            // 描画で使用するエフェクトを取得する。
            Effect effect = gameCore.effectLightning;

            // プリミティブの描画を開始する。
            effect.Parameters["matViewProjection"].SetValue(matrixWorldViewProjection);
            // These parameter names must exist in gameCore.effectLightning.
            effect.Parameters["base_Tex"].SetValue(texture);
            // Vector4.One draws the texture at full colour and opacity.
            effect.Parameters["renderColor"].SetValue(Vector4.One);
            effect.CurrentTechnique = effect.Techniques["Lightning"];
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
            // A waiting bullet is held and hidden, so it hits nothing.
            if (wait > 0)
            {
                return false;
            }

            // 距離チェック。
            float distance = GameObjectManager.Distance(this, gameObject);
            // The squared distance from Distance is compared with the square of the summed radii;
            // with this bullet's 8 and a radius of 96, the threshold is 104 * 104 = 10816.
            float collisionDistance = this.collision + gameObject.collision;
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
            // タスクからキャッシュに移動。
            gameCore.taskGame.gameObjectCacheAttack.Cache(this);
            // 終了。
            return true;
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
