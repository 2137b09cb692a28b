/*
 * Runs a repeating attack cycle one frame at a time. Initialize sets the cycle length, an
 * inclusive window of frames where firing is allowed, the gap between shots, and the speed,
 * texture and sound a subclass reads. Each Process call advances the cycle by one frame. Inside
 * the window it calls the subclass's Attack every interval frames and requests the sound by name.
 * When the frame counter reaches the cycle length, Process resets both counters and returns true.
 */
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework;
using System.Collections;
using Microsoft.Xna.Framework.Audio;

namespace SymphonyEngine
{
    public abstract class AttackPatternBase
    {
        /// <summary>
        /// Frame counter within the current cycle. It is compared against frame for the end of the
        /// cycle and against attackBegin and attackEnd for the firing window.
        /// </summary>
        int frame;
        int frameCnt;

        /// <summary>
        /// Number of in-window frames between shots; it must be positive, because Process takes
        /// intervalCnt modulo this value.
        /// </summary>
        int interval;
        int intervalCnt;

        int attackBegin;
        int attackEnd;

        protected float speed;
        protected Texture2D texture;
        protected string sound;
        //---------------------------------------------------------------------
        public abstract void Attack(GameCore gameCore, ArrayList arrayReserve, Vector3 attackScale, GameObjectBase gameObjectFrom, GameObjectBase gameObjectTo);
        //---------------------------------------------------------------------
        public AttackPatternBase()
        {
        }
        //---------------------------------------------------------------------
        public void Initialize(
            GameCore gameCore,
            int frame,
            int interval,
            int attackBegin,
            int attackEnd,
            float speed,
            Texture2D texture,
            string sound)
        {
            this.frame = frame;
            this.frameCnt = 0;

            this.interval = interval;
            this.intervalCnt = 0;

            this.attackBegin = attackBegin;
            this.attackEnd = attackEnd;

            this.speed = speed;
            this.texture = texture;
            this.sound = sound;
        }
        //---------------------------------------------------------------------
        public bool Process(
            GameCore gameCore,
            ArrayList arrayReserve,
            Vector3 attackScale,
            GameObjectBase gameObjectFrom,
            GameObjectBase gameObjectTo)
        {
            // The end check runs before any firing. A cycle therefore spans frame + 1 calls. For
            // example, with frame = 60, calls one to sixty return false and the sixty-first
            // returns true without firing.
            if (frameCnt == frame)
            {
                frameCnt = 0;
                intervalCnt = 0;
                return true;
            }

            // Both ends of the window are inclusive. For example, attackBegin = 10 and attackEnd =
            // 20 give eleven eligible frames.
            if (attackBegin <= frameCnt && frameCnt <= attackEnd)
            {
                // intervalCnt starts at 0, so the first eligible frame fires. With interval = 3
                // and the 10 to 20 window, shots fall on frames 10, 13, 16 and 19.
                if (intervalCnt % interval == 0)
                {
                    // Resetting on each shot keeps intervalCnt between 0 and interval.
                    intervalCnt = 0;
                    Attack(gameCore, arrayReserve, attackScale, gameObjectFrom, gameObjectTo);

                    // A null sound name skips the audio request, but the attack still fires.
                    if (sound != null) gameCore.taskGame.audioManager.RequestPlay(sound);
                }

                intervalCnt++;
            }

            frameCnt++;
            return false;
        }
    }
}
