/*
 * Three explicit values from 0 to 2, with GLISSANT at 0 as the default.
 */
namespace QualeVik.Models
{
	public enum TYPE_MULTIPERIODE
	{
		GLISSANT = 0,
		SAISON = 1,
		PERSONNALISEE = 2
	}
}
