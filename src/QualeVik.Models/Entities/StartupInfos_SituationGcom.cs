/*
 * Bundles four dataset startup holders, one per DS_ property; a caller must assign each one before
 * reading its lists, because all four start null.
 */
using QualeVik.Models;

#nullable disable

namespace QualeVik.Entities
{
    public class StartupInfos_SituationGcom
    {
        public StartupInfos_SituationGcom_DS_SITUATION_DOCUMENTS mStartupInfos_DS_SITUATION_DOCUMENTS { get; set; }
        public StartupInfos_SituationGcom_DS_BALANCE_AGEE mStartupInfos_DS_BALANCE_AGEE { get; set; }
        public StartupInfos_SituationGcom_DS_EXTRAIT_COMPTE mStartupInfos_DS_EXTRAIT_COMPTE { get; set; }
        public StartupInfos_SituationGcom_DS_LISTE_REGLEMENTS mStartupInfos_DS_LISTE_REGLEMENTS { get; set; }
    }
}
