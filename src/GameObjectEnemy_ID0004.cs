/*
 * Runs one enemy that waits out a staggered delay, fades in, travels an elliptical arc while
 * firing through an AttackPattern_ID0000, then fades out and returns itself to its cache.
 * Initialize picks the start angle, arc centre, direction and delay from sequenceNo. Move then
 * advances wait and frame once per call, places the enemy from theta and rebuilds the matrix that
 * Draw uses. CollisionCheck ignores contact until wait reaches zero, and Collision counts life
 * down, spawning a hit or destruction effect, adding score and requesting a sound. Move and
 * Collision can each return true after handing the object back to gameObjectCacheEnemy_ID0004.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;

namespace SymphonyEngine
{
	///////////////////////////////////////////////////
	// GameObjectEnemy_ID0004
	///////////////////////////////////////////////////
	public class GameObjectEnemy_ID0004 : GameObjectBase
	{
		/// <summary>
		/// attackScale is passed to attack.Process on each firing frame; effectScale sizes the
		/// effect spawned when life runs out.
		/// </summary>
		Vector3 attackScale = new Vector3(16.0f, 8.0f, 8.0f);
		Vector3 effectScale = new Vector3(48.0f, 48.0f, 48.0f);

		/// <summary>
		/// Grows by 1/30 per Move call and feeds the shader's time_0_X, so it keeps counting even
		/// while the enemy is hidden.
		/// </summary>
		float effectTime;
		Vector4 renderColor = new Vector4(1.0f, 1.0f, 1.0f, 1.0f);
		float drawAlpha;

		/// <summary>
		/// Rotation and scale range for the hit spark in Collision; only the Z rotation changes,
		/// and it is re-randomised on each non-lethal hit.
		/// </summary>
		Vector3 collisionEffectRotation = new Vector3(0.0f, 0.0f, 0.0f);
		Vector3 collisionEffectScaleFrom = new Vector3(48.0f, 0.0f, 0.0f);
		Vector3 collisionEffectScaleTo = new Vector3(0.0f, 128.0f, 0.0f);

		/// <summary>
		/// wait counts calls before the enemy becomes active, frame counts active calls up to 360,
		/// and life counts remaining hits.
		/// </summary>
		int wait;
		int frame;
		int life;

		// 中心
		Vector3 center = new Vector3(0.0f, 0.0f, 0.0f);
		// 角度
		float theta;
		// 変位
		Vector3 range = new Vector3(0.0f, 0.0f, 0.0f);
		// 遷移
		float transition;

		AttackPattern_ID0000 attack = new AttackPattern_ID0000();

		///////////////////////////////////////////////////
		// GameObjectEnemy_ID0004
		///////////////////////////////////////////////////	
		// コンストラクタ
		///////////////////////////////////////////////////
		public GameObjectEnemy_ID0004()
		{

		}

		///////////////////////////////////////////////////
		// Initialize
		///////////////////////////////////////////////////	
		// 初期化
		///////////////////////////////////////////////////
		public void Initialize(GameCore gameCore, int sequenceNo)
		{
			// Every table has eight entries, so sequenceNo must be 0 to 7; entries 0 to 3 share
			// one arc and entries 4 to 7 mirror it vertically and run in the opposite direction.
			int[] offsetFrame = new int[]
			{
				0, 50, 100, 150, 0, 50, 100, 150
			};

			float[] baseCenterY = new float[]
			{
				120.0f, 120.0f, 120.0f, 120.0f, -120.0f, -120.0f, -120.0f, -120.0f
			};

			float[] initializeTheta = new float[]
			{
				270.0f, 270.0f, 270.0f, 270.0f, 90.0f, 90.0f, 90.0f, 90.0f
			};

			float[] initializeTransition = new float[]
			{
				0.25f, 0.25f, 0.25f, 0.25f, -0.25f, -0.25f, -0.25f, -0.25f
			};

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

			drawAlpha = 0.0f;

			// Example: sequenceNo 2 gives wait 160, so the enemy stays hidden for 100 calls and
			// fades in over the next 60.
			wait = 60 + offsetFrame[sequenceNo];
			frame = 0;
			life = gameCore.taskGame.Rank(4, 8);

			// With range 512 by 240 and theta 270, entries 0 to 3 first appear at (-256, 120 -
			// 240) = (-256, -120); entries 4 to 7 start at theta 90 and appear at (-256, -120 +
			// 240) = (-256, 120).
			center.X = -256.0f;
			center.Y = baseCenterY[sequenceNo];
			center.Z = 0.0f;
			range.X = 512.0f;
			range.Y = 240.0f;
			range.Z = 0.0f;
			theta = initializeTheta[sequenceNo];
			transition = initializeTransition[sequenceNo];

			attack.Initialize(gameCore, 360, gameCore.taskGame.Rank(30, 5), 0, 360, gameCore.taskGame.Rank(2.0f, 4.0f), gameCore.textureEnergyballR, null);
			attack.SetParam(gameCore.taskGame.Rank(0, 1), 10.0f, 1, 0, 0.0f, 40, Vector3.Zero, Vector3.Zero);

			// Computed here so matrixWorldViewProjection is valid before the first Move.
			CalculateMatrix(gameCore);
		}

		///////////////////////////////////////////////////
		// Move
		///////////////////////////////////////////////////	
		// 移動
		///////////////////////////////////////////////////
		public override bool Move(GameCore gameCore)
		{
			effectTime += 1.0f / 30.0f;

			if (wait > 0)
			{
				--wait;
			}

			// This early return skips the orbit step, so theta does not advance and the position
			// and matrix stay as Initialize left them; drawAlpha 0 keeps Draw from using them.
			if (wait > 60)
			{
				drawAlpha = 0.0f;
				return false;
			}
			else if (wait > 0)
			{
				// Fades in over the last 60 waiting calls: wait 30 gives alpha 0.5.
				drawAlpha = 1.0f - (wait / 60.0f);
			}
			else if (frame > 300)
			{
				// Fades out over active frames 301 to 360: frame 330 gives 0.5 and frame 360 gives
				// exactly 0.
				drawAlpha = 1.0f - (frame - 300.0f) / 60.0f;
			}
			else
			{
				drawAlpha = 1.0f;
			}

			if (wait == 0)
			{
				// At frame 360 the enemy is already invisible; it goes back to its cache and true
				// tells the caller to drop it, skipping the orbit update below.
				if (frame == 360)
				{
					gameCore.taskGame.gameObjectCacheEnemy_ID0004.Cache(this);
					return true;
				}

				++frame;
			}

			// 円軌道
			position.X = ((float)System.Math.Cos(MathHelper.ToRadians(theta)) * range.X) + center.X;
			position.Y = ((float)System.Math.Sin(MathHelper.ToRadians(theta)) * range.Y) + center.Y;
			position.Z = 0.0f;

			theta += transition;

			// 敵弾発射
			if (wait == 0)
			{
				// Firing begins only once wait is zero, so nothing is shot during the fade-in.
				attack.Process(gameCore, gameCore.taskGame.arrayReserveEnemyAttack, attackScale, this, gameCore.taskGame.gameObjectPlayer);
			}

			CalculateMatrix(gameCore);

			return false;
		}

		///////////////////////////////////////////////////
		// Draw
		///////////////////////////////////////////////////	
		// 描画
		///////////////////////////////////////////////////
		public override void Draw(GraphicsDeviceManager graphics, ContentManager content, GameCore gameCore)
		{
			if (drawAlpha == 0.0f)
			{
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
			// The second pass gets the same matrix and colour under its own parameter names.
			effect.Parameters["Enemy_Second_Pass_Vertex_Shader_matViewProjection"].SetValue(matrixWorldViewProjection);
			effect.Parameters["Enemy_Second_Pass_Pixel_Shader_renderColor"].SetValue(renderColor);
			effect.CurrentTechnique = effect.Techniques["Enemy"];

			gameCore.drawManager.DrawModel(graphics, content, effect, gameCore.modelSprite3D);
		}

		///////////////////////////////////////////////////
		// CollisionCheck
		///////////////////////////////////////////////////	
		// 当たり判定
		///////////////////////////////////////////////////
		public override bool CollisionCheck(GameCore gameCore, GameObjectBase gameObject)
		{
			// 出現中は判定しない
			if (wait > 0)
			{
				return false;
			}

			// Distance is a squared distance, so it is compared against the squared sum of
			// radii.
			float distance = GameObjectManager.Distance(this, gameObject);
			// Example: collision 24 against an object with collision 8 hits when the squared
			// distance is at most 32 × 32 = 1024.
			float lengthValue = this.collision + gameObject.collision;
			if (distance <= lengthValue * lengthValue)
			{
				return true;
			}

			return false;
		}

		///////////////////////////////////////////////////
		// Collision
		///////////////////////////////////////////////////	
		// 衝突
		///////////////////////////////////////////////////
		public override bool Collision(GameCore gameCore, GameObjectBase gameObject)
		{
			// Each call costs one life; the hit that brings it down to zero destroys the enemy,
			// and any other hit only spawns a spark.
			life--;

			if (life == 0)
			{
				// エフェクト表示
				GameObjectEffect_ID0000 gameObjectEffect = (GameObjectEffect_ID0000)gameCore.taskGame.gameObjectCacheEffect_ID0000.Get();
				// If the effect cache returns null, the destruction effect is skipped but the
				// enemy is still removed and scored.
				if (gameObjectEffect != null)
				{
					gameObjectEffect.Initialize(gameCore, position, effectScale, 0.0f, 0.0f, 240, gameCore.textureVolumeRenderingFlameB);
					gameCore.taskGame.arrayEffect.Add(gameObjectEffect);
				}

				// 自オブジェクトを破棄
				gameCore.taskGame.gameObjectCacheEnemy_ID0004.Cache(this);

				// スコア加算
				gameCore.taskGame.IncrementScore(200);

				// SE再生
				gameCore.taskGame.audioManager.RequestPlay("se_enemy_destroy_small");

				return true;
			}

			// エフェクト表示
			collisionEffectRotation.Z = gameCore.random.Next(15, 165);
			GameObjectEffect_ID0001 gameObjectEffect1 = (GameObjectEffect_ID0001)gameCore.taskGame.gameObjectCacheEffect_ID0001.Get();
			if (gameObjectEffect1 != null)
			{
				gameObjectEffect1.Initialize(gameCore, gameObject.position, collisionEffectRotation, collisionEffectScaleFrom, collisionEffectScaleTo, Vector4.One, Vector4.One, 20, gameCore.textureEnergyballY);
				gameCore.taskGame.arrayEffect.Add(gameObjectEffect1);
			}

			// スコア加算
			gameCore.taskGame.IncrementScore(10);

			// SE再生
			gameCore.taskGame.audioManager.RequestPlay("se_enemy_hit");

			return false;
		}

		///////////////////////////////////////////////////
		// CalculateMatrix
		///////////////////////////////////////////////////	
		// 行列計算
		///////////////////////////////////////////////////
		void CalculateMatrix(GameCore gameCore)
		{
			Matrix matrixViewProjection = gameCore.taskGame.matrixViewProjection;

			Matrix matrixTransform = GameObjectManager.Transform(this);

			// World transform first, then view-projection, following XNA's row-vector order.
			matrixWorldViewProjection = matrixTransform * matrixViewProjection;
		}
	}
}
