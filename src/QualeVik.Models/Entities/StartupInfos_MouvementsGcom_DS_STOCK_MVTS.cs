/*
 * Holds three column lists plus period and document-type option lists for one dataset, with the
 * same shape as the other two document holders.
 */
using QualeVik.Models;
using System.Collections.Generic;

#nullable disable

namespace QualeVik.Entities
{
    public class StartupInfos_MouvementsGcom_DS_STOCK_MVTS
    {
        public List<AbsColumn> mCOLONNES { get; set; }
        public List<AbsColumn> mCOLONNES_DIMENSIONS { get; set; }
        public List<AbsColumn> mCOLONNES_VALEURS { get; set; }
        public List<AbsDataOptionItem> mPERIODES_CIBLEES { get; set; }
        public List<AbsDataOptionItem> mTYPES_DOCUMENTS { get; set; }
    }
}
