using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace QualeVik.Models
{
    /// <summary>
    /// Commercial-module configuration, where DS_NAME selects the dataset. Unlike the accounting
    /// and payroll configurations, the multi-period, association and calculated-field settings are
    /// dynamic here. Their shape is therefore not checked at compile time.
    /// </summary>
    public class DbmPerimetreAnalyse_Gcom
    {
        public string DS_NAME { get; set; }
        public DbmPerimetreAnalyse_Gcom_DS_VENTE DS_VENTE { get; set; }
        public DbmPerimetreAnalyse_Gcom_DS_ACHAT DS_ACHAT { get; set; }
        public DbmPerimetreAnalyse_Gcom_DS_STOCK_MVTS DS_STOCK_MVTS { get; set; }
        public Dictionary<string, dynamic> GRID_OPTIONS { get; set; }
        public dynamic MULTIPERIODE_PARAMS { get; set; }
        public dynamic ASSOCIATIONS { get; set; }
        public dynamic CALCULATEDFIELDS { get; set; }

    }

    /// <summary>
    /// Sales dataset settings. They have the same shape as the purchase and stock settings; only
    /// the defaults differ.
    /// </summary>
    public class DbmPerimetreAnalyse_Gcom_DS_VENTE
    {
        //Période ciblé sélectionné (ex : Hisotroque vente, 30 derniers jours)
        public string PERIODE_CIBLEE { get; set; }

        //Borne inférieure de recherche (ex : 12/10/1994)
        public DateTime? BORNE_INF { get; set; }

        //Borne supérieure de recherche (ex : 12/10/1994)
        public DateTime? BORNE_SUP { get; set; }

        //Type documents
        public List<string> TYPES_DOCUMENTS { get; set; }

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
            // BORNE_SUP takes today's date at the time of the call, so a second call can move the
            // upper bound.
            PERIODE_CIBLEE = "5";
            BORNE_INF = new DateTime(2018, 1, 1);
            BORNE_SUP = System.DateTime.Today;

            // Default document type codes for sales. The purchase defaults use different codes.
            TYPES_DOCUMENTS = new List<string> { "6", "7" };

            // Every dimension and value column also appears in COLONNES: 2 dimensions + 2 values =
            // 4 entries. Keep the three lists consistent when changing one.
            COLONNES = new List<string> { "AR_REF", "AR_DESIGN", "QTE_VENDUE", "C_AFFAIREHT" };
            COLONNES_DIMENSIONS = new List<string> { "AR_REF", "AR_DESIGN" };
            COLONNES_VALEURS = new List<string> { "QTE_VENDUE", "C_AFFAIREHT" };

            // Empty rather than null, so callers can add entries without a null check.
            COMPLEMENTS = new Dictionary<string, List<string>>();
            FILTRES = new Dictionary<string, List<string>>();
        }
    }

    /// <summary>
    /// Purchase dataset settings. The defaults mirror sales except for the document type codes.
    /// </summary>
    public class DbmPerimetreAnalyse_Gcom_DS_ACHAT
    {
        //Période ciblé sélectionné (ex : Hisotroque vente, 30 derniers jours)
        public string PERIODE_CIBLEE { get; set; }

        //Borne inférieure de recherche (ex : 12/10/1994)
        public DateTime? BORNE_INF { get; set; }

        //Borne supérieure de recherche (ex : 12/10/1994)
        public DateTime? BORNE_SUP { get; set; }

        //Type documents
        public List<string> TYPES_DOCUMENTS { get; set; }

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
            PERIODE_CIBLEE = "5";
            BORNE_INF = new DateTime(2018, 1, 1);
            BORNE_SUP = System.DateTime.Today;

            // Purchase document type codes, distinct from the sales ones.
            TYPES_DOCUMENTS = new List<string> { "16", "17" };

            // Same default columns as sales, including QTE_VENDUE.
            COLONNES = new List<string> { "AR_REF", "AR_DESIGN", "QTE_VENDUE", "C_AFFAIREHT" };
            COLONNES_DIMENSIONS = new List<string> { "AR_REF", "AR_DESIGN" };
            COLONNES_VALEURS = new List<string> { "QTE_VENDUE", "C_AFFAIREHT" };

            COMPLEMENTS = new Dictionary<string, List<string>>();
            FILTRES = new Dictionary<string, List<string>>();
        }
    }

    /// <summary>
    /// Stock movement settings. The period code, lower bound and columns differ from sales and
    /// purchases.
    /// </summary>
    public class DbmPerimetreAnalyse_Gcom_DS_STOCK_MVTS
    {
        //Période ciblé sélectionné (ex : Hisotroque vente, 30 derniers jours)
        public string PERIODE_CIBLEE { get; set; }

        //Borne inférieure de recherche (ex : 12/10/1994)
        public DateTime? BORNE_INF { get; set; }

        //Borne supérieure de recherche (ex : 12/10/1994)
        public DateTime? BORNE_SUP { get; set; }

        //Type documents
        public List<string> TYPES_DOCUMENTS { get; set; }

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
            // The default range starts in 1900 instead of 2018, so it reaches back over all older
            // movements up to today.
            PERIODE_CIBLEE = "7";
            BORNE_INF = new DateTime(1900, 1, 1);
            BORNE_SUP = System.DateTime.Today;

            // No default document types. The list is empty, not null.
            TYPES_DOCUMENTS = new List<string>();

            // Six columns: the three dimensions followed by the three values.
            COLONNES = new List<string> { "DE_INTITULE", "AR_REF", "AR_DESIGN", "QTE_STOCK", "CMUP", "PRIXRU" };
            COLONNES_DIMENSIONS = new List<string> { "DE_INTITULE", "AR_REF", "AR_DESIGN" };
            COLONNES_VALEURS = new List<string> { "QTE_STOCK", "CMUP", "PRIXRU" };

            COMPLEMENTS = new Dictionary<string, List<string>>();
            FILTRES = new Dictionary<string, List<string>>();
        }
    }

    /// <summary>
    /// Audit request: the perimeter parameters, the axis parameters and the columns to audit.
    /// </summary>
    public class DbmAuditPerimetreAnalyse_Gcom
    {
        public DbmPerimetreAnalyse_Gcom mPerimetreParams { get; set; }
        public List<Dictionary<string, dynamic>> mAxeParamsList { get; set; }
        public List<string> mAuditColonnes { get; set; }
    }

    /// <summary>
    /// Audit response that pairs the resulting grid with the parameters that produced it.
    /// </summary>
    public class DbmAuditResult_Gcom
    {
        public AbsGrid mAbsGrid { get; set; }
        public DbmAuditPerimetreAnalyse_Gcom mAuditParams { get; set; }
    }

}
