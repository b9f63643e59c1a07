/*
 * Two explicit run values, with COLUMN at 0 as the default and ROW at 1.
 */
namespace QualeVik.Models
{
	public enum TYPE_MULTIPERIODE_RUN
	{
		COLUMN = 0,
		ROW = 1
	}
}
