// Stand-in for XNA 3.1: storage (Microsoft.Xna.Framework.Storage), only the title's folder.
// Microsoft.Xna.Framework.Net and .Media are only named in using lines: each holds a placeholder.
using System;

namespace Microsoft.Xna.Framework.Storage
{
	public class StorageContainer
	{
		/// <summary>
		/// The program's own folder, from which relative content and audio file names are taken.
		/// </summary>
		public static string TitleLocation
		{
			get { return AppContext.BaseDirectory; }
		}
	}
}

namespace Microsoft.Xna.Framework.Net
{
	internal class Placeholder
	{
	}
}

namespace Microsoft.Xna.Framework.Media
{
	internal class Placeholder
	{
	}
}
