// Stand-in for XNA 3.1: the sign-in and marketplace service (Microsoft.Xna.Framework.GamerServices).
// The guide is never visible and the title runs in trial mode (unpaid); only a test may set
// SimulateTrialMode to false. Nobody is signed in unless a test signs a gamer in. The marketplace
// sells nothing: it keeps the player it was shown to.
using System.Collections.Generic;

namespace Microsoft.Xna.Framework.GamerServices
{
	public static class Guide
	{
		static bool simulateTrialMode = true;

		public static bool IsVisible
		{
			get { return false; }
		}

		public static bool IsTrialMode
		{
			get { return simulateTrialMode; }
		}

		public static bool SimulateTrialMode
		{
			get { return simulateTrialMode; }
			set { simulateTrialMode = value; }
		}

		/// <summary>
		/// The player the marketplace was last shown to, or null.
		/// </summary>
		public static PlayerIndex? MarketplaceShownTo { get; set; }

		public static void ShowMarketplace(PlayerIndex player)
		{
			MarketplaceShownTo = player;
		}
	}

	public class Gamer
	{
		/// <summary>
		/// Empty unless a test signs a gamer in.
		/// </summary>
		public static readonly List<SignedInGamer> SignedInGamers = new List<SignedInGamer>();
	}

	public class SignedInGamer : Gamer
	{
		public PlayerIndex PlayerIndex { get; private set; }

		public SignedInGamer(PlayerIndex playerIndex)
		{
			PlayerIndex = playerIndex;
		}
	}

	public class GamerServicesComponent : IGameComponent
	{
		public GamerServicesComponent(Game game)
		{
		}

		public void Initialize()
		{
		}
	}
}
