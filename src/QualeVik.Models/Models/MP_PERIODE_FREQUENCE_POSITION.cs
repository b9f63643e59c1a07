/*
 * Two position values numbered from 1, DEBUT being 1 and FIN 2, so a default zero matches neither.
 */
namespace QualeVik.Models
{
	public enum MP_PERIODE_FREQUENCE_POSITION
	{
		DEBUT = 1,
		FIN
	}
}
