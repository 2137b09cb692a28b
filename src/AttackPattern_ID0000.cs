/*
 * Spawns a spread of attack objects aimed from a shooting object toward a target object. SetParam
 * stores the spread settings and resets the accumulated angles, so it must run before Attack. Each
 * Attack call rotates offset by those angles to find the launch point, then advances the angles by
 * transition, so the launch point can orbit the shooter over repeated calls. It then takes pooled
 * GameObjectAttack instances from the game's attack cache for one centre line plus wideLevel
 * mirrored pairs of lines. Each line gets attackTime shots that start later and move slower the
 * further down the line they are.
 */
using System.Collections;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace SymphonyEngine
{
    /// <summary>
    /// 攻撃情報のクラスです。
    /// </summary>
    public class AttackPattern_ID0000 : AttackPatternBase
    {
        private int wideLevel;                                   // 見越す個数。
        private float wideDirection;                             // 見越す角度差。
        /// <summary>
        /// Number of shots per line; the inner loops run this many times, and 0 spawns nothing.
        /// </summary>
        private int attackTime;                                  // 攻撃時間。
        /// <summary>
        /// Frames between successive shots in one line; shot j is given a wait of attackInterval *
        /// j.
        /// </summary>
        private int attackInterval;                              // 攻撃間隔。
        /// <summary>
        /// Subtracted from speed once per shot index, so later shots in a line are slower.
        /// </summary>
        private float attackSpeedDecay;                          // 攻撃逓減率。
        /// <summary>
        /// Half-width in degrees of the random jitter added to each shot's direction.
        /// </summary>
        private int attackDirectionRange;                        // 攻撃ランダム角度の範囲。

        private Matrix matrixTransform;                          // トランスフォーム行列。
        private Vector3 position = new Vector3();                // 攻撃座標。
        private Vector3 offset = new Vector3(0.0f, 0.0f, 0.0f);          // オフセット座標。
        private Vector3 transition = new Vector3(0.0f, 0.0f, 0.0f);                // 移動する方向。
        /// <summary>
        /// Accumulated rotation angles in degrees, reset to zero by SetParam and advanced by
        /// transition after each Attack computes its launch point.
        /// </summary>
        private Vector3 transform = new Vector3(0.0f, 0.0f, 0.0f);                // 変化角度。

        /// <summary>
        /// コンストラクタ。
        /// </summary>
        public AttackPattern_ID0000()
        {
        }

        /// <summary>
        /// 攻撃データを設定します。
        /// </summary>
        /// <param name="wideLevel">見越す個数。</param>
        /// <param name="wideDirection">見越す角度差。</param>
        /// <param name="attackTime">攻撃時間。</param>
        /// <param name="attackInterval">攻撃間隔。</param>
        /// <param name="attackSpeedDecay">攻撃逓減率。</param>
        /// <param name="attackDirectionRange">攻撃角度のてらし具合。</param>
        /// <param name="offset">オフセット座標。</param>
        /// <param name="transition">移動する方向。</param>
        public void SetParam(int wideLevel, float wideDirection, int attackTime, int attackInterval, float attackSpeedDecay, int attackDirectionRange, Vector3 offset, Vector3 transition)
        {
            // 各属性を初期化。
            this.wideLevel = wideLevel;
            this.wideDirection = wideDirection;
            this.attackTime = attackTime;
            this.attackInterval = attackInterval;
            this.attackSpeedDecay = attackSpeedDecay;
            this.attackDirectionRange = attackDirectionRange;
            this.offset.X = offset.X;
            this.offset.Y = offset.Y;
            this.offset.Z = offset.Z;
            this.transition.X = transition.X;
            this.transition.Y = transition.Y;
            this.transition.Z = transition.Z;
            // Resetting here means the first Attack after SetParam uses the unrotated offset.
            this.transform.X = 0.0f;
            this.transform.Y = 0.0f;
            this.transform.Z = 0.0f;
        }

        /// <summary>
        /// 攻撃を行います。
        /// </summary>
        /// <param name="gameCore">ゲーム全体を管理するゲームコアクラスのインスタンス。</param>
        /// <param name="arrayReserve">攻撃の予約配列。</param>
        /// <param name="attackScale">攻撃のスケール。</param>
        /// <param name="gameObjectFrom">攻撃する側の基準ゲームオブジェクトクラスのインスタンス。</param>
        /// <param name="gameObjectTo">攻撃される側の基準ゲームオブジェクトクラスのインスタンス。</param>
        public override void Attack(GameCore gameCore, ArrayList arrayReserve, Vector3 attackScale, GameObjectBase gameObjectFrom, GameObjectBase gameObjectTo)
        {
            // 発射地点を取得。
            matrixTransform = Matrix.CreateRotationY(MathHelper.ToRadians(transform.Y)) * Matrix.CreateRotationX(MathHelper.ToRadians(transform.X)) * Matrix.CreateRotationZ(MathHelper.ToRadians(transform.Z));
            // The offset is rotated about Y, then X, then Z, using the current accumulated angles.
            // For example, offset (10, 0, 0) with transform.Z at 90 gives about (0, 10, 0) before
            // the shooter's position is added.
            position = Vector3.Transform(offset, matrixTransform);
            position += gameObjectFrom.position;

            // 潜在変動値を加算。
            transform.X += transition.X;
            // The angles advance only after the launch point is taken, so each call uses the
            // angles left by the previous call.
            transform.Y += transition.Y;
            transform.Z += transition.Z;

            // 方向を算出。
            float direction = GameObjectManager.Direction(position, gameObjectTo.position);

            // ショット。
            for (int j = 0; j < attackTime; j++)
            {
                // 発射。
                GameObjectAttack gameObjectAttack = (GameObjectAttack)gameCore.taskGame.gameObjectCacheAttack.Get();
                // The cache can return null, for example when it has no free object; that shot is
                // skipped and the rest still spawn.
                if (gameObjectAttack != null)
                {
                    // Random.Next excludes its upper bound, so the jitter lies in [-range, range -
                    // 1], and a range of 0 gives exactly 0. With attackInterval 5 and attackTime
                    // 3, the waits are 0, 5 and 10 frames, and the speeds are speed, speed - decay
                    // and speed - 2 * decay.
                    gameObjectAttack.Initialize(gameCore, position, attackScale, (attackInterval * j), direction + gameCore.random.Next(-attackDirectionRange, attackDirectionRange), speed - attackSpeedDecay * j, GameObjectAttackTransitionFunction.None, 0, 0.0f, 0.0f, texture);
                    arrayReserve.Add(gameObjectAttack);
                }
            }

            // 同じデータをワイド数分だけ追加。
            for (int i = 0; i < wideLevel; i++)
            {
                // Total shots per call are attackTime * (1 + 2 * wideLevel); for example,
                // wideLevel 2 and attackTime 3 give 15.
                for (int j = 0; j < attackTime; j++)
                {
                    // 発射。
                    GameObjectAttack gameObjectAttack = (GameObjectAttack)gameCore.taskGame.gameObjectCacheAttack.Get();
                    if (gameObjectAttack != null)
                    {
                        // Pair i sits at ±wideDirection * (i + 1) from the aimed direction, so
                        // wideDirection 10 with wideLevel 2 adds lines at +10, -10, +20 and -20
                        // degrees.
                        gameObjectAttack.Initialize(gameCore, position, attackScale, (attackInterval * j), direction + (wideDirection * (i + 1)) + gameCore.random.Next(-attackDirectionRange, attackDirectionRange), speed - attackSpeedDecay * j, GameObjectAttackTransitionFunction.None, 0, 0.0f, 0.0f, texture);
                        arrayReserve.Add(gameObjectAttack);
                    }

                    // 発射。
                    gameObjectAttack = (GameObjectAttack)gameCore.taskGame.gameObjectCacheAttack.Get();
                    if (gameObjectAttack != null)
                    {
                        // This is the mirrored side of the same pair, with identical wait, speed
                        // and jitter range.
                        gameObjectAttack.Initialize(gameCore, position, attackScale, (attackInterval * j), direction - (wideDirection * (i + 1)) + gameCore.random.Next(-attackDirectionRange, attackDirectionRange), speed - attackSpeedDecay * j, GameObjectAttackTransitionFunction.None, 0, 0.0f, 0.0f, texture);
                        arrayReserve.Add(gameObjectAttack);
                    }
                }
            }
        }
    }
}
