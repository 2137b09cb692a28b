using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace SymphonyEngine
{
    /// <summary>
    /// ゲームオブジェクトの基底クラス。
    /// </summary>
    public abstract class GameObjectBase
    {
        #region フィールド

        /// <summary>
        /// 場所
        /// </summary>
        public Vector3 position = new Vector3();

        /// <summary>
        /// 向き
        /// </summary>
        public Vector3 rotation = new Vector3();

        /// <summary>
        /// 拡大率
        /// </summary>
        public Vector3 scale = new Vector3();

        /// <summary>
        /// 当たり判定の半径
        /// </summary>
        public float collision = 0;

        /// <summary>
        /// ワールド*ビュー*プロジェクション行列
        /// </summary>
        protected Matrix matrixWorldViewProjection;
        #endregion

        #region 抽象メソッド

        /// <summary>
        /// 計算を行う抽象メソッド。
        /// </summary>
        /// <returns>オブジェクトの有無（true:なし false:あり）</returns>
        public abstract bool Move(GameCore gameCore);

        /// <summary>
        /// 描画を行う抽象メソッド。
        /// </summary>
        public abstract void Draw(GraphicsDeviceManager graphics, ContentManager content, GameCore gameCore);

        /// <summary>
        /// 当たり判定を行う抽象メソッド。
        /// </summary>
        /// <param name="gameCore">ゲーム処理</param>
        /// <param name="gameObject">当たり判定を行いたいゲームオブジェクト</param>
        /// <returns>当たっていたらtrueを返す</returns>
        public abstract bool CollisionCheck(GameCore gameCore, GameObjectBase gameObject);

        /// <summary>
        /// 衝突を行う抽象メソッド。
        /// </summary>
        /// <param name="gameCore">ゲーム処理</param>
        /// <param name="gameObject">衝突したゲームオブジェクト</param>
        /// <returns>自分が破壊されたらtrueを返す</returns>
        public abstract bool Collision(GameCore gameCore, GameObjectBase gameObject);

        #endregion
    }
}
