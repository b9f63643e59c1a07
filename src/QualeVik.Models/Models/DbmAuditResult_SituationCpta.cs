/*
 * Couples an AbsGrid with the audit parameters that accompany it; both start null.
 */
#nullable disable

namespace QualeVik.Models
{
    public class DbmAuditResult_SituationCpta
    {
        public AbsGrid mAbsGrid { get; set; }
        public DbmAuditPerimetreAnalyse_SituationCpta mAuditParams { get; set; }
    }
}
