/*
 * Wraps a single dataset's startup holder; the property is null until it is assigned.
 */
using QualeVik.Models;

#nullable disable

namespace QualeVik.Entities
{
    public class StartupInfos_MouvementsPaie
    {
        public StartupInfos_MouvementsPaie_DS_FICHES_SALARIES_ET_EFFECTIFS mStartupInfos_DS_FICHES_SALARIES_ET_EFFECTIFS { get; set; }
    }
}
