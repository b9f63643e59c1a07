using System;
using System.Collections.Generic;

namespace QualeVik.Models
{
    /// <summary>
    /// Accounting situation configuration with three tiers datasets. It has the same typed extras
    /// as the movements configuration; only GRID_OPTIONS is dynamic.
    /// </summary>
    public class DbmPerimetreAnalyse_SituationCpta
    {
        public string DS_NAME { get; set; }
        public DbmPerimetreAnalyse_SituationCpta_DS_JUSTIFICATIF_SOLDE_TIERS DS_JUSTIFICATIF_SOLDE_TIERS { get; set; }
        public DbmPerimetreAnalyse_SituationCpta_DS_GRAND_LIVRE_TIERS DS_GRAND_LIVRE_TIERS { get; set; }
        public DbmPerimetreAnalyse_SituationCpta_DS_BALANCE_AGEE_TIERS DS_BALANCE_AGEE_TIERS { get; set; }
        public List<AbsAssociation> ASSOCIATIONS { get; set; }
        public AbsMultiperiodeParams MULTIPERIODE_PARAMS { get; set; }
        public List<AbsColumn> CALCULATEDFIELDS { get; set; }
        public dynamic GRID_OPTIONS { get; set; }

    }

    /// <summary>
    /// Tiers balance justification settings. Shape and defaults match the tiers ledger settings.
    /// </summary>
    public class DbmPerimetreAnalyse_SituationCpta_DS_JUSTIFICATIF_SOLDE_TIERS
    {
        //Borne inférieure de recherche (ex : 12/10/1994)
        public DateTime? BORNE_INF { get; set; }

        //Borne supérieure de recherche (ex : 12/10/1994)
        public DateTime? BORNE_SUP { get; set; }

        //Si actif, les bornes calculées automatiquement de l'exercice
        public bool BORNES_ALL { get; set; }

        /// <summary>
        /// The tiers type is a plain integer code.
        /// </summary>
        public int TYPE_TIERS { get; set; }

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
            // This dataset has no period code. The range still runs from 1900 to today, with
            // BORNES_ALL on.
            BORNE_INF = new DateTime(1900, 1, 1);
            BORNE_SUP = System.DateTime.Today;
            BORNES_ALL = true;

            TYPE_TIERS = 0;

            // CT_ENCOURS counts as a dimension, not a value: 3 dimensions + 3 values = 6 columns.
            COLONNES = new List<string> { "CT_NUM", "CT_INTITULE", "CT_ENCOURS", "EC_DEBIT", "EC_CREDIT", "EC_SOLDE" };
            COLONNES_DIMENSIONS = new List<string> { "CT_NUM", "CT_INTITULE", "CT_ENCOURS" };
            COLONNES_VALEURS = new List<string> { "EC_DEBIT", "EC_CREDIT", "EC_SOLDE" };

            // Empty rather than null, so entries can be added directly.
            COMPLEMENTS = new Dictionary<string, List<string>>();
            FILTRES = new Dictionary<string, List<string>>();
        }
    }

    /// <summary>
    /// Tiers ledger settings. The defaults are identical to those of the balance justification.
    /// </summary>
    public class DbmPerimetreAnalyse_SituationCpta_DS_GRAND_LIVRE_TIERS
    {
        //Borne inférieure de recherche (ex : 12/10/1994)
        public DateTime? BORNE_INF { get; set; }

        //Borne supérieure de recherche (ex : 12/10/1994)
        public DateTime? BORNE_SUP { get; set; }

        //Si actif, les bornes calculées automatiquement de l'exercice
        public bool BORNES_ALL { get; set; }

        /// <summary>
        /// The tiers type is a plain integer code, and the defaults set it to 0.
        /// </summary>
        public int TYPE_TIERS { get; set; }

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
            // Same range defaults as the balance justification: from 1900 to today, with
            // BORNES_ALL on.
            BORNE_INF = new DateTime(1900, 1, 1);
            BORNE_SUP = System.DateTime.Today;
            BORNES_ALL = true;

            TYPE_TIERS = 0;

            // As in the balance justification, CT_ENCOURS is a dimension: 3 + 3 = 6 columns.
            COLONNES = new List<string> { "CT_NUM", "CT_INTITULE", "CT_ENCOURS", "EC_DEBIT", "EC_CREDIT", "EC_SOLDE" };
            COLONNES_DIMENSIONS = new List<string> { "CT_NUM", "CT_INTITULE", "CT_ENCOURS" };
            COLONNES_VALEURS = new List<string> { "EC_DEBIT", "EC_CREDIT", "EC_SOLDE" };

            COMPLEMENTS = new Dictionary<string, List<string>>();
            FILTRES = new Dictionary<string, List<string>>();
        }
    }
}
