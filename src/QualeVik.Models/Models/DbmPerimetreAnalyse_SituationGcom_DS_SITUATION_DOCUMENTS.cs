/*
 * Holds the settings for one dataset with two date ranges, each paired with its own all flag, plus
 * TYPE_TIERS, TYPE_ECHEANCE, a decimal ECART, column name lists and filter maps.
 * doInitWithDefaults sets every property except SORTED_COLUMNS, which stays null on a new
 * instance.
 */
using System;
using System.Collections.Generic;

#nullable disable

namespace QualeVik.Models
{
    public class DbmPerimetreAnalyse_SituationGcom_DS_SITUATION_DOCUMENTS
    {
        public DateTime? BORNE_INF { get; set; }
        public DateTime? BORNE_SUP { get; set; }
        public bool BORNES_ALL { get; set; }
        public DateTime? BORNE_INF_ECH { get; set; }
        public DateTime? BORNE_SUP_ECH { get; set; }
        public bool BORNES_ECH_ALL { get; set; }
        public int TYPE_TIERS { get; set; }
        public int TYPE_ECHEANCE { get; set; }
        public decimal ECART { get; set; }
        public List<string> COLONNES { get; set; }
        public List<string> COLONNES_DIMENSIONS { get; set; }
        public List<string> COLONNES_VALEURS { get; set; }
        public List<AbsColumn> SORTED_COLUMNS { get; set; }
        public Dictionary<string, List<string>> COMPLEMENTS { get; set; }
        public Dictionary<string, List<string>> FILTRES { get; set; }

        /// <summary>
        /// Overwrites all earlier settings, so call it before any caller-specific values are
        /// applied.
        /// </summary>
        public void doInitWithDefaults()
        {
            BORNE_INF = new DateTime(1900, 1, 1);
            BORNE_SUP = DateTime.Today;
            BORNES_ALL = true;
            // The second range, with the _ECH suffix, gets the same defaults as the first but is
            // stored separately, so either range can change without affecting the other.
            BORNE_INF_ECH = new DateTime(1900, 1, 1);
            BORNE_SUP_ECH = DateTime.Today;
            BORNES_ECH_ALL = true;
            TYPE_TIERS = 0;
            // As in the balance settings, TYPE_ECHEANCE defaults to 1, TYPE_TIERS to 0 and ECART
            // to 0m.
            TYPE_ECHEANCE = 1;
            ECART = 0m;
            // The 13 names are the 8 dimension names followed by the 5 value names, in matching
            // order.
            COLONNES = new List<string>() {
                "CT_NUM",
                "CT_INTITULE",
                "CT_ENCOURS",
                "DO_TYPELIB",
                "DO_PIECE",
                "DO_DATE",
                "DR_DATE",
                "ECHU_J",
                "DO_TOTALTTC",
                "DO_MONTANTREGLE",
                "SOLDE_TTC",
                "ECHU_TTC",
                "NONECHU_TTC",
            };

            COLONNES_DIMENSIONS = new List<string>() {
                "CT_NUM",
                "CT_INTITULE",
                "CT_ENCOURS",
                "DO_TYPELIB",
                "DO_PIECE",
                "DO_DATE",
                "DR_DATE",
                "ECHU_J"
            };

            COLONNES_VALEURS = new List<string>() {
                "DO_TOTALTTC",
                "DO_MONTANTREGLE",
                "SOLDE_TTC",
                "ECHU_TTC",
                "NONECHU_TTC",
            };

            // Both maps are empty rather than null.
            COMPLEMENTS = new Dictionary<string, List<string>>();
            FILTRES = new Dictionary<string, List<string>>();
        }
    }
}
