/*
 * Enemy that fades in over 60 frames and then stays active for 360 frames, orbiting the screen
 * centre and firing through an AttackPattern_ID0000 on every active frame. Its position each frame
 * is a radius-100 offset, tumbled by Euler angles that grow 2 degrees per frame on X and Y, plus a
 * centre that travels an ellipse 100 wide and 50 tall. It ignores collisions until active and
 * fades out over frames 300 to 360. At frame 360, or when a hit brings life to zero, it hands
 * itself back to gameObjectCacheEnemy_ID0005. Initialize must run before Move, because it sets
 * wait, life, the offset and the attack.
 */
using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;


namespace SymphonyEngine {
	public class GameObjectEnemy_ID0005 : GameObjectBase {
		Vector3 attackScale = new Vector3(16, 8, 8);
		Vector3 effectScale = new Vector3(48, 48, 48);

		/// <summary>
		/// Shader time advancing 1/30 per Move; Initialize does not reset it, so a recycled object
		/// continues from its previous value.
		/// </summary>
		float effectTime;

		float drawAlpha;

		/// <summary>
		/// Frames left before the enemy becomes active; also drives the fade-in alpha.
		/// </summary>
		int wait;

		/// <summary>
		/// Active-frame counter; reaching 360 ends the enemy's life.
		/// </summary>
		int frame;

		int life;

		Vector4 renderColor = new Vector4(1, 1, 1, 1);

		Vector3 collisionEffectRotation = new Vector3(0, 0, 0);
		Vector3 collisionEffectScaleFrom = new Vector3(48, 0, 0);
		Vector3 collisionEffectScaleTo = new Vector3(0, 128, 0);

		Vector3 center = new Vector3(0, 0, 0);
		Vector3 offset = new Vector3(0, 0, 0);
		Vector3 transform = new Vector3(0, 0, 0);
		Vector3 transition = new Vector3(0, 0, 0);

        Matrix matrixTransform;

		AttackPattern_ID0000 attack = new AttackPattern_ID0000();

		public GameObjectEnemy_ID0005() {
			return;
		}

		public void Initialize(GameCore gameCore, int sequenceNo) {
			position.X = 0;
			position.Y = 0;
			position.Z = 0;

			rotation.X = 0;
			rotation.Y = 0;
			rotation.Z = 0;

			scale.X = 24;
			scale.Y = 24;
			scale.Z = 24;

			collision = 24;

			drawAlpha = 0;

			wait = 60;

			frame = 0;

			life = gameCore.taskGame.Rank(4, 8);

			center.X = 0.0f;
			center.Y = 0.0f;
			center.Z = 0.0f;
			// Slot n starts at n*45 degrees on a radius-100 circle, e.g. sequenceNo 2 gives offset
			// (0, 100, 0).
			offset.X = (float)Math.Cos(MathHelper.ToRadians(sequenceNo * 45)) * 100.0f;
			offset.Y = (float)Math.Sin(MathHelper.ToRadians(sequenceNo * 45)) * 100.0f;
			offset.Z = 0.0f;
			transform.X = 0.0f;
			transform.Y = 0.0f;
			transform.Z = 0.0f;
			// Degrees added to transform X and Y on each active frame.
			transition.X = 2.0f;
			transition.Y = 2.0f;
			transition.Z = 0.0f;

			// Rank(30, 5) moves the firing interval from 30 down to 5 as rank rises.
			attack.Initialize(gameCore, 360, gameCore.taskGame.Rank(30, 5), 0, 360, gameCore.taskGame.Rank(2.0f, 4.0f), gameCore.textureEnergyballR, null);
			attack.SetParam(gameCore.taskGame.Rank(0, 1), 10.0f, 1, 0, 0.0f, 40, Vector3.Zero, Vector3.Zero);

			CalculateMatrix(gameCore);

			return;
		}

		public override bool Move(GameCore gameCore) {
			effectTime += 1.0f / 30.0f;

			if (wait > 0) {
				wait--;
			}

			if (wait > 60) {
				drawAlpha = 0;
				return false;
			} else if (wait > 0) {
				// Fade-in, e.g. wait 30 gives alpha 0.5.
				drawAlpha = 1.0f - wait / 60.0f;
			} else {
				if (frame > 300) {
					// Fade-out, e.g. frame 330 gives alpha 0.5, reaching 0 at frame 360.
					drawAlpha = 1.0f - (frame - 300) / 60.0f;
				} else {
					drawAlpha = 1;
				}
			}

			if (wait == 0) {
				// Checked before the increment, so the enemy gets exactly 360 active frames; this
				// is the only true return from Move.
				if (frame == 360) {
					gameCore.taskGame.gameObjectCacheEnemy_ID0005.Cache(this);
					return true;
				}

				frame++;
			}

            // 45 degrees per 60 frames, so the centre circles the ellipse every 480 frames; frame
            // 60 puts it near (70.7, 35.4).
            float theta = 45 * (MathHelper.Pi / 180) * (frame / 60.0f);
            center.X = (float)Math.Cos(theta) * 100.0f;
            center.Y = (float)Math.Sin(theta) * 50.0f;
            // XNA multiplies row vectors, so the Y rotation is applied to the offset first, then
            // X, then Z.
            matrixTransform =
                Matrix.CreateRotationY(MathHelper.ToRadians(transform.Y)) *
                Matrix.CreateRotationX(MathHelper.ToRadians(transform.X)) *
                Matrix.CreateRotationZ(MathHelper.ToRadians(transform.Z));
            position = Vector3.Transform(offset, matrixTransform);
            position.X += center.X;
            position.Y += center.Y;
            // Z is forced to 0, so the 3D tumble of the offset shows only as its XY projection.
            position.Z = 0;

            // During the fade-in the position is computed but frozen, because the angles do not
            // advance and no attack fires.
            if (wait == 0) {
                transform.X += transition.X;
                transform.Y += transition.Y;
                transform.Z += transition.Z;
                attack.Process(gameCore, gameCore.taskGame.arrayReserveEnemyAttack, attackScale, this, gameCore.taskGame.gameObjectPlayer);
            }
            CalculateMatrix(gameCore);

			return false;
		}

