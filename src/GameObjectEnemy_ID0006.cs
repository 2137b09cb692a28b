/*
 * Enemy that moves in a formation of eight slots. Each slot waits 60 frames plus a 0 to 90 frame
 * stagger, fades in, then sweeps an ellipse 256 wide whose vertical radius and starting side come
 * from its slot, advancing one degree per frame. It fires through AttackPattern_ID0000 once active
 * and fades out over frames 300 to 360. After that, or when its rank-scaled life reaches zero, it
 * caches itself back into gameObjectCacheEnemy_ID0006. Collisions are ignored until wait reaches
 * zero.
 */
using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;


namespace SymphonyEngine {
	public class GameObjectEnemy_ID0006 : GameObjectBase {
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

		Vector3 center = new Vector3(0, 0, 0);
		Vector3 range = new Vector3(0, 0, 0);
		/// <summary>
		/// Orbit angle in degrees. It advances during the 60-frame fade-in, but not while the enemy
		/// is hidden with wait above 60.
		/// </summary>
		float theta;
		float transition;

		AttackPattern_ID0000 attack = new AttackPattern_ID0000();

		public GameObjectEnemy_ID0006() {
			return;
		}

		public void Initialize(GameCore gameCore, int sequenceNo) {
			// Slot tables for sequenceNo 0..7: waitTable staggers entry by 30 frames, rangeTable
			// sets the vertical radius, thetaTable starts the first four on the far side at 180
			// degrees; any other slot number throws.
			int[] waitTable = new int[] { 0 * 30, 1 * 30, 2 * 30, 3 * 30, 0 * 30, 1 * 30, 2 * 30, 3 * 30 };
			float[] rangeTable = new float[] { 120, 40, -40, -120, 120, 40, -40, -120 };
			float[] thetaTable = new float[] { 180, 180, 180, 180, 0, 0, 0, 0 };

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

			// Slot 3 gives wait 150, so the enemy stays hidden for 90 frames and then fades in
			// over 60.
			wait = 60 + waitTable[sequenceNo];

			frame = 0;

			life = gameCore.taskGame.Rank(1, 4);

			center.X = 0;
			center.Y = 0;
			center.Z = 0;
			range.X = 256;
			// A negative value flips the ellipse vertically, which mirrors slots 0 and 1 against
			// slots 2 and 3.
			range.Y = rangeTable[sequenceNo];
			range.Z = 0;
			theta = thetaTable[sequenceNo];
			transition = 1;

			// The third argument, the firing interval, is fixed at 180 frames here rather than
			// rank-scaled.
			attack.Initialize(gameCore, 360, 180, 0, 360, gameCore.taskGame.Rank(2.0f, 4.0f), gameCore.textureEnergyballR, null);
			attack.SetParam(gameCore.taskGame.Rank(0, 2), 10.0f, 1, 0, 0.5f, 0, Vector3.Zero, Vector3.Zero);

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
				// This early return skips the position and theta update, so a hidden enemy stays
				// at its last position.
				return false;
			} else if (wait > 0) {
				// Fade-in, e.g. wait 15 gives alpha 0.75.
				drawAlpha = 1.0f - wait / 60.0f;
			} else {
				if (frame > 300) {
					drawAlpha = 1.0f - (frame - 300) / 60.0f;
				} else {
					drawAlpha = 1;
				}
			}

			if (wait == 0) {
				// Checked before the increment, giving 360 active frames before the enemy caches
				// itself.
				if (frame == 360) {
					gameCore.taskGame.gameObjectCacheEnemy_ID0006.Cache(this);
					return true;
				}

				frame++;
			}

			// Y uses theta - 90, so theta 0 puts the enemy at (256, -range.Y) and theta 180 at
			// (-256, range.Y).
			position.X = (float)Math.Cos(MathHelper.ToRadians(theta)) * range.X + center.X;
			position.Y = (float)Math.Sin(MathHelper.ToRadians(theta - 90.0f)) * range.Y + center.Y;
			position.Z = 0;

			// One degree per frame, so 60 fade-in frames and 360 active frames sweep 420 degrees
			// in all.
			theta += transition;

			if (wait == 0) {
				attack.Process(gameCore, gameCore.taskGame.arrayReserveEnemyAttack, attackScale, this, gameCore.taskGame.gameObjectPlayer);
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
			// No collisions until the fade-in ends.
			if (wait > 0) {
				return false;
			}

			float distanceSquared = GameObjectManager.Distance(this, gameObject);
			// This local range is the summed hit radius and shadows the ellipse field of the same
			// name.
			float range = collision + gameObject.collision;
			if (distanceSquared <= range * range) {
				return true;
			}
			return false;
		}

		public override bool Collision(GameCore gameCore, GameObjectBase gameObject) {
			life--;

			// Life is rank-scaled between 1 and 4, so at low rank the first hit destroys the
			// enemy.
			if (life == 0) {
				GameObjectEffect_ID0000 gameObjectEffect = (GameObjectEffect_ID0000)gameCore.taskGame.gameObjectCacheEffect_ID0000.Get();
				// An empty effect pool skips the explosion, but the enemy is still cached and
				// scored.
				if (gameObjectEffect != null) {
					gameObjectEffect.Initialize(gameCore, position, effectScale, 0, 0, 240, gameCore.textureVolumeRenderingFlameB);
					gameCore.taskGame.arrayEffect.Add(gameObjectEffect);
				}

				gameCore.taskGame.gameObjectCacheEnemy_ID0006.Cache(this);

				gameCore.taskGame.IncrementScore(800);
				gameCore.taskGame.audioManager.RequestPlay("se_enemy_destroy_small");

				return true;
			} else {
				// The spark tilts between 15 and 164 degrees, because Random excludes its upper
				// bound.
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
			// Must follow every position change so that Draw uses the current frame's placement.
			matrixWorldViewProjection = matrixTransform * matrixViewProjection;
			return;
		}
	}
}
