/*
 * The values are implicit, PRECEDENT 0 and ULTERIEUR 1, so reordering the members changes their
 * numbers.
 */
namespace QualeVik.Models
{
	public enum TYPE_MULTIPERIODE_MODE
	{
		PRECEDENT,
		ULTERIEUR
	}
}
