/*
 * Runs one pooled enemy that fades in, sways horizontally about a fixed point while running its
 * attack pattern, then fades out and returns itself to its pool. Initialize picks a row from the
 * sequence number and resets the counters and the attack. Each Move counts wait down, then counts
 * frame up. It then updates the position, runs the attack and rebuilds the world-view-projection
 * matrix that Draw hands to the enemy shader. CollisionCheck ignores hits until wait reaches zero.
 * Collision spends one life per hit; the last hit spawns an explosion and adds score and sound.
 * Move and Collision return true only after the object has been handed back to its cache.
 */
using System;
using System.Diagnostics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;

namespace SymphonyEngine
{
	public class GameObjectEnemy_ID0000 : GameObjectBase
	{
		private Vector3 attackScale = new Vector3(16.0f, 8.0f, 8.0f);
		private Vector3 effectScale = new Vector3(48.0f, 48.0f, 48.0f);
		private Vector4 renderColor = new Vector4(1.0f, 1.0f, 1.0f, 1.0f);
		private float effectTime;
		private float drawAlpha;
		private int wait;
		private int frame;
		private int life;

		private float theta;
		private float transition;

		private Vector3 collisionEffectRotation = new Vector3(0.0f, 0.0f, 0.0f);
		private Vector3 collisionEffectScaleFrom = new Vector3(48.0f, 0.0f, 0.0f);
		private Vector3 collisionEffectScaleTo = new Vector3(0.0f, 128.0f, 0.0f);

		private Vector3 center = new Vector3(0.0f, 0.0f, 0.0f);
		private Vector3 range = new Vector3(0.0f, 0.0f, 0.0f);

		private AttackPattern_ID0000 attack = new AttackPattern_ID0000();

