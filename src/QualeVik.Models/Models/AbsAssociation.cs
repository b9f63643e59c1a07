using System;
using System.Collections.Generic;

namespace QualeVik.Models
{
    /// <summary>
    /// One associated result set joined onto the active results. Its columns can come from either
    /// side, and it is linked to the results only through the key pairs in AJOINTURE_CLES. Each
    /// pair ties one left value to one right column.
    /// </summary>
    public class AbsAssociation
    {
        /// <summary>
        /// Type du résultat actuel
        /// </summary>
        public TYPE_ASSOCIATION ATYPE { get; set; }

        /// <summary>
        /// ID de l'association tel que "DEPOT_TO" "FAMILLE_TO"
        /// </summary>
        public string AID { get; set; }

        /// <summary>
        /// Deuxième jeux de champ à associer dans les résultats "DE_INTITULE_TO"
        /// </summary>
        public List<string> AFIELDS { get; set; }

        /// <summary>
        /// Colonnes disponible depuis les résultats ou le résultat associé
        /// Colonne de résultat actif : TYPE_A = TYPE_DONNEE.RESULT
        /// Colonne disponible dans la requête associée : TYPE_A = TYPE_DONNEE.LEFT
        /// </summary>
        public List<AbsColumn> ACOLUMNS { get; set; }

        /// <summary>
        /// Clé(s) de jointure pour associer les résultats et les résultats de requête associée
        /// Exemple : INNER JOIN Associated_DEPOT ON F_DEPOT.DE_NO = Associated.#
        /// En l'occurence LEFT_KEY = F_DEPOT.DE_NO, et RIGHT_KEY = Associated.#
        /// Left peut prendre plusieurs formes telles qu'une constante "X"  ou le résultat d'une colonne
        /// Rigth représente toujours une colonne
        /// </summary>
        public List<AbsCleJointure> AJOINTURE_CLES { get; set; }

    }

}
