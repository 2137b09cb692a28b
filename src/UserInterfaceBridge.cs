/*
 * Lets code that does not derive from UserInterfaceBase receive user-interface messages through a
 * delegate supplied at construction. It has nothing of its own to update or draw. Its only work is
 * in Message, which forwards each message after the base handling.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;

namespace SymphonyEngine
{
	///////////////////////////////////////////////////
	// UserInterfaceBridge
	///////////////////////////////////////////////////
	public class UserInterfaceBridge : UserInterfaceBase
	{
		public delegate void MessageBridge(UserInterfaceMessage message, UserInterfaceBase userinterface, int param1, int param2);
		/// <summary>
		/// May be null, in which case messages reach only the base class.
		/// </summary>
		MessageBridge messageBridge;

		///////////////////////////////////////////////////
		// UserInterfaceBridge
		///////////////////////////////////////////////////	
		// コンストラクタ
		///////////////////////////////////////////////////
		public UserInterfaceBridge(MessageBridge messageBridge)
		{
			this.messageBridge = messageBridge;
		}

		///////////////////////////////////////////////////
		// Update
		///////////////////////////////////////////////////	
		// 更新
		///////////////////////////////////////////////////
		public override void Update(GameTime gameTime, GraphicsDeviceManager graphics, ContentManager content, SoundBank soundBank, GameCore gameCore)
		{

		}

		///////////////////////////////////////////////////
		// Draw
		///////////////////////////////////////////////////	
		// 描画
		///////////////////////////////////////////////////
		public override void Draw(GameTime gameTime, GraphicsDeviceManager graphics, ContentManager content, SoundBank soundBank, GameCore gameCore)
		{

		}

		///////////////////////////////////////////////////
		// Message
		///////////////////////////////////////////////////	
		// メッセージ受信
		///////////////////////////////////////////////////
		public override void Message(UserInterfaceMessage message, UserInterfaceBase userinterface, int param1, int param2)
		{
			// Base handling runs first, so the delegate sees each message after UserInterfaceBase
			// has processed it.
			base.Message(message, userinterface, param1, param2);
			if (messageBridge != null)
			{
				messageBridge(message, userinterface, param1, param2);
			}
		}
	}
}
