/*
 * Holds one startup-info object for each of Gcom movements, Gcom situation, Cpta movements and
 * Cpta situation; all four default to null.
 */
using QualeVik.Entities;

namespace ixbenex.StartupInfos
{
    public class StartupInfos_PerimeterBuilder
    {
        public StartupInfos_MouvementsGcom GCOM_MOUVEMENTS { get; set; }
        public StartupInfos_SituationGcom GCOM_SITUATION { get; set; }
        public StartupInfos_MouvementsCpta CPTA_MOUVEMENTS { get; set; }
        public StartupInfos_SituationCpta CPTA_SITUATION { get; set; }
    }
}
