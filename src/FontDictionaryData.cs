/*
 * Plain value type holding three integers: a texture number and two texture coordinates, copied
 * whole on assignment.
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
	public struct FontDictionaryData
	{
		public int textureID;
		public int textureU;
		public int textureV;
	}
}
