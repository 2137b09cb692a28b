/*
 * Each member is a distinct single bit, so buttons can be OR-ed into one mask and tested with &.
 * For example, Up | A is 0x11. Without a Flags attribute, ToString prints combined values as
 * numbers.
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
	public enum InputButton
	{
		Up           = 0x00000001,
		Down         = 0x00000002,
		Left         = 0x00000004,
		Right        = 0x00000008,
		A            = 0x00000010,
		B            = 0x00000020,
		X            = 0x00000040,
		Y            = 0x00000080,
		LeftShoulder = 0x00000100,
		RightShoulder= 0x00000200,
		LeftStick    = 0x00000400,
		RightStick   = 0x00000800,
		Start        = 0x00001000,
		Back         = 0x00002000
	}
}
