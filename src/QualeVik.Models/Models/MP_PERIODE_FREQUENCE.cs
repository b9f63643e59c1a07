/*
 * Named frequency values are numbered from 1, so SEMAINE is 5 and a default zero matches no
 * member.
 */
namespace QualeVik.Models
{
	public enum MP_PERIODE_FREQUENCE
	{
		ANNEE = 1,
		SEMESTRE,
		TRIMESTRE,
		MOIS,
		SEMAINE
	}
}
