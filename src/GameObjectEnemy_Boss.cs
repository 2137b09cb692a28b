/*
 * Runs one boss enemy. It fades in over 60 Move calls, then fires seven attack patterns on every
 * Move, sways up and down, and handles hits and death. Initialize must come first: it resets all
 * state, arms the patterns and builds the first matrix. Move advances the timers, drives the
 * patterns and repositions the boss. Draw renders it with the Enemy technique at the current
 * alpha. CollisionCheck and Collision handle contact with other objects, and the killing hit
 * returns the boss to gameObjectCacheEnemy_Boss.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace SymphonyEngine {
	public class GameObjectEnemy_Boss : GameObjectBase {
		/// <summary>
		/// Time value for the shader, advanced by 1/30 on each Move.
		/// </summary>
		private float effectTime;
		private float drawAlpha;
		/// <summary>
		/// Number of Move calls left in the fade-in. While it is above 0 the boss neither attacks
		/// nor collides.
		/// </summary>
		private int wait;
		/// <summary>
		/// Hits remaining. It is set from taskGame.Rank with 2048 and 4096.
		/// </summary>
		private int life;
		private float theta;
		private float transition;
		private Vector3 attackScale = new Vector3(24.0f, 8.0f, 8.0f);
		private Vector3 effectScale = new Vector3(200.0f, 200.0f, 200.0f);
		private Vector4 renderColor = new Vector4(1.0f, 1.0f, 1.0f, 1.0f);
		private Vector3 collisionEffectRotation = new Vector3(0.0f, 0.0f, 0.0f);
		private Vector3 collisionEffectScaleFrom = new Vector3(48.0f, 0.0f, 0.0f);
		private Vector3 collisionEffectScaleTo = new Vector3(0.0f, 128.0f, 0.0f);
		/// <summary>
		/// Color of the background point-light flash when the boss dies.
		/// </summary>
		private Vector4 pointLightColorDead = new Vector4(0.2166f, 0.4345f, 1.0f, 1.0f);
		/// <summary>
		/// Center and range define the sway path. Range X is 0, so the path is a vertical line
		/// through center.
		/// </summary>
		private Vector3 center = new Vector3(0.0f, 0.0f, 0.0f);
		private Vector3 range = new Vector3(0.0f, 0.0f, 0.0f);
		private Vector3 attackOffset_p1_2 = new Vector3(0.0f, 75.0f, 0.0f);
		private Vector3 attackOffset_p1_3 = new Vector3(0.0f, -75.0f, 0.0f);
		private Vector3 attackOffset_p3_1 = new Vector3(0.0f, 128.0f, 0.0f);
		private Vector3 attackOffset_p3_2 = new Vector3(0.0f, -128.0f, 0.0f);
		private Vector3 attackTransition_p3_1 = new Vector3(0.0f, 0.0f, 9.0f);
		private Vector3 attackTransition_p3_2 = new Vector3(0.0f, 0.0f, -9.0f);
		private AttackPattern_ID0002 attack_p1_1 = new AttackPattern_ID0002();
		private AttackPattern_ID0000 attack_p1_2 = new AttackPattern_ID0000();
		private AttackPattern_ID0000 attack_p1_3 = new AttackPattern_ID0000();
		private AttackPattern_ID0002 attack_p2_1 = new AttackPattern_ID0002();
		private AttackPattern_ID0002 attack_p2_2 = new AttackPattern_ID0002();
		private AttackPattern_ID0001 attack_p3_1 = new AttackPattern_ID0001();
		private AttackPattern_ID0001 attack_p3_2 = new AttackPattern_ID0001();

		public GameObjectEnemy_Boss() {
		}

		public void Initialize(GameCore gameCore, int sequenceNo) {
			position.X = 0.0f;
			position.Y = 0.0f;
			position.Z = 0.0f;
			rotation.X = 0.0f;
			rotation.Y = 0.0f;
			rotation.Z = 0.0f;
			scale.X = 128.0f;
			scale.Y = 128.0f;
			scale.Z = 128.0f;
			collision = 96.0f;
			effectTime = 0.0f;
			drawAlpha = 0.0f;
			wait = 60;
			life = gameCore.taskGame.Rank(1024 * 2, 1024 * 4);
			center.X = 200.0f;
			center.Y = 0.0f;
			center.Z = 0.0f;
			range.X = 0.0f;
			range.Y = 48.0f;
			range.Z = 0.0f;
			theta = 0.0f;
			// Degrees added to theta on each Move.
			transition = 1.0f;
			attack_p1_1.Initialize(gameCore, 1140, 5, 0, 300, 4.0f, gameCore.textureEnergyballR, null);
			attack_p1_1.SetParam(0, 0.0f, gameCore.taskGame.Rank(1, 4), 15, 0.0f, 60, 180.0f, 0.0f, Vector3.Zero, Vector3.Zero);
			attack_p1_2.Initialize(gameCore, 1140, gameCore.taskGame.Rank(120, 90), 0, 300, gameCore.taskGame.Rank(4.0f, 6.0f), gameCore.textureEnergyballR, null);
			attack_p1_2.SetParam(gameCore.taskGame.Rank(0, 2), 10.0f, 4, 7, 0.0f, 0, attackOffset_p1_2, Vector3.Zero);
			attack_p1_3.Initialize(gameCore, 1140, gameCore.taskGame.Rank(120, 90), 0, 300, gameCore.taskGame.Rank(4.0f, 6.0f), gameCore.textureEnergyballR, null);
			attack_p1_3.SetParam(gameCore.taskGame.Rank(0, 2), 10.0f, 4, 7, 0.0f, 0, attackOffset_p1_3, Vector3.Zero);
			attack_p2_1.Initialize(gameCore, 1140, gameCore.taskGame.Rank(10, 5), 420, 720, gameCore.taskGame.Rank(4.0f, 6.0f), gameCore.textureEnergyballR, null);
			attack_p2_1.SetParam(0, 0.0f, gameCore.taskGame.Rank(1, 4), 15, 0.0f, 0, 45.0f, 12.0f, Vector3.Zero, Vector3.Zero);
			attack_p2_2.Initialize(gameCore, 1140, gameCore.taskGame.Rank(10, 5), 420, 720, gameCore.taskGame.Rank(4.0f, 6.0f), gameCore.textureEnergyballR, null);
			attack_p2_2.SetParam(0, 0.0f, gameCore.taskGame.Rank(1, 4), 15, 0.0f, 0, 315.0f, -12.0f, Vector3.Zero, Vector3.Zero);
			attack_p3_1.Initialize(gameCore, 1140, 15, 840, 1140, gameCore.taskGame.Rank(4.0f, 6.0f), gameCore.textureEnergyballR, null);
			attack_p3_1.SetParam(1, 0, 0.0f, gameCore.taskGame.Rank(8, 30), -5.0f, 30, 2.0f, attackOffset_p3_1, attackTransition_p3_1, Vector3.Zero);
			attack_p3_2.Initialize(gameCore, 1140, 15, 840, 1140, gameCore.taskGame.Rank(4.0f, 6.0f), gameCore.textureEnergyballR, null);
			attack_p3_2.SetParam(1, 0, 0.0f, gameCore.taskGame.Rank(8, 30), 5.0f, 30, -2.0f, attackOffset_p3_2, attackTransition_p3_2, Vector3.Zero);
			// The matrix is built here so that a Draw before the first Move still has one.
			CalculateMatrix(gameCore);
		}

		public override bool Move(GameCore gameCore) {
			effectTime += 1.0f / 30.0f;
			// The remaining life is reported on every Move, together with the same Rank values
			// used in Initialize.
			gameCore.taskGame.SetEnemyLife(life, gameCore.taskGame.Rank(1024 * 2, 1024 * 4));
			if (wait > 0) {
				wait--;
			}
			if (wait > 60) {
				drawAlpha = 0.0f;
				return false;
			}
			// Alpha rises with the countdown. After the first decrement wait is 59, giving 1 -
			// 59/60 ≈ 0.017, and wait 30 gives 0.5. At 0 the alpha is 1 and the patterns start.
			if (wait > 0) {
				drawAlpha = 1.0f - ((float)wait / 60);
			} else {
				drawAlpha = 1.0f;
			}
			if (wait == 0) {
				// The patterns run in a fixed order each Move, all writing into
				// arrayReserveEnemyAttack with the same scale, the boss as source and the player
				// as target.
				attack_p1_1.Process(gameCore, gameCore.taskGame.arrayReserveEnemyAttack, attackScale, this, gameCore.taskGame.gameObjectPlayer);
				attack_p1_2.Process(gameCore, gameCore.taskGame.arrayReserveEnemyAttack, attackScale, this, gameCore.taskGame.gameObjectPlayer);
				attack_p1_3.Process(gameCore, gameCore.taskGame.arrayReserveEnemyAttack, attackScale, this, gameCore.taskGame.gameObjectPlayer);
				attack_p2_1.Process(gameCore, gameCore.taskGame.arrayReserveEnemyAttack, attackScale, this, gameCore.taskGame.gameObjectPlayer);
				attack_p2_2.Process(gameCore, gameCore.taskGame.arrayReserveEnemyAttack, attackScale, this, gameCore.taskGame.gameObjectPlayer);
				bool processResult = attack_p3_1.Process(gameCore, gameCore.taskGame.arrayReserveEnemyAttack, attackScale, this, gameCore.taskGame.gameObjectPlayer);
				// When a p3 pattern reports true it is re-armed with the parameters it starts with.
				if (processResult == true) {
					attack_p3_1.SetParam(1, 0, 0.0f, gameCore.taskGame.Rank(8, 30), -5.0f, 30, 2.0f, attackOffset_p3_1, attackTransition_p3_1, Vector3.Zero);
				}
				processResult = attack_p3_2.Process(gameCore, gameCore.taskGame.arrayReserveEnemyAttack, attackScale, this, gameCore.taskGame.gameObjectPlayer);
				if (processResult == true) {
					attack_p3_2.SetParam(1, 0, 0.0f, gameCore.taskGame.Rank(8, 30), 5.0f, 30, -2.0f, attackOffset_p3_2, attackTransition_p3_2, Vector3.Zero);
				}
			}
			// Theta is in degrees. X stays at 200 and Y is 48·sin(theta): theta 90 gives 48 and
			// theta 270 gives -48. At 1 degree per Move, one swing takes 360 calls.
			position.X = ((float)System.Math.Cos(MathHelper.ToRadians(theta)) * range.X) + center.X;
			position.Y = ((float)System.Math.Sin(MathHelper.ToRadians(theta)) * range.Y) + center.Y;
			position.Z = 0.0f;
			theta += transition;
			CalculateMatrix(gameCore);
			// Move returns false on every path.
			return false;
		}

		public override void Draw(GraphicsDeviceManager graphics, ContentManager content, GameCore gameCore) {
			// Nothing is drawn while the boss is fully transparent, which covers the fade-in
			// start.
			if (drawAlpha == 0.0f) {
				return;
			}
			Effect effect = gameCore.effectEnemy;
			// The alpha goes into renderColor, which both shader passes receive.
			renderColor.W = drawAlpha;
			effect.Parameters["matViewProjection"].SetValue(matrixWorldViewProjection);
			effect.Parameters["Sprite_Tex"].SetValue(gameCore.textureEnemyBoss);
			effect.Parameters["Flame_Tex"].SetValue(gameCore.textureVolumeRenderingFlameP);
			effect.Parameters["Noise_Tex"].SetValue(gameCore.textureVolumeRenderingNoise);
			effect.Parameters["Mask_Tex"].SetValue(gameCore.textureEnemyBossMask);
			effect.Parameters["time_0_X"].SetValue(effectTime);
			effect.Parameters["renderColor"].SetValue(renderColor);
			effect.Parameters["Enemy_Second_Pass_Vertex_Shader_matViewProjection"].SetValue(matrixWorldViewProjection);
			effect.Parameters["Enemy_Second_Pass_Pixel_Shader_renderColor"].SetValue(renderColor);
			effect.CurrentTechnique = effect.Techniques["Enemy"];
			gameCore.drawManager.DrawModel(graphics, content, effect, gameCore.modelSprite3D);
		}

		public override bool CollisionCheck(GameCore gameCore, GameObjectBase gameObject) {
			// The boss cannot be hit during the fade-in.
			if (wait > 0) {
				return false;
			}
			float distance = GameObjectManager.Distance(this, gameObject);
			float collisionDistance = this.collision + gameObject.collision;
			// The distance is compared with the square of the summed radii. For example, radii 96
			// and 8 give 104, so the limit is 10816.
			if (distance <= (collisionDistance * collisionDistance)) {
				return true;
			}
			return false;
		}

		public override bool Collision(GameCore gameCore, GameObjectBase gameObject) {
			// Each hit removes one point. Life only drops by 1, so it reaches exactly 0.
			life--;
			if (life == 0) {
				// The explosion is added only if the cache returns an object. Its length is 8·30 =
				// 240.
				GameObjectEffect_ID0000 effect = (GameObjectEffect_ID0000)gameCore.taskGame.gameObjectCacheEffect_ID0000.Get();
				if (effect != null) {
					effect.Initialize(gameCore, position, effectScale, 0.0f, 0.0f, 8 * 30, gameCore.textureVolumeRenderingFlameB);
					gameCore.taskGame.arrayEffect.Add(effect);
				}
				// The background flash lasts 4·30 = 120 Update calls.
				gameCore.taskGame.background.SetPointLight(position, pointLightColorDead, 4 * 30);
				gameCore.taskGame.inputManager.Vibration(0.25f, 0.25f, 60);
				// The boss puts itself back in the cache and returns true.
				gameCore.taskGame.gameObjectCacheEnemy_Boss.Cache(this);
				gameCore.taskGame.IncrementScore(10000);
				gameCore.taskGame.audioManager.RequestPlay("se_enemy_destroy_boss");
				return true;
			}
			// Random.Next excludes its upper bound, so the spark angle is 15 to 164 degrees.
			collisionEffectRotation.Z = gameCore.random.Next(15, 165);
			GameObjectEffect_ID0001 gameObjectEffect = (GameObjectEffect_ID0001)gameCore.taskGame.gameObjectCacheEffect_ID0001.Get();
			if (gameObjectEffect != null) {
				// The spark is placed at the other object's position and lasts 2·30/3 = 20 in
				// integer math.
				gameObjectEffect.Initialize(gameCore, gameObject.position, collisionEffectRotation, collisionEffectScaleFrom, collisionEffectScaleTo, Vector4.One, Vector4.One, 2 * 30 / 3, gameCore.textureEnergyballY);
				gameCore.taskGame.arrayEffect.Add(gameObjectEffect);
			}
			gameCore.taskGame.IncrementScore(10);
			gameCore.taskGame.audioManager.RequestPlay("se_enemy_hit");
			return false;
		}

		/// <summary>
		/// Combines the boss's transform with the game's view-projection. It must be recalled after
		/// any change to position, rotation or scale.
		/// </summary>
		private void CalculateMatrix(GameCore gameCore) {
			Matrix matrixViewProjection = gameCore.taskGame.matrixViewProjection;
			Matrix matrixWorld = GameObjectManager.Transform(this);
			matrixWorldViewProjection = matrixWorld * matrixViewProjection;
		}
	}
}
