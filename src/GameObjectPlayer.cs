/*
 * Controls the player's ship each frame. Move reads the stick and buttons, clamps the position,
 * runs the normal or special attack pattern and counts down invulnerability. It also precomputes
 * the matrices that Draw uses, so Move must run before Draw in a frame. CollisionCheck and
 * Collision share the life and collisionSkip counters: a hit costs one life and starts 120 frames
 * in which no hit is reported and two spinning rings are drawn. DrawInterface builds the HUD from
 * the same counters: power gauge, life icons, special stock and the special-attack cut-in. Once
 * life is 0, Move, Draw and CollisionCheck do nothing.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

namespace SymphonyEngine
{
    /// <summary>
    /// ゲームオブジェクトクラス
    /// </summary>
    public class GameObjectPlayer : GameObjectBase
    {
        /// <summary>
        /// Pattern run while attackMode is 1; it is reinitialised on every A press, with stronger
        /// arguments when the power gauge is full.
        /// </summary>
        private AttackPattern_ID0002 attackNormal = new AttackPattern_ID0002();
        /// <summary>
        /// The two special patterns are initialised together with mirrored arguments (15 and 5
        /// against -15 and -5) and both are processed each frame while attackMode is 2.
        /// </summary>
        private AttackPattern_ID0003 attackSpecial1 = new AttackPattern_ID0003();
        private AttackPattern_ID0003 attackSpecial2 = new AttackPattern_ID0003();
        /// <summary>
        /// Passed unchanged to every Process call of all three patterns.
        /// </summary>
        private Vector3 attackScale = new Vector3(32f, 8f, 1f);
        /// <summary>
        /// Starts at 5 and drops by one per Collision, never below 0; at 0 Move, Draw and
        /// CollisionCheck return at once and the HUD shows all five slots empty.
        /// </summary>
        private int life;
        /// <summary>
        /// Invulnerability countdown in frames: CollisionCheck reports no hit while it is above 0,
        /// and the rotating rings are updated and drawn for the same span. It is set to 120 at
        /// start and after each hit, and to 300 by a special attack.
        /// </summary>
        private int collisionSkip;
        /// <summary>
        /// Special stock; the HUD draws one icon per remaining use, up to three.
        /// </summary>
        private int attackSpecial;
        /// <summary>
        /// Charges by one per frame while no attack is running, capped at 60; a full gauge makes
        /// the next A attack the strong one.
        /// </summary>
        private int attackPower;
        /// <summary>
        /// Frames left of the running attack: 15 for a normal attack, 300 for a special; reaching 0
        /// returns attackMode to 0.
        /// </summary>
        private int attackFrame;
        /// <summary>
        /// 0 is idle, 1 runs attackNormal, 2 runs both special patterns. A normal attack needs mode
        /// 0, while a special can start from mode 0 or 1 and then replaces the running normal
        /// attack.
        /// </summary>
        private int attackMode;
        private Vector4 attackVisualColor = new Vector4(1f, 1f, 1f, 1f);
        /// <summary>
        /// Countdown from 60 that drives the cut-in picture in DrawInterface; Move decrements it.
        /// </summary>
        private int attackVisual;
        /// <summary>
        /// Only Z is changed, to a random angle per hit, so each hit effect is tilted differently.
        /// </summary>
        private Vector3 collisionEffectRotation = new Vector3(0f, 0f, 0f);
        private Vector3 collisionEffectScaleFrom = new Vector3(48f, 0f, 0f);
        private Vector3 collisionEffectScaleTo = new Vector3(0f, 128f, 0f);
        /// <summary>
        /// Scales passed to the effect spawned where the player dies.
        /// </summary>
        private Vector3 deadEffectScaleFrom = new Vector3(192f, 192f, 192f);
        private Vector3 deadEffectScaleTo = new Vector3(384f, 384f, 384f);
        /// <summary>
        /// Colours handed to the background point light: the first on a full-power attack, the
        /// second on every hit.
        /// </summary>
        private Vector4 pointLightColorAttack = new Vector4(1f, 0.6895f, 0.4938f, 1f);
        private Vector4 pointLightColorCollision = new Vector4(0.4085f, 1f, 0.7167f, 1f);

        /// <summary>
        /// Already multiplied by the view-projection in Move, so Draw passes it straight to the
        /// shader's matViewProjection.
        /// </summary>
        private Matrix matrixMagiccircle;
        /// <summary>
        /// The fixed 90-degree X tilt lays the circle flat; Y grows one degree per frame to spin
        /// it.
        /// </summary>
        private Vector3 magiccircleRotation = new Vector3(90f, 0f, 0f);

        /// <summary>
        /// Ring matrices, refreshed only while collisionSkip is above 0, which is also the only
        /// time Draw uses them.
        /// </summary>
        private Matrix matrixMagicspell1;
        private Matrix matrixMagicspell2;
        /// <summary>
        /// RGB fades over the last 30 frames of collisionSkip; alpha stays 1.
        /// </summary>
        private Vector4 magicspellColor = new Vector4(1f, 1f, 1f, 1f);
        /// <summary>
        /// The two rings are tilted opposite ways about Z and spin in opposite directions about Y.
        /// </summary>
        private Vector3 magicspellRotation1 = new Vector3(0f, 0f, 45f);
        private Vector3 magicspellRotation2 = new Vector3(0f, 0f, -45f);

        /// <summary>
        /// Refilled from gameCore on each Move before use.
        /// </summary>
        private Texture2D[] animationTexture = new Texture2D[4];
        /// <summary>
        /// Frames per full animation loop across the four textures.
        /// </summary>
        private int animationFrame = 18;
        private int animationFrameCnt;
        private int animationCell;
        /// <summary>
        /// Set on each non-fatal hit; for damageDisplayFrame frames Draw shows texturePlayer5
        /// instead of the animation.
        /// </summary>
        private bool damageDisplay;
        private int damageDisplayFrame = 60;
        private int damageDisplayFrameCnt;

        /// <summary>
        /// コンストラクタ
        /// </summary>
		public GameObjectPlayer()
		{
			// Starts left of centre at x -160, inside the range Move clamps to.
			this.position.X = -160f;
			this.position.Y = 0f;
			this.position.Z = 0f;

            this.rotation.X = 0f;
            this.rotation.Y = 0f;
            this.rotation.Z = 0f;

            this.scale.X = 48f;
			this.scale.Y = 48f;
			this.scale.Z = 48f;

			this.collision = 0f;

			this.life = 5;
            // The player begins with 120 frames of invulnerability, with the rings shown.
            this.collisionSkip = 120;
			
            this.attackSpecial = 3;
			this.attackPower = 0;
            this.attackFrame = 0;
            this.attackMode = 0;
            this.attackVisual = 0;
        }

        /// <summary>
        /// 任意の動作
        /// </summary>
        /// <param name="gameCore"></param>
        /// <returns></returns>
		public override bool Move(GameCore gameCore)
		{
            // A dead player stops updating; Move returns false on every path.
            if (this.life == 0) {
                return false;
            }

            // アニメーション
            this.animationTexture[0] = gameCore.texturePlayer1;
            this.animationTexture[1] = gameCore.texturePlayer2;
            this.animationTexture[2] = gameCore.texturePlayer3;
            this.animationTexture[3] = gameCore.texturePlayer4;

            // The cell is computed before the counter advances: cnt * 4 / 18 maps counts 0-4 to
            // cell 0, 5-8 to 1, 9-13 to 2 and 14-17 to 3, and the counter wraps at 18, so the
            // index stays within 0-3.
            this.animationCell = this.animationFrameCnt * this.animationTexture.Length / this.animationFrame;
            this.animationFrameCnt++;
            if (this.animationFrameCnt == this.animationFrame) {
                this.animationFrameCnt = 0;
            }

            // ダメージ表示
            if (this.damageDisplay == true) {
                // Counts up to damageDisplayFrame (60) and then clears the flag; a new hit resets
                // the counter to 0, restarting the full 60 frames.
                this.damageDisplayFrameCnt++;
                if (this.damageDisplayFrameCnt == this.damageDisplayFrame) {
                    this.damageDisplayFrameCnt = 0;
                    this.damageDisplay = false;
                }
            }

			InputManager inputManager = gameCore.taskGame.inputManager;

			float moveSpeedX=0f, moveSpeedY=0f;
			float moveSpeed = 0f;

            // Holding LeftShoulder slows d-pad movement to 1 unit per frame instead of 3; it does
            // not affect the analog stick.
            if (inputManager.GetStatePressed(InputButton.LeftShoulder) == true) {
                moveSpeed = 1f;
            } else {
                moveSpeed = 3f;
            }

            // Stick axes range from -1 to 1, so the stick moves the player up to 6 units per frame
            // on each axis.
            moveSpeedX += GamePad.GetState(gameCore.currentPlayerIndex).ThumbSticks.Left.X * 6;
            moveSpeedY += GamePad.GetState(gameCore.currentPlayerIndex).ThumbSticks.Left.Y * 6;

            // The d-pad is read only when the stick gives exactly zero on both axes, so the two
            // inputs never add up.
            if (moveSpeedX == 0f && moveSpeedY == 0f) {
                if (inputManager.GetStatePressed(InputButton.Up) == true) {
                    moveSpeedY += moveSpeed;
                }
                if (inputManager.GetStatePressed(InputButton.Down) == true) {
                    moveSpeedY -= moveSpeed;
                }
                if (inputManager.GetStatePressed(InputButton.Left) == true) {
                    moveSpeedX -= moveSpeed;
                }
                if (inputManager.GetStatePressed(InputButton.Right) == true) {
                    moveSpeedX += moveSpeed;
                }
            }

			this.position.X += moveSpeedX;
			this.position.Y += moveSpeedY;

            // Keeps the player inside x -256..256 and y -116..116; the clamp runs after movement,
            // so even full-speed movement cannot leave the area.
            if (this.position.X < -256f) {
                this.position.X = -256f;
            }

            if (this.position.X > 256f) {
                this.position.X = 256f;
            }

			if (this.position.Y < -116f) {
				this.position.Y = -116f;
			}

			if (this.position.Y > 116f) {
				this.position.Y = 116f;
			}

            // A normal attack starts only when no attack is running. The full-gauge test uses
            // exactly 60, the cap enforced further down.
            if (inputManager.GetStateDown(InputButton.A) == true && this.attackMode == 0 && this.attackFrame == 0) {
                if (this.attackPower == 60) {
                    this.attackFrame = 15;
                    this.attackNormal.Initialize(gameCore, 16, 3, 0, 10, 20f, gameCore.textureEnergyballY, "se_player_attack");
                    this.attackNormal.SetParam(2, 15f, 1, 0, 0f, 0, 0f, 0f, Vector3.Zero, Vector3.Zero);
                    // Only the full-power attack plays the voice and lights the background, for
                    // 60.
                    gameCore.taskGame.audioManager.RequestPlay("vo_powerattack");
                    gameCore.taskGame.background.SetPointLight(this.position, this.pointLightColorAttack, 60);
                } else {
                    this.attackFrame = 15;
                    this.attackNormal.Initialize(gameCore, 15, 5, 0, 10, 16f, gameCore.textureEnergyballY, "se_player_attack");
                    this.attackNormal.SetParam(1, 10f, 1, 0, 0f, 0, 0f, 0f, Vector3.Zero, Vector3.Zero);
                }
                // Both branches empty the gauge and set 15 attack frames, so charging restarts
                // only after the attack ends.
                this.attackMode = 1;
                this.attackPower = 0;
            }

            // A special can fire during a normal attack but not during another special; each use
            // takes one stock.
            if (inputManager.GetStateDown(InputButton.B) == true && this.attackMode != 2 && this.attackSpecial > 0) {
                this.attackSpecial1.Initialize(gameCore, 300, 3, 0, 300, 20f, gameCore.textureEnergyballY, "se_player_attack");
                this.attackSpecial1.SetParam(2, 10f, 1, 5, 0f, 45, 15f, 5f, Vector3.Zero, Vector3.Zero);
                this.attackSpecial2.Initialize(gameCore, 300, 3, 0, 300, 20f, gameCore.textureEnergyballY, "se_player_attack");
                this.attackSpecial2.SetParam(2, 10f, 1, 5, 0f, 45, -15f, -5f, Vector3.Zero, Vector3.Zero);
                gameCore.taskGame.audioManager.RequestPlay("vo_specialattack");

                this.attackPower = 0;
                // The 300 attack frames and 300 invulnerable frames start together, so the player
                // cannot be hit while the special pattern runs; attackVisual starts the 60-frame
                // cut-in.
                this.attackFrame = 300;
                this.attackMode = 2;
                this.attackVisual = 60;
                this.collisionSkip = 300;
                this.attackSpecial--;
            }

            // Charges only while idle; from empty the gauge is full after 60 idle frames. This
            // runs after the attack checks, so the frame an attack starts adds nothing.
            if (this.attackFrame == 0 && this.attackPower < 60) {
                this.attackPower++;
            }

            // Processes the pattern for this frame and then counts down; a 15-frame attack is
            // processed on 15 consecutive Move calls, and mode returns to 0 on the last.
            if (this.attackFrame > 0) {
                if (this.attackMode == 1) {
                    this.attackNormal.Process(gameCore, gameCore.taskGame.arrayPlayerAttack, this.attackScale, this, null);
                } else if (this.attackMode == 2) {
                    this.attackSpecial1.Process(gameCore, gameCore.taskGame.arrayPlayerAttack, this.attackScale, this, null);
                    this.attackSpecial2.Process(gameCore, gameCore.taskGame.arrayPlayerAttack, this.attackScale, this, null);
                }
                this.attackFrame--;
                if (this.attackFrame == 0) {
                    this.attackMode = 0;
                }
            }

            // Ring rotation and colour advance only during invulnerability.
            if (this.collisionSkip > 0) {
                this.collisionSkip--;

                this.magicspellRotation1.Y += 1f;
                this.magicspellRotation2.Y -= 1f;

                if (this.collisionSkip > 30) {
                    this.magicspellColor.X = 1f;
                    this.magicspellColor.Y = 1f;
                    this.magicspellColor.Z = 1f;
                    this.magicspellColor.W = 1f;
                } else {
                    // The last 30 frames fade the ring colour: collisionSkip 15 gives 15 / 30 =
                    // 0.5, and reaching 0 stops the rings being drawn.
                    float alpha = (float)this.collisionSkip / 30f;
                    this.magicspellColor.X = alpha;
                    this.magicspellColor.Y = alpha;
                    this.magicspellColor.Z = alpha;
                    this.magicspellColor.W = 1f;
                }

                // Scale, then Y spin, X and Z tilt, then translation to the player, in XNA's
                // row-vector order; the view-projection is applied next so Draw can use the matrix
                // as is.
                this.matrixMagicspell1 = Matrix.CreateScale(96f, 16f, 96f) * Matrix.CreateRotationY(MathHelper.ToRadians(this.magicspellRotation1.Y)) * Matrix.CreateRotationX(MathHelper.ToRadians(this.magicspellRotation1.X)) * Matrix.CreateRotationZ(MathHelper.ToRadians(this.magicspellRotation1.Z)) * Matrix.CreateTranslation(this.position);
                this.matrixMagicspell1 *= gameCore.taskGame.matrixViewProjection;
                this.matrixMagicspell2 = Matrix.CreateScale(96f, 16f, 96f) * Matrix.CreateRotationY(MathHelper.ToRadians(this.magicspellRotation2.Y)) * Matrix.CreateRotationX(MathHelper.ToRadians(this.magicspellRotation2.X)) * Matrix.CreateRotationZ(MathHelper.ToRadians(this.magicspellRotation2.Z)) * Matrix.CreateTranslation(this.position);
                this.matrixMagicspell2 *= gameCore.taskGame.matrixViewProjection;
            }

            if (this.attackVisual > 0) {
                this.attackVisual--;
            }

            // The circle spins in every state and sits 48 units below the player's centre.
            this.magiccircleRotation.Y += 1f;
            this.matrixMagiccircle = Matrix.CreateScale(64f, 64f, 64f) * Matrix.CreateRotationX(MathHelper.ToRadians(this.magiccircleRotation.X)) * Matrix.CreateRotationY(MathHelper.ToRadians(this.magiccircleRotation.Y)) * Matrix.CreateRotationZ(MathHelper.ToRadians(this.magiccircleRotation.Z)) * Matrix.CreateTranslation(this.position.X, this.position.Y - 48f, this.position.Z);
            this.matrixMagiccircle *= gameCore.taskGame.matrixViewProjection;

            // Runs after the position update, so the sprite is drawn where this frame's movement
            // left it.
            this.CalculateMatrix(gameCore);

            return false;
		}

        /// <summary>
        /// 描画
        /// </summary>
        /// <param name="graphics"></param>
        /// <param name="content"></param>
        /// <param name="gameCore"></param>
		public override void Draw(GraphicsDeviceManager graphics, ContentManager content, GameCore gameCore)
		{
            // Nothing is drawn for a dead player.
            if (this.life == 0) {
                return;
            }

            // 魔法陣
            Effect effectLightning = gameCore.effectLightning;
            // Drawn in this order: magic circle, player sprite, then the rings while invulnerable.
            effectLightning.Parameters["matViewProjection"].SetValue(this.matrixMagiccircle);
            effectLightning.Parameters["base_Tex"].SetValue(gameCore.textureMagiccircleP);
            effectLightning.Parameters["renderColor"].SetValue(Vector4.One);
            effectLightning.CurrentTechnique = effectLightning.Techniques["Lightning"];
            gameCore.drawManager.DrawModel(graphics, content, effectLightning, gameCore.modelSprite3D);

            // 自機色付け描画
            Effect effectTextureMap = gameCore.effectTextureMap;
            effectTextureMap.Parameters["matViewProjection"].SetValue(this.matrixWorldViewProjection);
            // During the damage flash a fixed texture replaces the animation frame picked in Move.
            if (this.damageDisplay == true) {
                effectTextureMap.Parameters["base_Tex"].SetValue(gameCore.texturePlayer5);
            } else {
                effectTextureMap.Parameters["base_Tex"].SetValue(this.animationTexture[this.animationCell]);
            }
            effectTextureMap.CurrentTechnique = effectTextureMap.Techniques["TextureMap"];
            gameCore.drawManager.DrawModel(graphics, content, effectTextureMap, gameCore.modelSprite3D);

            // 自機線
            if (this.collisionSkip > 0) {
                // Lightning
                effectLightning = gameCore.effectLightning;
                // Both rings share texture and colour and differ only in matrix.
                effectLightning.Parameters["matViewProjection"].SetValue(this.matrixMagicspell1);
                effectLightning.Parameters["base_Tex"].SetValue(gameCore.textureMagicspellG);
                effectLightning.Parameters["renderColor"].SetValue(this.magicspellColor);
                effectLightning.CurrentTechnique = effectLightning.Techniques["Lightning"];
                gameCore.drawManager.DrawModel(graphics, content, effectLightning, gameCore.modelRing);

                effectLightning.Parameters["matViewProjection"].SetValue(this.matrixMagicspell2);
                effectLightning.Parameters["base_Tex"].SetValue(gameCore.textureMagicspellG);
                effectLightning.Parameters["renderColor"].SetValue(this.magicspellColor);
                effectLightning.CurrentTechnique = effectLightning.Techniques["Lightning"];
                gameCore.drawManager.DrawModel(graphics, content, effectLightning, gameCore.modelRing);
            }
		}

        /// <summary>
        /// 衝突(判定)
        /// </summary>
        /// <param name="gameObject"></param>
        /// <returns></returns>
		public override bool CollisionCheck(GameCore gameCore, GameObjectBase gameObject)
        {
            // No hit is reported during invulnerability: the first 120 frames, 120 after each hit
            // and 300 after a special.
            if (this.collisionSkip > 0) {
                return false;
            }

            if (this.life == 0) {
                return false;
            }

            float distance = GameObjectManager.Distance(this, gameObject);
		    float scale = this.collision + gameObject.collision;

		    // GameObjectManager.Distance is a squared distance, so it is compared against the
		    // squared sum of radii. With collision at 0, a hit needs the player's radius to come
		    // from the other object alone.
		    if (distance <= (scale * scale)) {
			    return true;
		    }

		    return false;
		}

        /// <summary>
        /// 衝突
        /// </summary>
        /// <param name="gameObject"></param>
        /// <returns></returns>
		public override bool Collision(GameCore gameCore, GameObjectBase gameObject)
		{
            // life stops at 0; collisionSkip is reset even on the fatal hit.
            if (this.life > 0) {
                this.life--;
            }
            this.collisionSkip = 120;
            // Every hit lights the background for 120 with the collision colour.
            gameCore.taskGame.background.SetPointLight(this.position, this.pointLightColorCollision, 120);

            if (this.life == 0) {
                // The cache can return null, in which case no effect is spawned and the sounds
                // still play.
                GameObjectEffect_ID0001 gameObjectEffect = (GameObjectEffect_ID0001)gameCore.taskGame.gameObjectCacheEffect_ID0001.Get();
                if (gameObjectEffect != null) {
                    // The death effect is centred on the player, while hit effects below are
                    // placed at the other object's position.
                    gameObjectEffect.Initialize(gameCore, this.position, Vector3.Zero, this.deadEffectScaleFrom, this.deadEffectScaleTo, Vector4.One, Vector4.Zero, 30, gameCore.textureRadioactiveraysR);
                    gameCore.taskGame.arrayEffect.Add(gameObjectEffect);
                }

                gameCore.taskGame.audioManager.RequestPlay("vo_damage3");
                gameCore.taskGame.audioManager.RequestPlay("se_player_damage");
            } else {
                // Random.Next's upper bound is exclusive, so the tilt is 15 to 164 degrees.
                this.collisionEffectRotation.Z = gameCore.random.Next(15, 165);
                GameObjectEffect_ID0001 gameObjectEffect = (GameObjectEffect_ID0001)gameCore.taskGame.gameObjectCacheEffect_ID0001.Get();
                if (gameObjectEffect != null) {
                    gameObjectEffect.Initialize(gameCore, gameObject.position, this.collisionEffectRotation, this.collisionEffectScaleFrom, this.collisionEffectScaleTo, Vector4.One, Vector4.One, 20, gameCore.textureEnergyballR);
                    gameCore.taskGame.arrayEffect.Add(gameObjectEffect);
                }

                // Restarts the 60-frame damage texture in Draw.
                this.damageDisplay = true;
                this.damageDisplayFrameCnt = 0;

                gameCore.taskGame.audioManager.RequestPlay("se_player_damage");
                // The voice depends on lives left after the hit: the first and second hits (down
                // to 4 and 3) play vo_damage1, the third and fourth vo_damage2.
                if (1 <= this.life && this.life <= 2) {
                    gameCore.taskGame.audioManager.RequestPlay("vo_damage2");
                } else if (3 <= this.life && this.life <= 4) {
                    gameCore.taskGame.audioManager.RequestPlay("vo_damage1");
                }
            }

			return false;
		}

        /// <summary>
        /// インターフェース描画
        /// </summary>
        /// <param name="graphics"></param>
        /// <param name="content"></param>
        /// <param name="gameCore"></param>
        public void DrawInterface(GraphicsDeviceManager graphics, ContentManager content, GameCore gameCore)
		{
            // HUD layout offsets in pixels; the special stock row is placed up from 720.
            int originX = 64;
            int originY = 36;

            // 自機顔
            gameCore.drawManager.DrawSprite2D(graphics, content, gameCore.effectSprite2D, gameCore.textureFace, originX, originY, 96, 96, 0, 0, 128, 128, Color.White, SpriteAttribute.None);

            // パワーゲージ
            gameCore.drawManager.DrawGauge(graphics, content, gameCore.effectColor, originX, originY + 96 + 12, 384, 12, (float)this.attackPower / 60f, this.attackPower == 60 ? Color.LightGreen : Color.LightYellow, this.attackPower == 60 ? Color.DarkGreen : Color.Goldenrod, Color.White, Color.Gray, GaugeAttribute.Left);

            // ライフ
            for (int i = 0; i < 5; i++) {
                Texture2D texture;
                // Five slots, matching the starting life: slot i is filled while i < life, so with
                // life 3 slots 0-2 are full. Slots start at x 176 (64 + 96 + 16) and step by 48.
                if (i < this.life) {
                    texture = gameCore.textureLife;
                } else {
                    texture = gameCore.textureLifeEmpty;
                }
                gameCore.drawManager.DrawSprite2D(graphics, content, gameCore.effectSprite2D, texture, originX + 96 + 16 + i * 48, originY + 48, 48, 48, 0, 0, 64, 64, Color.White, SpriteAttribute.None);
            }

			// 必殺ストック
            for (int i = 0; i < 3; i++) {
                // Only remaining uses get an icon, with no empty placeholder; y is 720 - 36 - 64 =
                // 620.
                if (i < this.attackSpecial) {
                    gameCore.drawManager.DrawSprite2D(graphics, content, gameCore.effectSprite2D, gameCore.textureSpecialAttack, originX + i * 48, 720 - originY - 64, 48, 48, 0, 0, 64, 64, Color.White, SpriteAttribute.None);
                }
            }

            // 必殺描画
            if (this.attackVisual > 0) {
                // The cut-in runs in two halves of attackVisual's 60 frames.
                int sizeOffset;
                if (this.attackVisual > 30) {
                    // Above 30 the picture shrinks into place: time = 1 - (v - 30) / 30, so v 60
                    // gives offset 256 and v 45 gives 256 * (1 - sin 45°) ≈ 75, nearing 0 as v
                    // approaches 30.
                    float time = 1f - ((float)this.attackVisual - 30f) / 30f;
                    sizeOffset = (int)(256 * (1d - Math.Sin(MathHelper.PiOver2 * time)));
                    this.attackVisualColor.W = 1f;
                } else {
                    sizeOffset = 0;
                    // At 30 and below it holds its base rectangle, 890 x 720 at x 195, and fades:
                    // v 15 gives alpha 0.5.
                    this.attackVisualColor.W = (float)this.attackVisual / 30f;
                }
                // The offset grows the rectangle equally on every side around the base rectangle.
                gameCore.drawManager.DrawSprite2D(graphics, content, gameCore.effectSprite2D, gameCore.textureSpecialAttackVisual, -sizeOffset + 195, -sizeOffset, sizeOffset * 2 + 890, sizeOffset * 2 + 720, 0, 0, 1024, 1024, new Color(this.attackVisualColor), SpriteAttribute.None);
                // Below 30 a second copy expands outward: v 15 gives time 0.5 and offset 192 * sin
                // 45° ≈ 135, with the same alpha v / 30 as the first copy.
                if (this.attackVisual < 30) {
                    float time = 1f - (float)this.attackVisual / 30f;
                    sizeOffset = (int)(192 * Math.Sin(MathHelper.PiOver2 * time));
                    this.attackVisualColor.W = 1f - time;
                    gameCore.drawManager.DrawSprite2D(graphics, content, gameCore.effectSprite2D, gameCore.textureSpecialAttackVisual, -sizeOffset + 195, -sizeOffset, sizeOffset * 2 + 890, sizeOffset * 2 + 720, 0, 0, 1024, 1024, new Color(this.attackVisualColor), SpriteAttribute.None);
                }
            }
		}

        /// <summary>
        /// Read-only access to life and special stock for callers outside the class.
        /// </summary>
        public int GetLife()
        {
            return life;
        }

        public int GetAttackSpecial()
        {
            return attackSpecial;
        }

        /// <summary>
        /// World times the combined view-projection gives the full transform used by Draw.
        /// </summary>
        private void CalculateMatrix(GameCore gameCore)
        {
            Matrix viewProjection = gameCore.taskGame.matrixViewProjection;
            Matrix world = GameObjectManager.Transform(this);
            // Draw sets this on the texture-map effect for the player sprite.
            this.matrixWorldViewProjection = world * viewProjection;
        }
    }
}
