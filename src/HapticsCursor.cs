/// <summary>
/// The haptic cursor marker that HapticsDrawCursors draws at both cursor positions.
/// </summary>
internal partial class Module1
{
	/// <summary>
	/// The display list name of the cursor marker. Nothing in the module sets it; at 0 glCallList
	/// draws nothing.
	/// </summary>
	internal static uint agj;
}