		public GameObjectEnemy_ID0000()
		{
			; // None
		}
		public void Initialize(GameCore gameCore, int sequenceNo)
		{
			// Both tables are indexed by sequenceNo, so it must be 0 to 6. Rows are 40 apart, and
			// the start angles alternate so neighbouring rows begin at opposite ends of the sway.
			float[] positionTable = {120.0f, 80.0f, 40.0f, 0.0f, -40.0f, -80.0f, -120.0f};
			float[] thetaTable = {0.0f, 180.0f, 0.0f, 180.0f, 0.0f, 180.0f, 0.0f};

			// initialize objects
			position.X = 0.0f;
			position.Y = 0.0f;
			position.Z = 0.0f;

			rotation.X = 0.0f;
			rotation.Y = 0.0f;
			rotation.Z = 0.0f;

			scale.X = 24.0f;
			scale.Y = 24.0f;
			scale.Z = 24.0f;

			collision = 24.0f;

			// initialize local
			this.effectTime = 0.0f;
			this.drawAlpha = 0.0f;
			this.wait = 60;
			this.frame = 0;
			this.life = (gameCore.taskGame.Rank(3, 6));

			this.center.X = 180.0f;
			this.center.Y = positionTable[sequenceNo];
			this.center.Z = 0.0f;

			// With center.X 180 and range.X 60, X swings between 120 and 240, while Y stays at the
			// row height.
			this.range.X = 60.0f;
			this.range.Y = 0.0f;
			this.range.Z = 0.0f;

			this.theta = thetaTable[sequenceNo];
			// Two degrees per Move, so one full sway takes 180 calls.
			this.transition = 2.0f;

			// initialize attack
			this.attack.Initialize(
				gameCore,
				300, 
				90, 
				0, 
				300, 
				gameCore.taskGame.Rank(2.0f, 4.0f),
				gameCore.textureEnergyballR,
				null);
			this.attack.SetParam(
				gameCore.taskGame.Rank(0, 3),
				10.0f,
				1,
				0,
				0.5f,
				0,
				Vector3.Zero,
				Vector3.Zero);

			// calculate
			CalculateMatrix(gameCore);

			return;
		}
		public override bool Move(GameCore gameCore)
		{
			// state
			this.effectTime += (float)(TaskManager.outValTimeSpan);
			if (this.wait > 0) { this.wait--; }

			if (this.wait > 60)
			{
				drawAlpha = 0.0f;
				return false;
			}
			else if (this.wait > 0)
			{
				// Fade in: Initialize sets wait to 60, so the first call leaves 59 and an alpha of
				// 1/60; wait 30 gives 0.5. The wait > 60 branch is never reached for this enemy.
				drawAlpha = 1.0f - ((float)(this.wait) / 60.0f);
			}
			else if (this.frame > 300)
			{
				// Fade out over the last 60 frames: frame 330 gives 0.5, and frame 360 gives 0
				// just before the object is cached.
				drawAlpha = 1.0f - ((float)(this.frame - 300) / 60.0f);
			}
			else
			{
				drawAlpha = 1.0f;
			}

			if (this.wait == 0)
			{
				// The enemy lives 360 counted frames after its wait. Once cached, it returns true
				// and skips the position and attack updates.
				if (this.frame == 360)
				{
					// cache
					gameCore.taskGame.gameObjectCacheEnemy_ID0000.Cache(this);
					return true;
				}
				this.frame++;
			}

			// transform
			this.position.X = (float)(System.Math.Cos(MathHelper.ToRadians(this.theta))) * this.range.X + this.center.X;
			this.position.Y = this.center.Y;
			this.position.Z = 0.0f;

			// next position
			this.theta += this.transition;

			// attack
			if (this.wait == 0)
			{
				// The attack runs only once wait is zero, the same window in which CollisionCheck
				// accepts hits.
				attack.Process(
					gameCore,
					gameCore.taskGame.arrayReserveEnemyAttack,
					this.attackScale,
					this,
					gameCore.taskGame.gameObjectPlayer);
			}

			// calculate
			CalculateMatrix(gameCore);

			return false;
		}
		public override void Draw(GraphicsDeviceManager graphics, ContentManager content, GameCore gameCore)
		{
			// check
			if (this.drawAlpha == 0.0f) { return; }

			// initialize
			Effect effect = gameCore.effectEnemy;

			// The W component carries the fade alpha; both shader passes get the same color and
			// matrix.
			renderColor.W = this.drawAlpha;

			// set effect parameter
			effect.Parameters["matViewProjection"].SetValue(matrixWorldViewProjection);
			effect.Parameters["Sprite_Tex"].SetValue(gameCore.textureEnemySmall1);
			effect.Parameters["Flame_Tex"].SetValue(gameCore.textureVolumeRenderingFlameP);
			effect.Parameters["Noise_Tex"].SetValue(gameCore.textureVolumeRenderingNoise);
			effect.Parameters["Mask_Tex"].SetValue(gameCore.textureEnemySmall1Mask);
			effect.Parameters["time_0_X"].SetValue(this.effectTime);
			effect.Parameters["renderColor"].SetValue(renderColor);
			effect.Parameters["Enemy_Second_Pass_Vertex_Shader_matViewProjection"].SetValue(matrixWorldViewProjection);
			effect.Parameters["Enemy_Second_Pass_Pixel_Shader_renderColor"].SetValue(renderColor);
			effect.CurrentTechnique = effect.Techniques["Enemy"];

			// draw
			gameCore.drawManager.DrawModel(graphics, content, effect, gameCore.modelSprite3D);

			return;
		}
		public override bool CollisionCheck(GameCore gameCore, GameObjectBase gameObject)
		{
			// An enemy that is still fading in cannot be hit.
			if (this.wait > 0) { return false; }

			float distance = GameObjectManager.Distance(this, gameObject);
			float collisionDistance = collision + gameObject.collision;
			// The distance is compared against the squared radius sum: with both radii at 24, the
			// limit is 48 * 48 = 2304.
			if (distance <= collisionDistance * collisionDistance)
			{
				return true;
			}
			return false;
		}
		public override bool Collision(GameCore gameCore, GameObjectBase gameObject)
		{
			// Every hit spends one life; only the hit that brings it exactly to zero destroys the
			// enemy.
			this.life--;
			if (this.life == 0)
			{
				// effect
				GameObjectEffect_ID0000 gameObjectEffect = (GameObjectEffect_ID0000)(gameCore.taskGame.gameObjectCacheEffect_ID0000.Get());
				// If the effect pool returns null, only the explosion is skipped; the enemy is
				// still cached, scored and sounded.
				if (gameObjectEffect != null)
				{
					gameObjectEffect.Initialize(gameCore, this.position, this.effectScale, 0.0f, 0.0f, 240, gameCore.textureVolumeRenderingFlameB);
					gameCore.taskGame.arrayEffect.Add(gameObjectEffect);
				}

				// my cache
				gameCore.taskGame.gameObjectCacheEnemy_ID0000.Cache(this);

				// score
				gameCore.taskGame.IncrementScore(100);

				// se
				gameCore.taskGame.audioManager.RequestPlay("se_enemy_destroy_small");

				// return
				return true;
			}
			else
			{
				// effect
				this.collisionEffectRotation.Z = gameCore.random.Next(15, 165);
				// Random.Next excludes its upper bound, so the spark's Z rotation is 15 to 164.
				// The spark sits at the other object's position, not the enemy's.
				GameObjectEffect_ID0001 gameObjectEffect = (GameObjectEffect_ID0001)(gameCore.taskGame.gameObjectCacheEffect_ID0001.Get());
				if (gameObjectEffect != null)
				{
					gameObjectEffect.Initialize(gameCore, gameObject.position, this.collisionEffectRotation,
						this.collisionEffectScaleFrom, this.collisionEffectScaleTo,
						Vector4.One, Vector4.One,
						20, gameCore.textureEnergyballY);
					gameCore.taskGame.arrayEffect.Add(gameObjectEffect);
				}

				// score
				gameCore.taskGame.IncrementScore(10);

				// se
				gameCore.taskGame.audioManager.RequestPlay("se_enemy_hit");
				return false;
			}
		}
		private void CalculateMatrix(GameCore gameCore)
		{
			Matrix matrixViewProjection = gameCore.taskGame.matrixViewProjection;

			Matrix matrixWorld = GameObjectManager.Transform(this);
			// The world matrix is multiplied first, as XNA transforms row vectors. Initialize and
			// Move both end here, so Draw uses the position from the latest update.
			matrixWorldViewProjection = matrixWorld * matrixViewProjection;

			return;
		}
	}
}
