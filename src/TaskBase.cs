/*
 * Contract for a task with Start, End, Update, Draw and OnExiting members. Every member except
 * OnExiting receives the graphics manager, content manager, sound bank and game core. Update and
 * Draw also receive the frame's GameTime. Update reports back through a TaskReturnVal.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;

namespace SymphonyEngine
{
	public interface TaskBase
	{
		void Start(GraphicsDeviceManager graphics, ContentManager content, SoundBank soundBank, GameCore gameCore);
		void End(GraphicsDeviceManager graphics, ContentManager content, SoundBank soundBank, GameCore gameCore);
		TaskReturnVal Update(GameTime gameTime, GraphicsDeviceManager graphics, ContentManager content, SoundBank soundBank, GameCore gameCore);
		void Draw(GameTime gameTime, GraphicsDeviceManager graphics, ContentManager content, SoundBank soundBank, GameCore gameCore);
		void OnExiting();
	}
}
