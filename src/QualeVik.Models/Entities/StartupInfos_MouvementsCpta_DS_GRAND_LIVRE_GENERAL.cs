/*
 * Holds three column lists and four option lists for one dataset. No constructor or method fills
 * them, so each list is null until a caller assigns it.
 */
using QualeVik.Models;
using System.Collections.Generic;

#nullable disable

namespace QualeVik.Entities
{
    public class StartupInfos_MouvementsCpta_DS_GRAND_LIVRE_GENERAL
    {
        public List<AbsColumn> mCOLONNES { get; set; }
        public List<AbsColumn> mCOLONNES_DIMENSIONS { get; set; }
        public List<AbsColumn> mCOLONNES_VALEURS { get; set; }
        public List<AbsDataOptionItem> mNATURES_COMPTES { get; set; }
        public List<AbsDataOptionItem> mPERIODES_CIBLEES { get; set; }
        public List<AbsDataOptionItem> mTYPES_JOURNAUX { get; set; }
        public List<AbsDataOptionItem> mTYPES_LETTRAGES { get; set; }
    }
}
