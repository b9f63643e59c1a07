/*
 * Carries a DS_NAME string, a settings object for each of four datasets, plus associations,
 * multiperiod parameters, calculated-field columns and an untyped GRID_OPTIONS value. No
 * constructor or method creates the dataset objects, so all of them start null.
 */
using System.Collections.Generic;

#nullable disable

namespace QualeVik.Models
{
    public class DbmPerimetreAnalyse_SituationGcom
    {
        public string DS_NAME { get; set; }
        public DbmPerimetreAnalyse_SituationGcom_DS_SITUATION_DOCUMENTS DS_SITUATION_DOCUMENTS { get; set; }
        public DbmPerimetreAnalyse_SituationGcom_DS_BALANCE_AGEE DS_BALANCE_AGEE { get; set; }
        public DbmPerimetreAnalyse_SituationGcom_DS_EXTRAIT_COMPTE DS_EXTRAIT_COMPTE { get; set; }
        public DbmPerimetreAnalyse_SituationGcom_DS_LISTE_REGLEMENTS DS_LISTE_REGLEMENTS { get; set; }
        public List<AbsAssociation> ASSOCIATIONS { get; set; }
        public AbsMultiperiodeParams MULTIPERIODE_PARAMS { get; set; }
        public List<AbsColumn> CALCULATEDFIELDS { get; set; }
        public object GRID_OPTIONS { get; set; }
    }
}
