// Stand-in for XNA 3.1: the Xbox 360 thread call Thread.SetProcessorAffinity, which does nothing
// here.
using System.Threading;

namespace Microsoft.Xna.Framework
{
	public static class ThreadExtensions
	{
		public static void SetProcessorAffinity(this Thread thread, int[] hardwareThreads)
		{
		}
	}
}
