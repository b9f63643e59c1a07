/*
 * Mirrors MOUVEMENTSCPTA_PERIODE_CIBLEE member for member, so members with the same name have the
 * same numeric value.
 */
namespace QualeVik.Models
{
    public enum MOUVEMENTSGCOM_PERIODE_CIBLEE
    {
        AUJOURDHUI,
        CETTE_SEMAINE,
        CE_MOIS,
        CE_TRIMESTRE,
        CE_SEMESTRE,
        CETTE_ANNEE,
        PERSONNALISEE,
        JUSQUA_AUJOURDHUI
    }
}
