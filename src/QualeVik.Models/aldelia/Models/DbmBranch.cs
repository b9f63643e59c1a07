namespace aldelia.Models
{
    /// <summary>
    /// Infos sur les compatibilité entre les modules CLOUD et Dataviz Reporting
    /// </summary>
    public class DbmBranch
    {
        /// <summary>
        /// Nom de la branche
        /// </summary>
        public string BRANCHE { get; set; }

        /// <summary>
        /// Id de la branche
        /// </summary>
        public string BRANCHE_ID { get; set; }

        /// <summary>
        /// Identifiant unique (non changeant) de la branche
        /// </summary>
        public string BR_GUID { get; set; }

        /// <summary>
        /// 0 si le module Authentification est présent, sinon -1
        /// </summary>
        public bool P_AUTH { get; set; }

        /// <summary>
        /// 0 si le module Comptabilité est présent, sinon -1
        /// </summary>
        public bool P_CPTA { get; set; }

        /// <summary>
        /// 0 si le module Comptabilité &gt;&gt;&gt; Ecritures comptables est présent, sinon -1
        /// </summary>
        public bool P_CPTA_MVTS { get; set; }

        /// <summary>
        /// 0 si le module Comptabilité &gt;&gt;&gt; Situations est présent, sinon -1
        /// </summary>
        public bool P_CPTA_SITU { get; set; }

        /// <summary>
        /// 0 si le module Dashboard est présent, sinon -1
        /// </summary>
        public bool P_DASH { get; set; }

        /// <summary>
        /// 0 si le module Gestion Commerciale est présent, sinon -1
        /// </summary>
        public bool P_GCOM { get; set; }

        /// <summary>
        /// 0 si le module Gestion Commerciale &gt;&gt;&gt; Mouvements est présent, sinon -1
        /// </summary>
        public bool P_GCOM_MVTS { get; set; }

        /// <summary>
        /// 0 si le module Gestion Commerciale &gt;&gt;&gt; Situations est présent, sinon -1
        /// </summary>
        public bool P_GCOM_SITU { get; set; }

        /// <summary>
        /// 0 si le module Régie est présent, sinon -1
        /// </summary>
        public bool P_LIB { get; set; }

        /// <summary>
        /// 0 si le module Paie est présent, sinon -1
        /// </summary>
        public bool P_PAIE { get; set; }

        /// <summary>
        /// 0 si le module Paie &gt;&gt;&gt; Mouvements est présent, sinon -1
        /// </summary>
        public bool P_PAIE_MVTS { get; set; }
    }
}
