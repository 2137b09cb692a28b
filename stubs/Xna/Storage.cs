// Stand-in for XNA 3.1: Microsoft.Xna.Framework.Storage, .Net and .Media, which the game only
// names in using lines; each holds a placeholder.
namespace Microsoft.Xna.Framework.Storage
{
	internal class Placeholder
	{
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
