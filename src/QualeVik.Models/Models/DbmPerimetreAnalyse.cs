using System;
using System.ComponentModel.DataAnnotations;

namespace QualeVik.Models
{
    /// <summary>
    /// Saved analysis query owned by one user. Each module has its own configuration object, used
    /// when the grid belongs to that module. The 90-character limits are DataAnnotations attributes
    /// and only apply where validation is run.
    /// </summary>
    public class DbmPerimetreAnalyse
    {
        //Identifiant unique
        public Int64 ID { get; set; }

        //Unique request ou distinct
        public PERIMETRE_TAB TAB { get; set; }

        //Nom d'utilisateur propriétaire de la requête
        public string USERNAME { get; set; }

        //Date de création de la requête
        public DateTime DATE_CREATION { get; set; }

        //Dénomination mandatory 90 caractères max
        [MaxLength(90, ErrorMessage = "La dénomination ne peut excéder 90 caractères")]
        public string DENOMINATION { get; set; }

        //Catégorie de la requête (ex : dataset présenté dans le frontend) 90 caractères max
        [MaxLength(90, ErrorMessage = "La catégorie ne peut excéder 90 caractères")]
        public string CATEGORIE { get; set; }

        //Configuration si grid gcom (ex : Situation_clients, Situation_fournisseurs)
        public DbmPerimetreAnalyse_Gcom PERIMETRE_GCOM { get; set; }
        /// <summary>
        /// Situation configuration for the commercial module, kept beside PERIMETRE_GCOM.
        /// </summary>
        public DbmPerimetreAnalyse_SituationGcom PERIMETRE_SITUATIONGCOM { get; set; }

        //Configuration si grid cpta (ex : Grand Livre général, balance dynamique etc.)
        public DbmPerimetreAnalyse_MouvementsCpta PERIMETRE_MOUVEMENTSCPTA { get; set; }

        //Configuration si grid cpta (ex : Grand Livre général, balance dynamique etc.)
        public DbmPerimetreAnalyse_SituationCpta PERIMETRE_SITUATIONCPTA { get; set; }

        //Configuration si grid paie
        public DbmPerimetreAnalyse_MouvementsPaie PERIMETRE_MOUVEMENTSPAIE { get; set; }

        /// <summary>
        /// Context the query belongs to, with its name and branch identifier.
        /// </summary>
        public TALSAFEN_CONTEXT CONTEXT_ID { get; set; }
        public string CONTEXT_NAME { get; set; }
        public string BRANCH_ID { get; set; }

    }
}
