using System.Collections.Generic;

namespace QualeVik.Models
{
    /// <summary>
    /// Multi-period settings for a perimeter. ITEMS holds one entry per period, and PCOLUMN_D is
    /// the date column parameter.
    /// </summary>
    public class AbsMultiperiodeParams
    {
        /// <summary>
        /// Multipériode actif ou non
        /// </summary>
        public bool ENABLED { get; set; }

        /// <summary>
        /// Ouvert, Fermé, Personnalisé
        /// </summary>
        public TYPE_MULTIPERIODE_RUN TYPE { get; set; }

        /// <summary>
        /// DateColumn parameter
        /// </summary>
        public AbsColumn PCOLUMN_D { get; set; }

        /// <summary>
        /// Items (Q1, Q2, Q3 etc.)
        /// </summary>
        public List<AbsMultiperiodeItem> ITEMS { get; set; }

    }

}
