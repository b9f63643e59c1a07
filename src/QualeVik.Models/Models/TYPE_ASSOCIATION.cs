/*
 * The single member SRC_EXTERNE is zero, so it is also the default value.
 */
namespace QualeVik.Models
{
	public enum TYPE_ASSOCIATION
	{
		SRC_EXTERNE = 0
	}
}
