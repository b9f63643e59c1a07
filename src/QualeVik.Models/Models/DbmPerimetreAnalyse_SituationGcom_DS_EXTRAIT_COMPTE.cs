/*
 * Holds the settings for one dataset: a date range with BORNES_ALL, a TYPE_TIERS code, a decimal
 * ECART, an AVEC_REPORT flag, column name lists and filter maps. doInitWithDefaults sets defaults
 * for all of these except SORTED_COLUMNS and AVEC_REPORT.
 */
using System;
using System.Collections.Generic;

#nullable disable

namespace QualeVik.Models
{
    public class DbmPerimetreAnalyse_SituationGcom_DS_EXTRAIT_COMPTE
    {
        public DateTime? BORNE_INF { get; set; }
        public DateTime? BORNE_SUP { get; set; }
        public bool BORNES_ALL { get; set; }
        public int TYPE_TIERS { get; set; }
        public decimal ECART { get; set; }
        public bool AVEC_REPORT { get; set; }
        public List<string> COLONNES { get; set; }
        public List<string> COLONNES_DIMENSIONS { get; set; }
        public List<string> COLONNES_VALEURS { get; set; }
        public List<AbsColumn> SORTED_COLUMNS { get; set; }
        public Dictionary<string, List<string>> COMPLEMENTS { get; set; }
        public Dictionary<string, List<string>> FILTRES { get; set; }

        /// <summary>
        /// AVEC_REPORT is left untouched, so it keeps its earlier value, which is false on a new
        /// instance.
        /// </summary>
        public void doInitWithDefaults()
        {
            BORNE_INF = new DateTime(1900, 1, 1);
            BORNE_SUP = DateTime.Today;
            BORNES_ALL = true;
            TYPE_TIERS = 0;
            ECART = 0m;
            // The six names are the three dimension names followed by the three value names, in
            // the same order.
            COLONNES = new List<string>() {
                "CT_NUM",
                "CT_INTITULE",
                "CT_ENCOURS",
                "TOTAL_TTC",
                "TOTAL_CREG",
                "SOLDE_TTC"
            };

            COLONNES_DIMENSIONS = new List<string>() {
                "CT_NUM",
                "CT_INTITULE",
                "CT_ENCOURS",
            };

            COLONNES_VALEURS = new List<string>() {
                "TOTAL_TTC",
                "TOTAL_CREG",
                "SOLDE_TTC"
            };

            // Both maps start empty rather than null.
            COMPLEMENTS = new Dictionary<string, List<string>>();
            FILTRES = new Dictionary<string, List<string>>();
        }
    }
}
