using System;
using System.Collections.Generic;

namespace QualeVik.Models
{
    /// <summary>
    /// Payroll configuration with a single dataset, plus typed associations, multi-period settings
    /// and calculated fields.
    /// </summary>
    public class DbmPerimetreAnalyse_MouvementsPaie
    {
        public string DS_NAME { get; set; }
        public DbmPerimetreAnalyse_MouvementsPaie_DS_FICHES_SALARIES_ET_EFFECTIFS DS_FICHES_SALARIES_ET_EFFECTIFS { get; set; }
        public List<AbsAssociation> ASSOCIATIONS { get; set; }
        public AbsMultiperiodeParams MULTIPERIODE_PARAMS { get; set; }
        public List<AbsColumn> CALCULATEDFIELDS { get; set; }
        public dynamic GRID_OPTIONS { get; set; }

    }

    //REQUETE : DS_FICHES_SALARIES_ET_EFFECTIFS
    public class DbmPerimetreAnalyse_MouvementsPaie_DS_FICHES_SALARIES_ET_EFFECTIFS
    {
        //Effectif à la date de situation ou effectif durant toute la période
        public bool EFFECTIF_A_DATE { get; set; }

        //Date de situation
        public DateTime DATE_SITUATION { get; set; }

        //Borne inférieure de recherche (ex : 12/10/1994)
        public DateTime BORNE_INF { get; set; }

        //Borne supérieure de recherche (ex : 12/10/1994)
        public DateTime BORNE_SUP { get; set; }

        //Frequence des périodes
        public MP_PERIODE_FREQUENCE MP_PERIODE_FREQUENCE { get; set; }

        //Position de la fréquence des périodes
        public MP_PERIODE_FREQUENCE_POSITION MP_PERIODE_FREQUENCE_POSITION { get; set; }

        //Colonnes (non triées) en base (ex : F_DOCENTETE.DO_Piece,F_DOCENTE.DO_Ref)
        public List<string> COLONNES { get; set; }

        //Colonnes dimensions
        public List<string> COLONNES_DIMENSIONS { get; set; }

        //Colonnes valeurs
        public List<string> COLONNES_VALEURS { get; set; }

        //Colonnes AbsColumns triées
        public List<AbsColumn> SORTED_COLUMNS { get; set; }

        //Complèments (colonnes affichées dans le tableau, joins et champs supplémentaires)
        public Dictionary<string, List<string>> COMPLEMENTS { get; set; }

        //Filtres (colonnes filtrées dans le tableau, WHERE)
        public Dictionary<string, List<string>> FILTRES { get; set; }

        //Injecte des valeurs de base pour la requête courante
        public void doInitWithDefaults()
        {
            // The date fields of this dataset are not nullable, so they hold DateTime.MinValue
            // until this method sets them.
            EFFECTIF_A_DATE = true;
            // Last day of the current month. In a leap-year February, DaysInMonth returns 29, so
            // the situation date is the 29th.
            DATE_SITUATION = new DateTime(DateTime.Today.Year, DateTime.Today.Month, DateTime.DaysInMonth(DateTime.Today.Year, DateTime.Today.Month));

            MP_PERIODE_FREQUENCE = MP_PERIODE_FREQUENCE.MOIS;
            MP_PERIODE_FREQUENCE_POSITION = MP_PERIODE_FREQUENCE_POSITION.FIN;

            // The bounds cover the whole current calendar year, from 1 January to 31 December,
            // independently of DATE_SITUATION.
            BORNE_INF = new DateTime(DateTime.Today.Year, 1, 1);
            BORNE_SUP = new DateTime(DateTime.Today.Year, 12, 31);

            // Eleven columns: eight dimensions followed by three values.
            COLONNES = new List<string> { "PERIODE", "MATRICULESALARIE", "CIVILITE_LIB", "GENRE", "NOM", "PRENOM", "PRENOMUSAGE", "DATENAISSANCE", "PRESENT", "ENTREE", "SORTIE" };
            COLONNES_DIMENSIONS = new List<string> { "PERIODE", "MATRICULESALARIE", "CIVILITE_LIB", "GENRE", "NOM", "PRENOM", "PRENOMUSAGE", "DATENAISSANCE" };
            COLONNES_VALEURS = new List<string> { "PRESENT", "ENTREE", "SORTIE" };

            COMPLEMENTS = new Dictionary<string, List<string>>();
            FILTRES = new Dictionary<string, List<string>>();
        }
    }

    /// <summary>
    /// Audit request for payroll: the perimeter parameters, the axis parameters and the audited
    /// columns.
    /// </summary>
    public class DbmAuditPerimetreAnalyse_MouvementsPaie
    {
        public DbmPerimetreAnalyse_MouvementsPaie mPerimetreParams { get; set; }
        public List<Dictionary<string, dynamic>> mAxeParamsList { get; set; }
        public List<string> mAuditColonnes { get; set; }
    }

    /// <summary>
    /// Audit response that pairs the grid with the parameters that produced it.
    /// </summary>
    public class DbmAuditResult_MouvementsPaie
    {
        public AbsGrid mAbsGrid { get; set; }
        public DbmAuditPerimetreAnalyse_MouvementsPaie mAuditParams { get; set; }
    }

}
