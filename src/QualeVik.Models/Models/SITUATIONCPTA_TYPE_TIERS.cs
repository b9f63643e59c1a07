/*
 * Two explicit values, with CLIENT at 0 as the default and FOURNISSEUR at 1.
 */
namespace QualeVik.Models
{
	public enum SITUATIONCPTA_TYPE_TIERS
	{
		CLIENT = 0,
		FOURNISSEUR = 1
	}
}
