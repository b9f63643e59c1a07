/*
 * Pairs a perimeter settings object with mAxeParamsList, a list of string-keyed maps with untyped
 * values, and a list of audit column names; all three start null.
 */
using System.Collections.Generic;

#nullable disable

namespace QualeVik.Models
{
    public class DbmAuditPerimetreAnalyse_SituationGcom
    {
        public DbmPerimetreAnalyse_SituationGcom mPerimetreParams { get; set; }
        public List<Dictionary<string, object>> mAxeParamsList { get; set; }
        public List<string> mAuditColonnes { get; set; }
    }
}
