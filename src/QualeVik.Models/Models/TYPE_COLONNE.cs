/*
 * Two explicit column kinds, with DIMENSION at 0 as the default and VALEUR at 1.
 */
namespace QualeVik.Models
{
	public enum TYPE_COLONNE
	{
		DIMENSION = 0,
		VALEUR = 1
	}
}
