/*
 * Holds only the three column lists for one dataset, with no option lists; each list is null until
 * assigned.
 */
using QualeVik.Models;
using System.Collections.Generic;

#nullable disable

namespace QualeVik.Entities
{
    public class StartupInfos_MouvementsPaie_DS_FICHES_SALARIES_ET_EFFECTIFS
    {
        public List<AbsColumn> mCOLONNES { get; set; }
        public List<AbsColumn> mCOLONNES_DIMENSIONS { get; set; }
        public List<AbsColumn> mCOLONNES_VALEURS { get; set; }
    }
}
