/*
 * Values match the other tiers enum, but it is a distinct type, so converting between them needs a
 * cast.
 */
namespace QualeVik.Models
{
	public enum SITUATIONGCOM_TYPE_TIERS
	{
		CLIENT = 0,
		FOURNISSEUR = 1
	}
}
