/*
 * Holds the startup perimeter analyses in the same four Gcom/Cpta movement and situation groups.
 * Each list starts empty rather than null, so a service that adds nothing still yields four empty
 * JSON arrays.
 */
using QualeVik.Models;
using System.Collections.Generic;

namespace ixbenex.StartupInfos
{
    public class StartupInfos_Perimetre
    {
        public List<DbmPerimetreAnalyse> mGcomMouvementsPerimetres { get; set; } = new List<DbmPerimetreAnalyse>();
        public List<DbmPerimetreAnalyse> mGcomSituationPerimetres { get; set; } = new List<DbmPerimetreAnalyse>();
        public List<DbmPerimetreAnalyse> mCptaMouvementsPerimetres { get; set; } = new List<DbmPerimetreAnalyse>();
        public List<DbmPerimetreAnalyse> mCptaSituationPerimetres { get; set; } = new List<DbmPerimetreAnalyse>();
    }
}
