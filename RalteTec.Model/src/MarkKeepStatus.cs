/*
 * Mark states: Original (the default, 0), Deleted or Added. FileMarkItemModel keeps its status as
 * a string, not as this enum.
 */
namespace RalteTec.Model
{
	public enum MarkKeepStatus
	{
		Original,
		Deleted,
		Added
	}
}
