/*
 * Spawns rings of enemy shots around an attacker. SetParam stores the volley layout and resets the
 * ring direction. Each Attack call rotates the offset by the current transform angles, places the
 * spawn point relative to gameObjectFrom, then advances those angles by transition. For each of
 * attackDivide evenly spaced directions it takes attackTime shot objects from the shared attack
 * pool, staggering their delay and speed by index. It queues them in arrayReserve rather than a
 * live list, then turns attackDirection by attackTheta, so successive calls rotate the whole ring.
 */
using System.Collections;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;

namespace SymphonyEngine
{
    /// <summary>
    /// 攻撃パターン。
    /// </summary>
    public class AttackPattern_ID0001 : AttackPatternBase
    {
        #region フィールド

        /// <summary>
        /// 1フレームあたりの攻撃数
        /// </summary>
        private int attackTime;

        /// <summary>
        /// 攻撃ディレイ時間
        /// </summary>
        private int attackInterval;

        /// <summary>
        /// 攻撃速度現象値
        /// </summary>
        private float attackSpeedDecay;

        /// <summary>
        /// 攻撃方向
        /// </summary>
        private float attackDirection;

        /// <summary>
        /// 攻撃分割数
        /// </summary>
        private int attackDivide;

        /// <summary>
        /// 攻撃角度（変化量）
        /// </summary>
        private float attackTheta;

        /// <summary>
        /// 攻撃遷移フレーム
        /// </summary>
        private int attackTransitionFrame;

        /// <summary>
        /// 攻撃遷移変数
        /// </summary>
        private float attackTransitionParam;

        /// <summary>
        /// マトリックス変換
        /// </summary>
        private Matrix matrixTransform;

        /// <summary>
        /// 攻撃位置
        /// </summary>
        private Vector3 position = new Vector3();

        /// <summary>
        /// 攻撃オフセット
        /// </summary>
        private Vector3 offset = new Vector3(0, 0, 0);

        /// <summary>
        /// 攻撃遷移
        /// </summary>
        private Vector3 transition = new Vector3(0, 0, 0);

        /// <summary>
        /// 攻撃変換
        /// </summary>
        private Vector3 transform = new Vector3(0, 0, 0);
        #endregion

        #region メソッド

        /// <summary>
        /// パラメータの設定。
        /// </summary>
        /// <param name="attackTime">1フレームあたりの攻撃数</param>
        /// <param name="attackInterval">攻撃ディレイ時間</param>
        /// <param name="attackSpeedDecay">攻撃速度現象値</param>
        /// <param name="attackDivide">攻撃分割数</param>
        /// <param name="attackTheta">攻撃角度（変化量）</param>
        /// <param name="attackTransitionFrame">攻撃遷移フレーム</param>
        /// <param name="attackTransitionParam">攻撃遷移変数</param>
        /// <param name="offset">攻撃オフセット</param>
        /// <param name="transition">攻撃遷移</param>
        /// <param name="transform">攻撃変換</param>
        public void SetParam(int attackTime, int attackInterval, float attackSpeedDecay, int attackDivide, float attackTheta, int attackTransitionFrame, float attackTransitionParam, Vector3 offset, Vector3 transition, Vector3 transform)
        {
            // 1フレームあたりの攻撃数
            this.attackTime = attackTime;

            // 攻撃ディレイ時間
            this.attackInterval = attackInterval;

            // 攻撃速度現象値
            this.attackSpeedDecay = attackSpeedDecay;

            // 攻撃方向
            this.attackDirection = 0.0f;

            // 攻撃分割数
            this.attackDivide = attackDivide;

            // 攻撃角度
            this.attackTheta = attackTheta;

            // 攻撃遷移フレーム
            this.attackTransitionFrame = attackTransitionFrame;

            // 攻撃遷移変数
            this.attackTransitionParam = attackTransitionParam;

            // 攻撃オフセット
            this.offset.X = offset.X;
            this.offset.Y = offset.Y;
            this.offset.Z = offset.Z;

            // 攻撃遷移
            this.transition.X = transition.X;
            this.transition.Y = transition.Y;
            this.transition.Z = transition.Z;

            // 攻撃変換
            this.transform.X = transform.X;
            // Attack adds transition into transform on every call, so SetParam is what restores
            // the starting angles; together with attackDirection being zeroed above, calling it
            // again restarts the pattern from its first volley.
            this.transform.Y = transform.Y;
            this.transform.Z = transform.Z;
        }

        /// <summary>
        /// 攻撃処理。
        /// </summary>
        /// <param name="gameCore">ゲーム処理</param>
        /// <param name="arrayReserve">ゲームオブジェクト配列（リザーブ：攻撃）</param>
        /// <param name="attackScale">攻撃コリジョン</param>
        /// <param name="gameObjectFrom">攻撃者</param>
        /// <param name="gameObjectTo">攻撃対象</param>
        public override void Attack(GameCore gameCore, ArrayList arrayReserve, Vector3 attackScale, GameObjectBase gameObjectFrom, GameObjectBase gameObjectTo)
        {
            // 攻撃オフセットに原点回転する行列を作成
            matrixTransform = 
                Matrix.CreateRotationY(MathHelper.ToRadians(transform.Y)) * 
                Matrix.CreateRotationX(MathHelper.ToRadians(transform.X)) * 
                Matrix.CreateRotationZ(MathHelper.ToRadians(transform.Z));

            // 攻撃オフセットの行列変換
            position = Vector3.Transform(offset, matrixTransform);

            // 座標値は発射した敵の座標値から算出する
            position += gameObjectFrom.position;

            // 攻撃遷移の加算
            transform.X += transition.X;
            // The angles are advanced after position is computed, so a call uses the angles left
            // by the previous one: with transform.Y 0 and transition.Y 15, the first volley spawns
            // at 0°, the second at 15°, the third at 30°.
            transform.Y += transition.Y;
            transform.Z += transition.Z;
            
            // 分割数分ゲームオブジェクトを作成する
            for (int i = 0; i < attackDivide; ++i)
            {
                // 1フレームあたりの攻撃数
                for (int j = 0; j < attackTime; ++j)
                {
                    // ゲームオブジェクト（攻撃）の取得
                    GameObjectAttack gameObject = (GameObjectAttack)gameCore.taskGame.gameObjectCacheAttack.Get();
                    // An empty pool yields null and only that one shot is dropped while the loops
                    // carry on. Worked case: attackDivide 4, attackTime 3, attackInterval 5 and
                    // attackDirection 0 give directions 0, 90, 180 and 270, each with delays 0, 5
                    // and 10 and speeds speed, speed−decay and speed−2·decay. speed and texture
                    // are not declared in this class and come from AttackPatternBase. With
                    // attackDivide 0 the outer loop never runs, so 360/attackDivide is never
                    // evaluated.
                    if (gameObject != null)
                    {
                        // ゲームオブジェクトの初期化
                        gameObject.Initialize(
                            gameCore,
                            position,
                            attackScale,
                            attackInterval * j,
                            attackDirection + (360.0f / attackDivide) * i,
                            speed - attackSpeedDecay * j,
                            GameObjectAttackTransitionFunction.Add,
                            attackTransitionFrame,
                            attackTransitionParam,
                            0.0f,
                            texture
                            );
                        // ゲームオブジェクト配列（リザーブ：攻撃）に追加する
                        arrayReserve.Add(gameObject);
                    }
                }
            }
            // Turns the ring once per call, not once per shot: attackTheta 10 makes the next
            // volley's directions 10, 100, 190 and 280 in the case above.
            attackDirection += attackTheta;
        }
        #endregion
    }
}
