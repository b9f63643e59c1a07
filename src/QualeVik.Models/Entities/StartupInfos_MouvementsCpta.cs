/*
 * Groups two per-dataset column-and-option holders; both references stay null until a caller
 * assigns them.
 */
using QualeVik.Models;

#nullable disable

namespace QualeVik.Entities
{
    public class StartupInfos_MouvementsCpta
    {
        public StartupInfos_MouvementsCpta_DS_GRAND_LIVRE_GENERAL mStartupInfos_DS_GRAND_LIVRE_GENERAL { get; set; }
        public StartupInfos_MouvementsCpta_DS_GRAND_LIVRE_ANALYTIQUE mStartupInfos_DS_GRAND_LIVRE_ANALYTIQUE { get; set; }
    }
}
