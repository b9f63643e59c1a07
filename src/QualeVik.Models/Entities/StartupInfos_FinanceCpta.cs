/*
 * Declares a class with no members, so its instances carry no data.
 */
using QualeVik.Models;

#nullable disable

namespace QualeVik.Entities
{
    public class StartupInfos_FinanceCpta
    {
    }
}
