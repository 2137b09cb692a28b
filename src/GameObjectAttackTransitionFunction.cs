/*
 * Four choices of transition function; None is the zero member, so a default-initialized field
 * holds None.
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
	public enum GameObjectAttackTransitionFunction
	{
		None,
		Add,
		Sin,
		Cos
	}
}
