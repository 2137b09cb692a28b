/*
 * Seven message kinds; None is the zero member, so a default value carries no message kind.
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
	public enum UserInterfaceMessage
	{
		None,
		Command,
		Active,
		Input,
		Sound,
		Size,
		Status
	}
}
