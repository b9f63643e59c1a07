/*
 * Holds three column lists and a TYPES_TIERS option list for one dataset; each list stays null
 * until a caller assigns it.
 */
using QualeVik.Models;
using System.Collections.Generic;

#nullable disable

namespace QualeVik.Entities
{
    public class StartupInfos_SituationGcom_DS_LISTE_REGLEMENTS
    {
        public List<AbsColumn> mCOLONNES { get; set; }
        public List<AbsColumn> mCOLONNES_DIMENSIONS { get; set; }
        public List<AbsColumn> mCOLONNES_VALEURS { get; set; }
        public List<AbsDataOptionItem> mTYPES_TIERS { get; set; }
    }
}
