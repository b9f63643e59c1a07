/*
 * Holds the settings for one dataset: a date range with BORNES_ALL, a TYPE_TIERS code, column name
 * lists and string-keyed COMPLEMENTS and FILTRES maps. Unlike the other settings here, it has no
 * thresholds and no ECART. doInitWithDefaults fills every property except SORTED_COLUMNS, which
 * stays null on a new instance.
 */
using System;
using System.Collections.Generic;

#nullable disable

namespace QualeVik.Models
{
    public class DbmPerimetreAnalyse_SituationGcom_DS_LISTE_REGLEMENTS
    {
        public DateTime? BORNE_INF { get; set; }
        public DateTime? BORNE_SUP { get; set; }
        public bool BORNES_ALL { get; set; }
        public int TYPE_TIERS { get; set; }
        public List<string> COLONNES { get; set; }
        public List<string> COLONNES_DIMENSIONS { get; set; }
        public List<string> COLONNES_VALEURS { get; set; }
        public List<AbsColumn> SORTED_COLUMNS { get; set; }
        public Dictionary<string, List<string>> COMPLEMENTS { get; set; }
        public Dictionary<string, List<string>> FILTRES { get; set; }

        /// <summary>
        /// Each call discards the earlier lists and maps and allocates new ones, so caller changes
        /// made beforehand are lost.
        /// </summary>
        public void doInitWithDefaults()
        {
            // The range runs from a fixed early lower bound to DateTime.Today, with BORNES_ALL set
            // true.
            BORNE_INF = new DateTime(1900, 1, 1);
            BORNE_SUP = DateTime.Today;
            BORNES_ALL = true;
            TYPE_TIERS = 0;
            // COLONNES lists every dimension name in order, then the three value names; changing
            // one list alone breaks that match.
            COLONNES = new List<string>() {
                "CT_NUM",
                "CT_INTITULE",
                "RG_DATE",
                "RG_DATEECHCONT",
                "CG_NUM",
                "JO_NUM",
                "JO_INTITULE",
                "CG_NUM",
                "RG_PIECE",
                "RG_LIBELLE",
                "R_INTITULE",
                "RG_MONTANT",
                "RG_MONTANT_IMPUTE",
                "RG_SOLDE"
            };

            COLONNES_DIMENSIONS = new List<string>() {
                "CT_NUM",
                "CT_INTITULE",
                "RG_DATE",
                "RG_DATEECHCONT",
                "CG_NUM",
                "JO_NUM",
                "JO_INTITULE",
                "CG_NUM",
                "RG_PIECE",
                "RG_LIBELLE",
                "R_INTITULE"
            };

            COLONNES_VALEURS = new List<string>() {
                "RG_MONTANT",
                "RG_MONTANT_IMPUTE",
                "RG_SOLDE"
            };

            // The maps start empty so callers can add entries directly.
            COMPLEMENTS = new Dictionary<string, List<string>>();
            FILTRES = new Dictionary<string, List<string>>();
        }
    }
}
