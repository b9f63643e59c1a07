/*
 * Three choices, numbered 0 to 2 in declaration order, with TOUS first.
 */
namespace QualeVik.Models
{
    public enum MOUVEMENTSCPTA_TYPE_LETTRAGE
    {
        TOUS,
        LETTRE,
        NON_LETTRE
    }
}
