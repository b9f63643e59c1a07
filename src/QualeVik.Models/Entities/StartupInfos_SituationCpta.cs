/*
 * Bundles three dataset startup holders, each carrying three column lists and a TYPES_TIERS option
 * list; all three references start null.
 */
using QualeVik.Models;

#nullable disable

namespace QualeVik.Entities
{
    public class StartupInfos_SituationCpta
    {
        public StartupInfos_SituationCpta_DS_JUSTIFICATIF_SOLDE_TIERS mStartupInfos_DS_JUSTIFICATIF_SOLDE_TIERS { get; set; }
        public StartupInfos_SituationCpta_DS_GRAND_LIVRE_TIERS mStartupInfos_DS_GRAND_LIVRE_TIERS { get; set; }
        public StartupInfos_SituationCpta_DS_BALANCE_AGEE_TIERS mStartupInfos_DS_BALANCE_AGEE_TIERS { get; set; }
    }
}
