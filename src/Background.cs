/*
 * Draws a scrolling, normal-mapped background model lit by a point light that fades out. Update
 * builds the world matrices from the scroll offset and the game's view matrices, runs the light
 * fade and moves the scroll. Draw only uploads those values to effectBackgroundMap, so Update must
 * run before it each frame. SetPointLight starts a fade, and later Update calls wind it down.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace SymphonyEngine {
	public class Background {
		private Vector3 renderLightPosition = new Vector3(100.0f, -100.0f, 100.0f);
		private Vector3 renderEyePosition = new Vector3(0.0f, 0.0f, 100.0f);
		private Vector3 pointLightPosition = new Vector3(0.0f, 0.0f, 0.0f);
		private Vector3 pointLightPositionSet = new Vector3(0.0f, 0.0f, 0.0f);
		private Vector4 pointLightColor = new Vector4(0.0f, 0.0f, 0.0f, 1.0f);
		private Vector4 pointLightColorSet = new Vector4(0.0f, 0.0f, 0.0f, 1.0f);
		private Matrix matrixWorldViewProjection;
		private Matrix matrixWorldView;
		/// <summary>
		/// The X offset moves 1 unit left on each Update and wraps so that it stays between -640
		/// and 0.
		/// </summary>
		private Vector3 scroll = new Vector3(0.0f, 0.0f, 0.0f);
		private bool pointLightEnable;
		private int pointLightFrame;
		private int pointLightFrameCnt;
		private float pointLightKc;

		public void Update(GameCore gameCore) {
			Matrix matrixView = gameCore.taskGame.matrixView;
			Matrix matrixViewProjection = gameCore.taskGame.matrixViewProjection;
			Matrix matrixWorld = Matrix.CreateTranslation(scroll);
			matrixWorldViewProjection = matrixWorld * matrixViewProjection;
			matrixWorldView = matrixWorld * matrixView;
			if (pointLightEnable == true) {
				// The rate falls from 1 to 0 as the counter runs down. With frame 120, the first
				// Update gives rate 1 and Kc 0. With 60 frames left it gives rate 0.5 and Kc 0.5.
				// The last one gives rate 0 and Kc 1.
				float rate = (float)pointLightFrameCnt / pointLightFrame;
				pointLightKc = 1.0f - rate;

				// The model is translated by scroll, so subtracting scroll puts the light into the
				// model's own space.
				pointLightPositionSet.X = pointLightPosition.X - scroll.X;
				pointLightPositionSet.Y = pointLightPosition.Y - scroll.Y;
				pointLightPositionSet.Z = pointLightPosition.Z - scroll.Z;
				
				pointLightColorSet.X = pointLightColor.X * rate;
				pointLightColorSet.Y = pointLightColor.Y * rate;
				pointLightColorSet.Z = pointLightColor.Z * rate;
				pointLightColorSet.W = 1.0f;
				// When the counter reaches 0 there is still one Update at rate 0 before the light
				// is switched off.
				if (pointLightFrameCnt == 0) {
					pointLightEnable = false;
				} else {
					pointLightFrameCnt--;
				}
			} else {
				// While the light is off, its color is black and Kc is 0.
				pointLightKc = 0.0f;
				pointLightColorSet.X = 0.0f;
				pointLightColorSet.Y = 0.0f;
				pointLightColorSet.Z = 0.0f;
				pointLightColorSet.W = 1.0f;
			}
			scroll.X -= 1.0f;
			// The wrap adds back one 640-unit width, so for example -641 becomes -1.
			if (scroll.X < -640.0f) {
				scroll.X += 640.0f;
			}
		}

		public void Draw(GraphicsDeviceManager graphics, ContentManager content, GameCore gameCore) {
			Texture2D textureBackground = gameCore.textureBackground;
			Texture2D textureBackgroundNormal = gameCore.textureBackgroundNormal;
			Effect effect = gameCore.effectBackgroundMap;
			effect.Parameters["matViewProjection"].SetValue(matrixWorldViewProjection);
			effect.Parameters["matView"].SetValue(matrixWorldView);
			effect.Parameters["fvLightPosition"].SetValue(renderLightPosition);
			effect.Parameters["fvEyePosition"].SetValue(renderEyePosition);
			effect.Parameters["base_Tex"].SetValue(textureBackground);
			effect.Parameters["bump_Tex"].SetValue(textureBackgroundNormal);
			effect.Parameters["fPointLightPosition"].SetValue(pointLightPositionSet);
			effect.Parameters["fPointLightColor"].SetValue(pointLightColorSet);
			effect.Parameters["fPointLightKc"].SetValue(pointLightKc);
			effect.CurrentTechnique = effect.Techniques["NormalMap"];
			gameCore.drawManager.DrawModel(graphics, content, effect, gameCore.modelBackground);
		}

		/// <summary>
		/// A new call overwrites any fade in progress. The frame value is the fade length, counted
		/// in Update calls.
		/// </summary>
		public void SetPointLight(Vector3 position, Vector4 color, int frame) {
			pointLightEnable = true;
			pointLightFrame = frame;
			pointLightFrameCnt = frame;
			pointLightPosition.X = position.X;
			pointLightPosition.Y = position.Y;
			pointLightPosition.Z = position.Z;
			pointLightColor.X = color.X;
			pointLightColor.Y = color.Y;
			pointLightColor.Z = color.Z;
			pointLightColor.W = color.W;
		}
	}
}
