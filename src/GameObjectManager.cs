/*
 * Static helpers for lists of game objects. They build world matrices, give squared distance and
 * the planar angle between points, move and draw every object in a list, and resolve hits between
 * one object and a list or between two lists. A pair counts as a hit only when both objects'
 * CollisionCheck return true, and only then is each object's Collision called. The helpers remove
 * finished or destroyed objects after the foreach over that same list ends, because ArrayList
 * enumeration fails if its list changes.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using System.Collections;
using Microsoft.Xna.Framework.Content;

namespace SymphonyEngine
{
    public class GameObjectManager
    {
        //---------------------------------------------------------------------
        public static Matrix Transform(GameObjectBase gameObject)
        {
            // Scale comes first, then rotations in Y, X, Z order with angles in degrees, then
            // translation. This matches the rotation order the attack patterns use.
            Matrix matrix =
                Matrix.CreateScale(gameObject.scale) *
                Matrix.CreateRotationY(MathHelper.ToRadians(gameObject.rotation.Y)) *
                Matrix.CreateRotationX(MathHelper.ToRadians(gameObject.rotation.X)) *
                Matrix.CreateRotationZ(MathHelper.ToRadians(gameObject.rotation.Z)) *
                Matrix.CreateTranslation(gameObject.position);
            return matrix;
        }
        //---------------------------------------------------------------------
        public static float Distance(GameObjectBase gameObject1, GameObjectBase gameObject2)
        {
            float x1 = gameObject1.position.X - gameObject2.position.X;
            float y1 = gameObject1.position.Y - gameObject2.position.Y;
            float z1 = gameObject1.position.Z - gameObject2.position.Z;

            // Returns the squared distance, with no square root. Callers compare it with a squared
            // radius. For example, (0, 0, 0) and (3, 4, 0) give 25.
            return x1 * x1 + y1 * y1 + z1 * z1;
        }
        //---------------------------------------------------------------------
        public static float Direction(Vector3 positionFrom, Vector3 positionTo)
        {
            float shotDirection;
            float directionHorizontal;
            float directionVertical;

            // Only X and Y are used, and Z is ignored. The result is in degrees, counterclockwise
            // from +X, in the range 0 to less than 360.
            directionHorizontal = positionTo.X - positionFrom.X;
            directionVertical = positionTo.Y - positionFrom.Y;

            // Points that share X and Y return -1, which no other branch produces.
            if (directionHorizontal == 0 && directionVertical == 0) return -1;
            // A zero horizontal difference is handled here so the Atan division below never
            // divides by zero.
            if (directionHorizontal == 0)
            {
                if (directionVertical > 0) shotDirection = 90;
                else shotDirection = 270;
            }
            else
            {
                if (directionVertical == 0)
                {
                    if (directionHorizontal > 0) shotDirection = 0;
                    else shotDirection = 180;
                }
                else
                {
                    // Atan alone gives -90 to 90, and the lines below move the result into the
                    // right quadrant. For example, dx = -1 and dy = 1 give -45 + 180 = 135. dx =
                    // -1 and dy = -1 give 45 + 180 = 225. dx = 1 and dy = -1 give -45 + 360 = 315.
                    shotDirection = MathHelper.ToDegrees((float)Math.Atan(directionVertical / directionHorizontal));

                    if (directionHorizontal < 0 && directionVertical > 0) shotDirection = 180 + shotDirection;
                    if (directionHorizontal < 0 && directionVertical < 0) shotDirection = 180 + shotDirection;
                    if (directionHorizontal > 0 && directionVertical < 0) shotDirection = 360 + shotDirection;
                }
            }

            return shotDirection;
        }
        //---------------------------------------------------------------------
        public static float Direction(
            GameObjectBase gameObjectFrom,
            GameObjectBase gameObjectTo)
        {
            return Direction(gameObjectFrom.position, gameObjectTo.position);
        }
        //---------------------------------------------------------------------
        public static void Move(
            GameCore gameCore,
            ArrayList arrayGameObject)
        {
            bool endFlag = false;
            ArrayList arrayRemove = new ArrayList();
            arrayRemove.Clear();
            foreach (GameObjectBase gameObject in arrayGameObject)
            {
                // A true result from an object's Move marks it finished. It is queued, not removed
                // here, because the list is being enumerated.
                endFlag = gameObject.Move(gameCore);
                if (endFlag == true)
                {
                    arrayRemove.Add(gameObject);
                }
            }

            // The removal happens after enumeration has ended, so the loop above sees every object
            // once.
            foreach (GameObjectBase gameObject in arrayRemove)
            {
                arrayGameObject.Remove(gameObject);
            }
        }
        //---------------------------------------------------------------------
        public static void Draw(
            GraphicsDeviceManager graphics, 
            ContentManager content,
            GameCore gameCore,
            ArrayList arrayGameObject)
        {
            // Objects draw in list order, so later entries are drawn after earlier ones.
            foreach (GameObjectBase gameObject in arrayGameObject)
            {
                gameObject.Draw(graphics, content, gameCore);
            }
        }
        //---------------------------------------------------------------------
        public static bool CollisionCheck(GameCore gameCore, GameObjectBase gameObject, ArrayList arrayGameObject)
        {
            bool result = false;
            bool hitSelf = false;
            bool hitTarget = false;
            bool removeTarget = false;

            GameObjectBase gameObjectRemove = null;

            // The loop stops at the first target that registers a mutual hit. One call handles at
            // most one target.
            foreach (GameObjectBase gameObjectTarget in arrayGameObject)
            {
                hitSelf = gameObject.CollisionCheck(gameCore, gameObjectTarget);
                hitTarget = gameObjectTarget.CollisionCheck(gameCore, gameObject);
                if(hitSelf == true)
                {
                    if (hitTarget == true)
                    {
                        // The return of the object's own Collision is ignored. Only the target's
                        // return decides whether the target leaves the list.
                        gameObject.Collision(gameCore, gameObjectTarget);
                        removeTarget = gameObjectTarget.Collision(gameCore, gameObject);
                        if (removeTarget == true) gameObjectRemove = gameObjectTarget;
                        result = true;

                        break;
                    }
                }
            }

            // The target is removed after the foreach has ended.
            if (gameObjectRemove != null) arrayGameObject.Remove(gameObjectRemove);

            // Returns true for any mutual hit, whether or not the target was removed.
            return result;
        }
        //---------------------------------------------------------------------
        public static void CollisionCheck(GameCore gameCore, ArrayList arrayGameObject1, ArrayList arrayGameObject2)
        {
            bool hit1 = false;
            bool hit2 = false;
            bool removeSelf = false;
            ArrayList arrayRemove = new ArrayList();
            arrayRemove.Clear();

            GameObjectBase gameObjectRemove = null;
            // Each object from the first list meets at most one object from the second list per
            // call, because the inner loop breaks on its first mutual hit.
            foreach (GameObjectBase gameObject1 in arrayGameObject1)
            {
                foreach (GameObjectBase gameObject2 in arrayGameObject2)
                {
                    hit1 = gameObject1.CollisionCheck(gameCore, gameObject2);
                    hit2 = gameObject2.CollisionCheck(gameCore, gameObject1);
                    if (hit1 == true && hit2 == true)
                    {
                        // Objects from the first list are only queued here. They leave that list
                        // after the outer loop, because it is still being enumerated.
                        removeSelf = gameObject1.Collision(gameCore, gameObject2);
                        if(removeSelf) arrayRemove.Add(gameObject1);

                        removeSelf = gameObject2.Collision(gameCore, gameObject1);
                        // The break leaves gameObjectRemove untouched, so a target matched earlier
                        // can still be set and is removed again after this object.
                        if (removeSelf == false) break;

                        gameObjectRemove = gameObject2;
                        break;
                    }

                }
                
                if (gameObjectRemove != null)
                {
                    arrayGameObject2.Remove(gameObjectRemove);
                }
            }

            // The first list is changed only after its enumeration is complete.
            foreach (GameObjectBase gameObject in arrayRemove)
            {
                arrayGameObject1.Remove(gameObject);
            }
        }
    }
}