		public override void Draw(GraphicsDeviceManager graphics, ContentManager content, GameCore gameCore) {
			// Skips drawing while hidden or fully faded.
			if (drawAlpha == 0) {
				return;
			}

			Effect effect = gameCore.effectEnemy;

			renderColor.W = drawAlpha;
			effect.Parameters["matViewProjection"].SetValue(matrixWorldViewProjection);
			effect.Parameters["Sprite_Tex"].SetValue(gameCore.textureEnemySmall1);
			effect.Parameters["Flame_Tex"].SetValue(gameCore.textureVolumeRenderingFlameP);
			effect.Parameters["Noise_Tex"].SetValue(gameCore.textureVolumeRenderingNoise);
			effect.Parameters["Mask_Tex"].SetValue(gameCore.textureEnemySmall1Mask);
			effect.Parameters["time_0_X"].SetValue(effectTime);
			effect.Parameters["renderColor"].SetValue(renderColor);
			// The second pass receives the same matrix and colour under its own parameter names.
			effect.Parameters["Enemy_Second_Pass_Vertex_Shader_matViewProjection"].SetValue(matrixWorldViewProjection);
			effect.Parameters["Enemy_Second_Pass_Pixel_Shader_renderColor"].SetValue(renderColor);
			effect.CurrentTechnique = effect.Techniques["Enemy"];
			gameCore.drawManager.DrawModel(graphics, content, effect, gameCore.modelSprite3D);
			return;
		}

		public override bool CollisionCheck(GameCore gameCore, GameObjectBase gameObject) {
			if (wait > 0) {
				return false;
			}

			// The result is compared with range squared, e.g. radii 24 and 8 give a hit when the
			// value is 1024 or less.
			float distanceSquared = GameObjectManager.Distance(this, gameObject);
			float range = collision + gameObject.collision;
			if (distanceSquared <= range * range) {
				return true;
			}
			return false;
		}

		public override bool Collision(GameCore gameCore, GameObjectBase gameObject) {
			// Each hit removes one life; only the hit that brings it to exactly zero destroys the
			// enemy.
			life--;

			if (life == 0) {
				GameObjectEffect_ID0000 gameObjectEffect = (GameObjectEffect_ID0000)gameCore.taskGame.gameObjectCacheEffect_ID0000.Get();
				// An empty effect pool skips the explosion, but the enemy is still cached and
				// scored.
				if (gameObjectEffect != null) {
					gameObjectEffect.Initialize(gameCore, position, effectScale, 0, 0, 240, gameCore.textureVolumeRenderingFlameB);
					gameCore.taskGame.arrayEffect.Add(gameObjectEffect);
				}

				gameCore.taskGame.gameObjectCacheEnemy_ID0005.Cache(this);

				gameCore.taskGame.IncrementScore(400);
				gameCore.taskGame.audioManager.RequestPlay("se_enemy_destroy_small");

				return true;
			} else {
				// Random's upper bound is exclusive, so the spark tilts between 15 and 164
				// degrees.
				collisionEffectRotation.Z = gameCore.random.Next(15, 165);
				GameObjectEffect_ID0001 gameObjectEffect = (GameObjectEffect_ID0001)gameCore.taskGame.gameObjectCacheEffect_ID0001.Get();
				if (gameObjectEffect != null) {
					// The spark appears at the other object's position, not at the enemy's.
					gameObjectEffect.Initialize(gameCore, gameObject.position, collisionEffectRotation, collisionEffectScaleFrom, collisionEffectScaleTo, Vector4.One, Vector4.One, 20, gameCore.textureEnergyballY);
					gameCore.taskGame.arrayEffect.Add(gameObjectEffect);
				}
				gameCore.taskGame.IncrementScore(10);
				gameCore.taskGame.audioManager.RequestPlay("se_enemy_hit");
			}

			return false;
		}

		void CalculateMatrix(GameCore gameCore) {
			Matrix matrixViewProjection = gameCore.taskGame.matrixViewProjection;
			Matrix matrixTransform = GameObjectManager.Transform(this);
			// Combines this object's position, rotation and scale with the shared view-projection;
			// it must be rerun after each position change.
			matrixWorldViewProjection = matrixTransform * matrixViewProjection;
			return;
		}
	}
}
