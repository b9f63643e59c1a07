/*
 * Holds the settings for one balance dataset: a date range with a BORNES_ALL flag, three integer
 * thresholds, a TYPE_TIERS code, column name lists and string-keyed COMPLEMENTS and FILTRES maps.
 * A fresh instance has null dates and null lists, and doInitWithDefaults fills every property
 * except SORTED_COLUMNS.
 */
using System;
using System.Collections.Generic;

#nullable disable

namespace QualeVik.Models
{
    public class DbmPerimetreAnalyse_SituationCpta_DS_BALANCE_AGEE_TIERS
    {
        public DateTime? BORNE_INF { get; set; }
        public DateTime? BORNE_SUP { get; set; }
        public bool BORNES_ALL { get; set; }
        public int TYPE_TIERS { get; set; }
        public int P1 { get; set; }
        public int P2 { get; set; }
        public int P3 { get; set; }
        public List<string> COLONNES { get; set; }
        public List<string> COLONNES_DIMENSIONS { get; set; }
        public List<string> COLONNES_VALEURS { get; set; }
        public List<AbsColumn> SORTED_COLUMNS { get; set; }
        public Dictionary<string, List<string>> COMPLEMENTS { get; set; }
        public Dictionary<string, List<string>> FILTRES { get; set; }

        /// <summary>
        /// Overwrites earlier values rather than merging with them, so call it before applying a
        /// caller's choices; each call allocates new lists and empty maps.
        /// </summary>
        public void doInitWithDefaults()
        {
            // The range runs from a fixed early lower bound to DateTime.Today, the local date with
            // a zero time of day, and BORNES_ALL is set true alongside it.
            BORNE_INF = new DateTime(1900, 1, 1);
            BORNE_SUP = DateTime.Today;
            BORNES_ALL = true;
            // The thresholds rise in steps of 30: 30, 60, then 90.
            P1 = 30;
            P2 = 60;
            P3 = 90;
            TYPE_TIERS = 0;
            // COLONNES is exactly COLONNES_DIMENSIONS followed by COLONNES_VALEURS; editing one
            // default list without the others breaks that match.
            COLONNES = new List<string>() {
                "CT_NUM",
                "CT_INTITULE",
                "CT_ENCOURS",
                "ECH_P4",
                "ECH_P3",
                "ECH_P2",
                "ECH_P1",
                "NON_ECHU",
                "EC_SOLDE",
            };

            COLONNES_DIMENSIONS = new List<string>() {
                "CT_NUM",
                "CT_INTITULE",
                "CT_ENCOURS"
            };

            COLONNES_VALEURS = new List<string>() {
                "ECH_P4",
                "ECH_P3",
                "ECH_P2",
                "ECH_P1",
                "NON_ECHU",
                "EC_SOLDE",
            };

            COMPLEMENTS = new Dictionary<string, List<string>>();
            FILTRES = new Dictionary<string, List<string>>();
        }
    }
}
