/*
 * Bundles three per-dataset startup holders under one object; each reference stays null until it
 * is set elsewhere.
 */
using QualeVik.Models;

#nullable disable

namespace QualeVik.Entities
{
    public class StartupInfos_MouvementsGcom
    {
        public StartupInfos_MouvementsGcom_DS_VENTE mStartupInfos_DS_VENTE { get; set; }
        public StartupInfos_MouvementsGcom_DS_ACHAT mStartupInfos_DS_ACHAT { get; set; }
        public StartupInfos_MouvementsGcom_DS_STOCK_MVTS mStartupInfos_DS_STOCK_MVTS { get; set; }
    }
}
