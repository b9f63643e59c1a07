using System;
using System.Collections.Generic;

namespace QualeVik.Models
{
    /// <summary>
    /// Accounting movements configuration. Associations, multi-period settings and calculated
    /// fields are typed here, unlike in the commercial configuration; only GRID_OPTIONS stays
    /// dynamic.
    /// </summary>
    public class DbmPerimetreAnalyse_MouvementsCpta
    {
        public string DS_NAME { get; set; }
        public DbmPerimetreAnalyse_MouvementsCpta_DS_GRAND_LIVRE_GENERAL DS_GRAND_LIVRE_GENERAL { get; set; }
        public DbmPerimetreAnalyse_MouvementsCpta_DS_GRAND_LIVRE_ANALYTIQUE DS_GRAND_LIVRE_ANALYTIQUE { get; set; }
        public List<AbsAssociation> ASSOCIATIONS { get; set; }
        public AbsMultiperiodeParams MULTIPERIODE_PARAMS { get; set; }
        public List<AbsColumn> CALCULATEDFIELDS { get; set; }
        public dynamic GRID_OPTIONS { get; set; }

    }

    //REQUETE : DS_GRAND_LIVRE_GENERAL
    public class DbmPerimetreAnalyse_MouvementsCpta_DS_GRAND_LIVRE_GENERAL
    {
        //Période ciblé sélectionné (ex : Hisotroque vente, 30 derniers jours)
        public string PERIODE_CIBLEE { get; set; }

        //Borne inférieure de recherche (ex : 12/10/1994)
        public DateTime? BORNE_INF { get; set; }

        //Borne supérieure de recherche (ex : 12/10/1994)
        public DateTime? BORNE_SUP { get; set; }

        //Si actif, les bornes calculées automatiquement de l'exercice
        public bool BORNES_ALL { get; set; }

        //Natures des comptes
        public List<string> NATURES_COMPTES { get; set; }

        //Types des journaux
        public List<string> TYPES_JOURNAUX { get; set; }

        //Types des journaux
        public string TYPE_LETTRAGE { get; set; }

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
            // BORNES_ALL defaults to true, so the fiscal-year bounds are computed automatically.
            // The range from 1900 to today is still filled in.
            PERIODE_CIBLEE = "5";
            BORNE_INF = new DateTime(1900, 1, 1);
            BORNE_SUP = System.DateTime.Today;
            BORNES_ALL = true;

            // Account nature and journal type filters start empty, not null.
            NATURES_COMPTES = new List<string> { };
            TYPES_JOURNAUX = new List<string> { };
            // The lettering filter is a string code, not an enum.
            TYPE_LETTRAGE = "0";

            // COLONNES lists the dimensions followed by the values: 2 + 3 = 5 entries. EC_SOLDE is
            // a value column beside debit and credit.
            COLONNES = new List<string> { "CG_NUM", "CG_INTITULE", "EC_DEBIT", "EC_CREDIT", "EC_SOLDE" };
            COLONNES_DIMENSIONS = new List<string> { "CG_NUM", "CG_INTITULE" };
            COLONNES_VALEURS = new List<string> { "EC_DEBIT", "EC_CREDIT", "EC_SOLDE" };

            COMPLEMENTS = new Dictionary<string, List<string>>();
            FILTRES = new Dictionary<string, List<string>>();
        }
    }

    //REQUETE : DS_GRAND_LIVRE_ANALYTIQUE
    public class DbmPerimetreAnalyse_MouvementsCpta_DS_GRAND_LIVRE_ANALYTIQUE
    {
        //Période ciblé sélectionné (ex : Hisotroque vente, 30 derniers jours)
        public string PERIODE_CIBLEE { get; set; }

        //Borne inférieure de recherche (ex : 12/10/1994)
        public DateTime? BORNE_INF { get; set; }

        //Borne supérieure de recherche (ex : 12/10/1994)
        public DateTime? BORNE_SUP { get; set; }

        //Si actif, les bornes calculées automatiquement de l'exercice
        public bool BORNES_ALL { get; set; }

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
            // Same date defaults as the general ledger. This dataset has no account nature,
            // journal or lettering filters.
            PERIODE_CIBLEE = "5";
            BORNE_INF = new DateTime(1900, 1, 1);
            BORNE_SUP = System.DateTime.Today;
            BORNES_ALL = true;

            // Analytic EA_ columns take the place of the general EC_ ones: 2 dimensions + 3 values
            // = 5 entries.
            COLONNES = new List<string> { "CA_NUM", "CA_INTITULE", "EA_DEBIT", "EA_CREDIT", "EA_SOLDE" };
            COLONNES_DIMENSIONS = new List<string> { "CA_NUM", "CA_INTITULE" };
            COLONNES_VALEURS = new List<string> { "EA_DEBIT", "EA_CREDIT", "EA_SOLDE" };

            COMPLEMENTS = new Dictionary<string, List<string>>();
            FILTRES = new Dictionary<string, List<string>>();
        }
    }

    /// <summary>
    /// Audit request for accounting movements: the perimeter parameters, the axis parameters and
    /// the audited columns.
    /// </summary>
    public class DbmAuditPerimetreAnalyse_MouvementsCpta
    {
        public DbmPerimetreAnalyse_MouvementsCpta mPerimetreParams { get; set; }
        public List<Dictionary<string, dynamic>> mAxeParamsList { get; set; }
        public List<string> mAuditColonnes { get; set; }
    }

    /// <summary>
    /// Audit response that pairs the grid with the parameters that produced it.
    /// </summary>
    public class DbmAuditResult_MouvementsCpta
    {
        public AbsGrid mAbsGrid { get; set; }
        public DbmAuditPerimetreAnalyse_MouvementsCpta mAuditParams { get; set; }
    }
}
