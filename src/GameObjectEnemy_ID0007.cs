/*
 * Enemy that appears at a random spot, waits a slot-staggered delay, locks its heading toward the
 * player at the moment the delay ends, and then flies straight at a rank-scaled speed. It has no
 * attack and a single life. It fades out over frames 300 to 360 and caches itself into
 * gameObjectCacheEnemy_ID0007 at frame 360 or when it is hit.
 */
using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;


namespace SymphonyEngine {
	public class GameObjectEnemy_ID0007 : GameObjectBase {
		Vector3 attackScale = new Vector3(16, 8, 8);
		Vector3 effectScale = new Vector3(48, 48, 48);

		float effectTime;

		float drawAlpha;

		int wait;

		int frame;

		int life;

		Vector4 renderColor = new Vector4(1, 1, 1, 1);

		Vector3 collisionEffectRotation = new Vector3(0, 0, 0);
		Vector3 collisionEffectScaleFrom = new Vector3(48, 0, 0);
		Vector3 collisionEffectScaleTo = new Vector3(0, 128, 0);

		float speed;
		float direction;

		public GameObjectEnemy_ID0007() {
			return;
		}

		public void Initialize(GameCore gameCore, int sequenceNo) {
			// Random excludes its upper bound, so X ranges over -256 to 255 and Y over -120 to
			// 119.
			position.X = gameCore.random.Next(-256, 256);
			position.Y = gameCore.random.Next(-120, 120);
			position.Z = 0;

			rotation.X = 0;
			rotation.Y = 0;
			rotation.Z = 0;

			scale.X = 24;
			scale.Y = 24;
			scale.Z = 24;

			collision = 24;

			drawAlpha = 0;

			// Slot n stays hidden for n*30 frames, then fades in over 60; e.g. slot 2 waits 120 in
			// total.
			wait = 60 + sequenceNo * 30;

			frame = 0;

			// A single life, so the first hit destroys the enemy.
			life = 1;

			// Movement per frame, scaled by rank between 4 and 10.
			speed = gameCore.taskGame.Rank(4.0f, 10.0f);
			direction = 0;

			CalculateMatrix(gameCore);

			return;
		}

		public override bool Move(GameCore gameCore) {
			effectTime += 1.0f / 30.0f;

			if (wait > 0) {
				wait--;
				// The heading is taken once, on the frame the wait ends, so the enemy aims at
				// where the player was then and does not home afterwards.
				if (wait == 0) {
					direction = GameObjectManager.Direction(this, gameCore.taskGame.gameObjectPlayer);
				}
			}

			if (wait > 60) {
				drawAlpha = 0;
				// Early return while hidden; the heading is still captured above, because that
				// check runs first.
				return false;
			} else if (wait > 0) {
				drawAlpha = 1.0f - wait / 60.0f;
			} else {
				if (frame > 300) {
					// Fade-out, e.g. frame 345 gives alpha 0.25.
					drawAlpha = 1.0f - (frame - 300) / 60.0f;
				} else {
					drawAlpha = 1;
				}
			}

			if (wait == 0) {
				// Checked before the increment, so the enemy flies for 360 active frames.
				if (frame == 360) {
					gameCore.taskGame.gameObjectCacheEnemy_ID0007.Cache(this);
					return true;
				}

				frame++;
			}

            if (wait == 0)
            {
                // The direction is in degrees, e.g. 90 with speed 4 moves the enemy 4 units along
                // +Y each frame.
                position.X += (float)Math.Cos(MathHelper.ToRadians(direction)) * speed;
                position.Y += (float)Math.Sin(MathHelper.ToRadians(direction)) * speed;
            }

            CalculateMatrix(gameCore);

            return false;
        }

		public override void Draw(GraphicsDeviceManager graphics, ContentManager content, GameCore gameCore) {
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
			effect.Parameters["Enemy_Second_Pass_Vertex_Shader_matViewProjection"].SetValue(matrixWorldViewProjection);
			effect.Parameters["Enemy_Second_Pass_Pixel_Shader_renderColor"].SetValue(renderColor);
			effect.CurrentTechnique = effect.Techniques["Enemy"];
			gameCore.drawManager.DrawModel(graphics, content, effect, gameCore.modelSprite3D);
			return;
		}

		public override bool CollisionCheck(GameCore gameCore, GameObjectBase gameObject) {
			// No collisions before the heading is locked.
			if (wait > 0) {
				return false;
			}

			float distanceSquared = GameObjectManager.Distance(this, gameObject);
			float range = collision + gameObject.collision;
			if (distanceSquared <= range * range) {
				return true;
			}
			return false;
		}

		public override bool Collision(GameCore gameCore, GameObjectBase gameObject) {
			life--;

			if (life == 0) {
				// An empty effect pool skips the explosion, but the enemy is still cached and
				// scored.
				GameObjectEffect_ID0000 gameObjectEffect = (GameObjectEffect_ID0000)gameCore.taskGame.gameObjectCacheEffect_ID0000.Get();
				if (gameObjectEffect != null) {
					gameObjectEffect.Initialize(gameCore, position, effectScale, 0, 0, 240, gameCore.textureVolumeRenderingFlameB);
					gameCore.taskGame.arrayEffect.Add(gameObjectEffect);
				}

				gameCore.taskGame.gameObjectCacheEnemy_ID0007.Cache(this);

				gameCore.taskGame.IncrementScore(1600);
				gameCore.taskGame.audioManager.RequestPlay("se_enemy_destroy_small");

				return true;
			} else {
				collisionEffectRotation.Z = gameCore.random.Next(15, 165);
				GameObjectEffect_ID0001 gameObjectEffect = (GameObjectEffect_ID0001)gameCore.taskGame.gameObjectCacheEffect_ID0001.Get();
				if (gameObjectEffect != null) {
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
			// Recomputed after each move so that Draw uses the current position.
			matrixWorldViewProjection = matrixTransform * matrixViewProjection;
			return;
		}
	}
}
