/*
 * Four context values, numbered 0 to 3 in declaration order.
 */
namespace QualeVik.Models
{
    public enum TALSAFEN_CONTEXT
    {
        GCOM_MOUVEMENTS,
        GCOM_SITUATION,
        CPTA_MOUVEMENTS,
        CPTA_SITUATION
    }
}
