namespace SymphonyEngine
{
	/// <summary>
	/// Masks of the buttons that UserInterfaceManager turns into Input commands 0 to 7; ACTION_n is
	/// InputButton bit n-1.
	/// </summary>
	public static class InputStateEnum
	{
		public const int ACTION_1 = (int)InputButton.Up;
		public const int ACTION_2 = (int)InputButton.Down;
		public const int ACTION_3 = (int)InputButton.Left;
		public const int ACTION_4 = (int)InputButton.Right;
		public const int ACTION_5 = (int)InputButton.A;
		public const int ACTION_6 = (int)InputButton.B;
		public const int ACTION_7 = (int)InputButton.X;
		public const int ACTION_8 = (int)InputButton.Y;
	}
}
