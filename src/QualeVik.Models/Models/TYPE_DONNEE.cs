/*
 * Codes have gaps: 3 and 4 are unnamed, so NUMERIQUE_MONTANT is 5 and BOOLEAN is 6.
 */
namespace QualeVik.Models
{
	public enum TYPE_DONNEE
	{
		NUMERIQUE = 0,
		STRING = 1,
		DATETIME = 2,
		NUMERIQUE_MONTANT = 5,
		BOOLEAN = 6
	}
}
