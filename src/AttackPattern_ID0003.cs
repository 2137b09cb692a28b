/*
 * Builds the same volley shape as the sibling pattern, a centre column plus mirrored pairs with
 * staggered delays and decaying speeds, spawned at an orbiting offset. The difference is that the
 * centre swings along a sine curve with no randomness. Each Attack call computes one shot
 * direction from the fixed attackDirection and the phase angle attackDirectionTheta. Every column
 * is laid out around that direction, and the phase then advances by attackDirectionTransition.
 * Objects come from the shared attack cache and are queued in arrayReserve.
 */
using System;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework;
using System.Collections;

namespace SymphonyEngine
{
    public class AttackPattern_ID0003 : AttackPatternBase
    {
        int wideLevel;
        float wideDirection;

        int attackTime;
        int attackInterval;
        float attackSpeedDecay;
        /// <summary>
        /// In this pattern the range is the amplitude of the sine swing, in degrees, not a random
        /// jitter.
        /// </summary>
        int attackDirectionRange;
        float attackDirection;
        /// <summary>
        /// Phase of the swing, in degrees. SetParam does not set it, so it starts at 0 on a new
        /// instance and keeps its value across later SetParam calls.
        /// </summary>
        float attackDirectionTheta;
        float attackDirectionTransition;
        Vector3 position = new Vector3();

        Vector3 offset = new Vector3(0.0f, 0.0f, 0.0f);
        Vector3 transition = new Vector3(0.0f, 0.0f, 0.0f);
        Vector3 transform = new Vector3(0.0f, 0.0f, 0.0f);

        Matrix matrixTransform;
        //---------------------------------------------------------------------
        public AttackPattern_ID0003()
        {
        }
        //---------------------------------------------------------------------
        public void SetParam(
            int wideLevel,
            float wideDirection,
            int attackTime,
            int attackInterval,
            float attackSpeedDecay,
            int attackDirectionRange,
            float attackDirection,
            float attackDirectionTransition,
            Vector3 offset,
            Vector3 transition)
        {
            this.wideLevel = wideLevel;
            this.wideDirection = wideDirection;

            this.attackTime = attackTime;
            this.attackInterval = attackInterval;
            this.attackSpeedDecay = attackSpeedDecay;

            this.attackDirection = attackDirection;
            this.attackDirectionTransition = attackDirectionTransition;
            this.attackDirectionRange = attackDirectionRange;

            this.offset.X = offset.X;
            this.offset.Y = offset.Y;
            this.offset.Z = offset.Z;

            this.transition.X = transition.X;
            this.transition.Y = transition.Y;
            this.transition.Z = transition.Z;

            this.transform.X = 0.0f;
            this.transform.Y = 0.0f;
            this.transform.Z = 0.0f;
        }
        //---------------------------------------------------------------------
        public override void Attack(GameCore gameCore, ArrayList arrayReserve, Vector3 attackScale, GameObjectBase gameObjectFrom, GameObjectBase gameObjectTo)
        {
            // Degrees are converted to radians. The Y rotation is applied first, then X, then Z.
            matrixTransform =
                Matrix.CreateRotationY(MathHelper.ToRadians(transform.Y)) *
                Matrix.CreateRotationX(MathHelper.ToRadians(transform.X)) *
                Matrix.CreateRotationZ(MathHelper.ToRadians(transform.Z));
            
            // The spawn point uses the angles from before this call's advance.
            position = Vector3.Transform(offset, matrixTransform);
            position += gameObjectFrom.position;

            transform.X += transition.X;
            transform.Y += transition.Y;
            transform.Z += transition.Z;

            float shotDirection;
            // For example, attackDirection = 270 and attackDirectionRange = 30 give 270 at phase
            // 0, 300 at phase 90 and 240 at phase 270. With attackDirectionTransition = 10, the
            // swing repeats every 36 volleys.
            shotDirection = attackDirection + (float)(Math.Sin(MathHelper.ToRadians(attackDirectionTheta)) * attackDirectionRange);
            
            int inner;

            // Column object number inner waits attackInterval × inner and moves at speed -
            // attackSpeedDecay × inner.
            for (inner = 0; inner < attackTime; inner++)
            {
                // A null from the cache skips that shot, so volleys can come out smaller.
                GameObjectAttack gameObject = (GameObjectAttack)gameCore.taskGame.gameObjectCacheAttack.Get();
                if (gameObject != null)
                {
                    gameObject.Initialize(
                        gameCore,
                        position,
                        attackScale,
                        attackInterval * inner,
                        shotDirection,
                        speed - (attackSpeedDecay * inner),
                        GameObjectAttackTransitionFunction.None,
                        0,
                        0.0f,
                        0.0f,
                        texture);
                    arrayReserve.Add(gameObject);
                }
            }
            
            int level;

            // Pair number level sits (level + 1) × wideDirection on each side. For example,
            // wideDirection = 20 with shotDirection = 300 gives 320 and 280, then 340 and 260.
            for (level = 0; level < wideLevel; level++)
            {
                for (inner = 0; inner < attackTime; inner++)
                {
                    GameObjectAttack gameObject = (GameObjectAttack)gameCore.taskGame.gameObjectCacheAttack.Get();
                    if (gameObject != null)
                    {
                        gameObject.Initialize(
                            gameCore,
                            position,
                            attackScale,
                            attackInterval * inner,
                            shotDirection + wideDirection * (level + 1),
                            speed - (attackSpeedDecay * inner),
                            GameObjectAttackTransitionFunction.None,
                            0,
                            0.0f,
                            0.0f,
                            texture);
                        arrayReserve.Add(gameObject);
                    }

                    gameObject = (GameObjectAttack)gameCore.taskGame.gameObjectCacheAttack.Get();
                    if (gameObject != null)
                    {
                        gameObject.Initialize(
                            gameCore,
                            position,
                            attackScale,
                            attackInterval * inner,
                            shotDirection - wideDirection * (level + 1),
                            speed - (attackSpeedDecay * inner),
                            GameObjectAttackTransitionFunction.None,
                            0,
                            0.0f,
                            0.0f,
                            texture);
                        arrayReserve.Add(gameObject);
                    }

                }
            }

            // Only the phase moves. attackDirection stays at its SetParam value, so the swing
            // stays centred on it.
            attackDirectionTheta += attackDirectionTransition;
        }
    }
}
