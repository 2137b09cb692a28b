/*
 * Runs one pooled enemy that stays hidden for a staggered delay, fades in, and travels along a
 * wide ellipse while running its attack pattern. It then fades out and returns itself to its pool.
 * Initialize chooses the delay, side, start angle and direction from the sequence number. Move
 * counts wait down, then frame up, moves along the ellipse, runs the attack and rebuilds the
 * matrix that Draw gives the enemy shader. Collision spends one life per hit; the last hit spawns
 * an explosion, adds 200 points and plays a sound. Move and Collision return true only once the
 * object is back in its cache.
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
	public class GameObjectEnemy_ID0001 : GameObjectBase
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

		public GameObjectEnemy_ID0001()
		{
			; // None
		}
		public void Initialize(GameCore gameCore, int sequenceNo)
		{
			// All four tables are indexed by sequenceNo, so it must be 0 to 7. Entries 0-3 start
			// at the top of the ellipse and turn one way; entries 4-7 start at the bottom and turn
			// the other. Each group is staggered by 30 frames.
			int[] waitTable = {0, 30, 60, 90, 0, 30, 60, 90};
			float[] positionTable = {40.0f, 40.0f, 40.0f, 40.0f, -40.0f, -40.0f, -40.0f, -40.0f};
			float[] thetaTable = {90.0f, 90.0f, 90.0f, 90.0f, 270.0f, 270.0f, 270.0f, 270.0f};
			float[] transitionTable = {0.5f, 0.5f, 0.5f, 0.5f, -0.5f, -0.5f, -0.5f, -0.5f};;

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
			this.drawAlpha = 0.0f;
			// Any delay above 60 keeps the enemy hidden: sequence 3 gets 150, stays invisible for
			// 90 calls, then fades in over 60.
			this.wait = (60 + waitTable[sequenceNo]);
			this.frame = 0;
			this.life = (gameCore.taskGame.Rank(2, 4));

			this.center.X = 256.0f;
			this.center.Y = positionTable[sequenceNo];
			this.center.Z = 0.0f;

			// The ellipse is centred at (256, ±40) with radii 512 and 80. Sequence 0 starts at
			// theta 90, which is (256, 120), and after 180 calls at 0.5 degrees it reaches theta
			// 180, which is (-256, 40).
			this.range.X = 512.0f;
			this.range.Y = 80.0f;
			this.range.Z = 0.0f;

			this.theta = thetaTable[sequenceNo];
			this.transition = transitionTable[sequenceNo];

			// initialize attack
			this.attack.Initialize(
				gameCore,
				300,
				gameCore.taskGame.Rank(210, 120),
				90, 
				300,
				gameCore.taskGame.Rank(2.0f, 4.0f),
				gameCore.textureEnergyballR,
				null);
			this.attack.SetParam(
				gameCore.taskGame.Rank(1, 3),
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

			// While hidden, Move returns before moving, so theta does not advance and the position
			// stays where Initialize put it.
			if (this.wait > 60)
			{
				drawAlpha = 0.0f;
				return false;
			}
			else if (this.wait > 0)
			{
				// Fade in over the last 60 wait frames: wait 30 gives alpha 0.5.
				drawAlpha = 1.0f - ((float)(this.wait) / 60.0f);
			}
			else if (this.frame > 300)
			{
				// Fade out from frame 301: frame 330 gives 0.5, and frame 360 gives 0.
				drawAlpha = 1.0f - ((float)(this.frame - 300) / 60.0f);
			}
			else
			{
				drawAlpha = 1.0f;
			}

			if (this.wait == 0)
			{
				// Once frame reaches 360 the enemy is cached and Move returns true, skipping
				// movement and attack.
				if (this.frame == 360)
				{
					// cache
					gameCore.taskGame.gameObjectCacheEnemy_ID0001.Cache(this);
					return true;
				}
				this.frame++;
			}

			// transform
			this.position.X = (float)(System.Math.Cos(MathHelper.ToRadians(this.theta))) * this.range.X + this.center.X;
			// Both axes share one angle, so the path is an ellipse; theta advances only after the
			// position is set.
			this.position.Y = (float)(System.Math.Sin(MathHelper.ToRadians(this.theta))) * this.range.Y + this.center.Y;;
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

			// The W component carries the fade alpha into both shader passes.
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
			// Hidden or fading-in enemies cannot be hit.
			if (this.wait > 0) { return false; }

			float distance = GameObjectManager.Distance(this, gameObject);
			float collisionDistance = collision + gameObject.collision;
			// GameObjectManager.Distance returns a squared distance, so it is compared against
			// the squared radius sum.
			if (distance <= collisionDistance * collisionDistance)
			{
				return true;
			}
			return false;
		}
		public override bool Collision(GameCore gameCore, GameObjectBase gameObject)
		{
			// Every hit spends one life; only the hit that lands exactly on zero destroys the
			// enemy.
			this.life--;
			if (this.life == 0)
			{
				// effect
				GameObjectEffect_ID0000 gameObjectEffect = (GameObjectEffect_ID0000)(gameCore.taskGame.gameObjectCacheEffect_ID0000.Get());
				// If the effect pool returns null, only the explosion is skipped; caching, score
				// and sound still happen.
				if (gameObjectEffect != null)
				{
					gameObjectEffect.Initialize(gameCore, this.position, this.effectScale, 0.0f, 0.0f, 240, gameCore.textureVolumeRenderingFlameB);
					gameCore.taskGame.arrayEffect.Add(gameObjectEffect);
				}

				// my cache
				gameCore.taskGame.gameObjectCacheEnemy_ID0001.Cache(this);

				// score
				gameCore.taskGame.IncrementScore(200);

				// se
				gameCore.taskGame.audioManager.RequestPlay("se_enemy_destroy_small");

				// return
				return true;
			}
			else
			{
				// effect
				this.collisionEffectRotation.Z = gameCore.random.Next(15, 165);
				// The Z rotation is random in 15 to 164, since Random.Next excludes its upper
				// bound; the spark is placed at the other object's position.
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
			// The world matrix comes first under XNA's row-vector convention; the result is what
			// Draw sends to the shader.
			matrixWorldViewProjection = matrixWorld * matrixViewProjection;

			return;
		}
	}
}
