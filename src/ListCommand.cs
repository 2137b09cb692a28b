namespace SymphonyEngine
{
	/// <summary>
	/// Param1 of the Command message that UserInterfaceList sends.
	/// </summary>
	public enum ListCommand
	{
		Selected
	}
}
