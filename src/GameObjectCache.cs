/*
 * Holds preallocated game objects for reuse: Cache appends an object, and Get removes and returns
 * the oldest one, or null once the list is empty. Both lock the same list, so pool access from
 * several threads is serialized.
 */
using System.Collections;

namespace SymphonyEngine
{
    /// <summary>
    /// ゲームオブジェクトのキャッシュ。
    /// </summary>
    public class GameObjectCache
    {
        #region フィールド

        /// <summary>
        /// ゲームオブジェクトのキャッシュ
        /// </summary>
        public ArrayList arrayGameObjectCache = new ArrayList();
        #endregion

        #region メソッド

        /// <summary>
        /// ゲームオブジェクトのキャッシュへ登録を行う。
        /// </summary>
        /// <param name="gameObject">ゲームオブジェクト</param>
        public void Cache(GameObjectBase gameObject)
        {
            lock (arrayGameObjectCache)
            {
                arrayGameObjectCache.Add(gameObject);
            }
        }

        /// <summary>
        /// ゲームオブジェクトのキャッシュを取得する。
        /// </summary>
        /// <returns>ゲームオブジェクト、もしくはnull</returns>
        public GameObjectBase Get()
        {
            GameObjectBase gameObject = null;
            lock (arrayGameObjectCache)
            {
                // キャッシュが空ならnullを返す
                if (arrayGameObjectCache.Count > 0)
                {
                    // ゲームオブジェクトの取得
                    gameObject = (GameObjectBase)arrayGameObjectCache[0];
                    // Remove deletes the first equal entry, which here is the one at index 0; the
                    // remaining items shift down one place.
                    if (gameObject != null)
                    {
                        // ゲームオブジェクトのキャッシュから削除
                        arrayGameObjectCache.Remove(gameObject);
                    }
                }
            }
            // The object keeps whatever state it had when cached; the callers in these files run
            // Initialize on it before use.
            return gameObject;
        }
        #endregion
    }
}
