/*
 * Drives one small enemy from a staggered fade-in through a looping path to a fade-out or
 * destruction. Initialize seeds its state from a sequence number and the game core's random
 * source. Move is then called once per update: it advances the wait and frame counters that set
 * drawAlpha and the position, and rebuilds the matrix that Draw passes to the enemy effect.
 * CollisionCheck ignores hits while the enemy is still waiting, and Collision counts down life,
 * spawning a hit or explosion effect and returning the object to its cache when life runs out.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;

namespace SymphonyEngine
{
	/// <summary>
	/// Class-Definition of GameObjectEnemy_ID0002
	/// </summary>
	public class GameObjectEnemy_ID0002: GameObjectBase
	{
		Vector3 attackScale					= new Vector3(16.0f,   8.0f,   8.0f);
		/// <summary>
		/// Size given to the explosion effect when the enemy is destroyed.
		/// </summary>
		Vector3 effectScale					= new Vector3(48.0f,  48.0f,  48.0f);
		/// <summary>
		/// Shader time, advanced by 1/30 on every Move call, including the hidden waiting frames.
		/// </summary>
		float effectTime					= 0.0f;
		float drawAlpha						= 0.0f;
		Vector4 renderColor					= new Vector4(1.0f,  1.0f,  1.0f,  1.0f);
		int wait							= 0;
		int frame							= 0;
		int life							= 0;
		Vector3 collisionEffectRotation		= new Vector3(0.0f,   0.0f,   0.0f);
		/// <summary>
		/// Start and end scales of the hit spark spawned in Collision; its Z rotation is chosen per
		/// hit.
		/// </summary>
		Vector3 collisionEffectScaleFrom	= new Vector3(48.0f,   0.0f,   0.0f);
		Vector3 collisionEffectScaleTo		= new Vector3(0.0f, 128.0f,   0.0f);
		float theta							= 0.0f;
		float transition					= 0.0f;
		/// <summary>
		/// Middle and half-extent of the path: X swings by range.X around center.X, and Y by
		/// range.Y around center.Y.
		/// </summary>
		Vector3 center						= new Vector3(0.0f,   0.0f,   0.0f);
		Vector3 range						= new Vector3(0.0f,   0.0f,   0.0f);

		/// <summary>
		/// Constructor of GameObjectEnemy_ID0002
		/// </summary>
		public GameObjectEnemy_ID0002()
		{
			// do nothing.
		}

		/// <summary>
		/// Initialize of GameObjectEnemy_ID0002
		/// </summary>
		public void Initialize(GameCore gameCore, int sequenceNo)
		{
			position.X			= 0.0f;
			position.Y			= 0.0f;
			position.Z			= 0.0f;
			rotation.X			= 0.0f;
			rotation.Y			= 0.0f;
			rotation.Z			= 0.0f;
			scale.X				= 24.0f;
			scale.Y				= 24.0f;
			scale.Z				= 24.0f;
			collision			= 24.0f;
			drawAlpha			= 0.0f;
			// Each sequence step delays entry by 30 frames; for example sequenceNo 2 gives wait
			// 120, so the enemy stays hidden until wait falls to 60 and then fades in over 60
			// frames.
			wait				= 60 + sequenceNo * 30;
			frame				= 0;
			life				= gameCore.taskGame.Rank(2, 4);

			center.X			= 0.0f;
			// Random.Next excludes its upper bound, so the path's vertical middle lies in -100 to
			// 99.
			center.Y			= gameCore.random.Next(-100, 100);
			center.Z			= 0.0f;
			range.X				= 256.0f;
			range.Y				= 50.0f;
			range.Z				= 0.0f;
			theta				= 0.0f;
			transition			= 1.0f;

			// Built here so the matrix is valid before the first Move.
			CalculateMatrix(gameCore);
		}

		/// <summary>
		/// Move of GameObjectEnemy_ID0002
		/// </summary>
		public override bool Move(GameCore gameCore)
		{
			// Effect Time
			effectTime += 1.0f / 30.0f;

			// Wait
			if (wait > 0)
			{
				wait--;
			}

			// Render Color
			if (wait > 60)
			{
				// While more than 60 frames of wait remain, the enemy neither moves nor rebuilds
				// its matrix.
				drawAlpha = 0.0f;
				return false;
			}
			else if (wait > 0)
			{
				drawAlpha = 1.0f - (wait / 60.0f);
			}
			else if (frame > 300)
			{
				// Fade-out: frame 330 gives alpha 0.5, and frame 360 gives 0.
				drawAlpha = 1.0f - ((frame - 300) / 60.0f);
			}
			else
			{
				drawAlpha = 1.0f;
			}

			// Frame Counter
			if (wait == 0)
			{
				// The enemy leaves once the fade-out reaches zero; returning true reports it as
				// finished.
				if (frame == 360)
				{
					gameCore.taskGame.gameObjectCacheEnemy_ID0002.Cache(this);
					return true;
				}
				frame++;
			}

			// Position
			position.X = (float)Math.Cos(MathHelper.ToRadians(theta)) * range.X + center.X;
			// Y uses four times the angle of X, so one 360-degree sweep in X holds four vertical
			// cycles; theta rises one degree per call from the start of the fade-in.
			position.Y = (float)Math.Sin(MathHelper.ToRadians(theta * 4.0f)) * range.Y + center.Y;
			position.Z = 0.0f;
			theta      += transition;

			// Matrix
			CalculateMatrix(gameCore);

			return false;
		}

		/// <summary>
		/// Draw of GameObjectEnemy_ID0002
		/// </summary>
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
			// The technique's second pass takes its own copies of the matrix and colour.
			effect.Parameters["Enemy_Second_Pass_Vertex_Shader_matViewProjection"].SetValue(matrixWorldViewProjection);
			effect.Parameters["Enemy_Second_Pass_Pixel_Shader_renderColor"].SetValue(renderColor);
			effect.CurrentTechnique = effect.Techniques["Enemy"];
			gameCore.drawManager.DrawModel(graphics, content, effect, gameCore.modelSprite3D);
		}

		/// <summary>
		/// CollisionCheck of GameObjectEnemy_ID0002
		/// </summary>
		public override bool CollisionCheck(GameCore gameCore, GameObjectBase gameObject)
		{
			// Immortality
			if (wait > 0)
			{
				// No hits register until the fade-in has finished.
				return false;
			}

			// Normal Calculation
			float distance	= GameObjectManager.Distance(this, gameObject);
			// The summed collision sizes are squared before the comparison; with both at 24 the
			// threshold is 2304.
			float c			= this.collision + gameObject.collision;
			if (distance <= (c * c))
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Collision of GameObjectEnemy_ID0002
		/// </summary>
		public override bool Collision(GameCore gameCore, GameObjectBase gameObject)
		{
			life--;
			if (life == 0)
			{
				GameObjectEffect_ID0000 effect = (GameObjectEffect_ID0000) gameCore.taskGame.gameObjectCacheEffect_ID0000.Get();
				// With an empty effect cache the enemy is still destroyed, only without the
				// explosion.
				if (effect != null)
				{
					effect.Initialize(gameCore, position, effectScale, 0.0f, 0.0f, 240, gameCore.textureVolumeRenderingFlameB);
					gameCore.taskGame.arrayEffect.Add(effect);
				}
				gameCore.taskGame.gameObjectCacheEnemy_ID0002.Cache(this);
				gameCore.taskGame.IncrementScore(400);
				gameCore.taskGame.audioManager.RequestPlay("se_enemy_destroy_small");
				return true;
			}
			else
			{
				// Random tilt of 15 to 164 degrees for the spark.
				collisionEffectRotation.Z = gameCore.random.Next(15, 165);
				GameObjectEffect_ID0001 effect = (GameObjectEffect_ID0001) gameCore.taskGame.gameObjectCacheEffect_ID0001.Get();
				if (effect != null)
				{
					// The spark appears at the position of the object that hit, not at the enemy.
					effect.Initialize(gameCore, gameObject.position, collisionEffectRotation, collisionEffectScaleFrom, collisionEffectScaleTo, Vector4.One, Vector4.One, 20, gameCore.textureEnergyballY);
					gameCore.taskGame.arrayEffect.Add(effect);
				}
				gameCore.taskGame.IncrementScore(10);
				gameCore.taskGame.audioManager.RequestPlay("se_enemy_hit");
			}
			// True is returned only when this hit destroyed the enemy.
			return false;
		}

		/// <summary>
		/// CalculateMatrix of GameObjectEnemy_ID0002
		/// </summary>
		private void CalculateMatrix(GameCore gameCore)
		{
			Matrix matrixViewProjection		= gameCore.taskGame.matrixViewProjection;
			Matrix world					= GameObjectManager.Transform(this);
			matrixWorldViewProjection		= world * matrixViewProjection;
		}
	}
}
