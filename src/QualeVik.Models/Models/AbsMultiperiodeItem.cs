using System;
using System.Collections.Generic;

namespace QualeVik.Models
{
    /// <summary>
    /// One period slot of a multi-period run. PINDEX and N_INDEX are separate positions and are set
    /// independently. The bounds are nullable, so an unset bound stays null instead of becoming a
    /// default date.
    /// </summary>
    public class AbsMultiperiodeItem
    {
        /// <summary>
        /// Index
        /// </summary>
        public int PINDEX { get; set; }

        /// <summary>
        /// Columns parameter
        /// </summary>
        public List<AbsColumn> PCOLUMNS { get; set; }

        /// <summary>
        /// Columns parameter
        /// </summary>
        public List<AbsColumn> PCOLUMNS_F { get; set; }

        /// <summary>
        /// Fields parameter
        /// </summary>
        public List<string> PFIELDS { get; set; }

        /// <summary>
        /// Type (Quotidienne, Hebdomadaire, Monsuelle)
        /// </summary>
        public TYPE_MULTIPERIODE PTYPE { get; set; }

        /// <summary>
        /// Borne inférieur (calcul automatique ou personnalisé)
        /// </summary>
        public DateTime? BORNE_INF_PERSO { get; set; }

        /// <summary>
        /// Borne supérieur (calcul automatique ou personnalisé)
        /// </summary>
        public DateTime? BORNE_SUP_PERSO { get; set; }

        /// <summary>
        /// Next direction of iteration.
        /// </summary>
        public TYPE_MULTIPERIODE_MODE PMODE { get; set; }

        /// <summary>
        /// Position dans le tableau
        /// </summary>
        public int N_INDEX { get; set; }

    }

}
