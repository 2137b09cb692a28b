/*
 * Fires volleys of attack objects from a point that orbits the source object. SetParam stores the
 * spread, burst and drift settings and zeroes the accumulated rotation. Each Attack call rotates
 * the offset by the current angles and adds the source position. It then advances the angles and
 * the base direction for the next call. A volley is a centre column plus wideLevel mirrored pairs
 * of columns, and every column holds attackTime objects with growing delay and shrinking speed.
 * Each object gets its own random direction jitter, is taken from the shared attack cache and is
 * queued in arrayReserve.
 */
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework;
using System.Collections;

namespace SymphonyEngine
{
    public class AttackPattern_ID0002 : AttackPatternBase
    {
        /// <summary>
        /// wideLevel is the number of mirrored column pairs on each side of the centre.
        /// wideDirection is the angle step between neighbouring columns.
        /// </summary>
        int wideLevel;
        float wideDirection;

        /// <summary>
        /// attackDirection is the centre direction of the next volley. It shifts by
        /// attackDirectionTransition after every volley, so the whole fan turns over time.
        /// </summary>
        float attackDirection;
        float attackDirectionTransition;

        int attackTime;
        int attackInterval;
        float attackSpeedDecay;
        /// <summary>
        /// Passed as both bounds of random.Next, so each shot's jitter is an integer from
        /// -attackDirectionRange up to attackDirectionRange - 1. A value of 0 gives no jitter.
        /// </summary>
        int attackDirectionRange;

        Vector3 offset = new Vector3(0.0f, 0.0f, 0.0f);
        /// <summary>
        /// transition holds the per-volley increments, in degrees, that are added to the
        /// accumulated angles in transform.
        /// </summary>
        Vector3 transition = new Vector3(0.0f, 0.0f, 0.0f);
        Vector3 transform = new Vector3(0.0f, 0.0f, 0.0f);
        Vector3 position = new Vector3();

        Matrix matrixTransform;
        //---------------------------------------------------------------------
        public AttackPattern_ID0002()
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

            this.attackDirection = attackDirection;
            this.attackDirectionTransition = attackDirectionTransition;

            this.attackTime = attackTime;
            this.attackInterval = attackInterval;
            this.attackSpeedDecay = attackSpeedDecay;

            this.attackDirectionRange = attackDirectionRange;


            // Copies into the existing field one component at a time.
            this.offset.X = offset.X;
            this.offset.Y = offset.Y;
            this.offset.Z = offset.Z;

            this.transition.X = transition.X;
            this.transition.Y = transition.Y;
            this.transition.Z = transition.Z;

            // Zeroing the accumulated angles makes the orbit restart from the unrotated offset
            // after every SetParam.
            this.transform.X = 0.0f;
            this.transform.Y = 0.0f;
            this.transform.Z = 0.0f;
        }
        //---------------------------------------------------------------------
        public override void Attack(
            GameCore gameCore, 
            ArrayList arrayReserve,
            Vector3 attackScale,
            GameObjectBase gameObjectFrom, 
            GameObjectBase gameObjectTo)
        {
            // Angles are stored in degrees. Under XNA's row-vector multiplication, the Y rotation
            // is applied first, then X, then Z.
            matrixTransform =
                Matrix.CreateRotationY(MathHelper.ToRadians(transform.Y)) *
                Matrix.CreateRotationX(MathHelper.ToRadians(transform.X)) *
                Matrix.CreateRotationZ(MathHelper.ToRadians(transform.Z));

            // The spawn point is taken before the angles advance, so the first volley uses the
            // plain offset. For example, with offset (0, 10, 0) and transition.Z = 90, the second
            // volley spawns a quarter turn around the source.
            position = Vector3.Transform(offset, matrixTransform);
            position += gameObjectFrom.position;

            transform.X += transition.X;
            transform.Y += transition.Y;
            transform.Z += transition.Z;

            int inner;
            // The index sets both delay and speed. For example, attackTime = 3, attackInterval =
            // 5, speed = 4 and attackSpeedDecay = 0.5 give delays of 0, 5 and 10 and speeds of 4,
            // 3.5 and 3.
            for (inner = 0; inner < attackTime; inner++)
            {
                // Get can return null, and that shot is then skipped. A volley can hold fewer
                // objects than the full count.
                GameObjectAttack gameObject = (GameObjectAttack)gameCore.taskGame.gameObjectCacheAttack.Get();
                if (gameObject != null)
                {
                    gameObject.Initialize(
                        gameCore,
                        position,
                        attackScale,
                        attackInterval * inner,
                        attackDirection + gameCore.random.Next(-attackDirectionRange, attackDirectionRange),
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
            // For example, wideLevel = 2, wideDirection = 15 and attackDirection = 90 aim the
            // columns at 90, 75, 105, 60 and 120 before jitter. That makes (1 + 2 × 2) ×
            // attackTime objects.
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
                            attackDirection - (wideDirection * (level + 1)) + gameCore.random.Next(-attackDirectionRange, attackDirectionRange),
                            speed - (attackSpeedDecay * inner),
                            GameObjectAttackTransitionFunction.None,
                            0,
                            0.0f,
                            0.0f,
                            texture);

                        arrayReserve.Add(gameObject);
                    }

                    // The second object of the pair mirrors the first to the other side of the
                    // centre direction.
                    gameObject = (GameObjectAttack)gameCore.taskGame.gameObjectCacheAttack.Get();
                    if (gameObject != null)
                    {
                        gameObject.Initialize(
                            gameCore,
                            position,
                            attackScale,
                            attackInterval * inner,
                            attackDirection + (wideDirection * (level + 1)) + gameCore.random.Next(-attackDirectionRange, attackDirectionRange),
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

            // The turn is applied after the volley, so the first call fires at the direction given
            // to SetParam.
            attackDirection += attackDirectionTransition;
        }
    }
}
