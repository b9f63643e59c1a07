namespace QualeVik.Models
{
    
    /// <summary>
    /// Display and data description of one grid column. mDatasource names the database field.
    /// mFolderName is filled when the field carries both a code and a label. mExpression holds a
    /// computed formula such as a sum.
    /// </summary>
    public class AbsColumn
    {
        //Champ en base (ex : CT_INTITULE)
        public string mDatasource { get; set; }

        //Libellé d'affichage (ex : Intitulé du tiers)
        public string mTitle { get; set; }

        //Affichage de type colonne, dimension, valeur
        public TYPE_COLONNE mType { get; set; }

        //Type des données (ex : Texte, Numérique, Devise...)
        public TYPE_DONNEE mTypeDonnees { get; set; }

        //Largeur de la colonne (ex : 100)
        public int mWidth { get; set; }

        //Visibilité de la colonne (ex : Grid.Visible)
        public bool mVisible { get; set; }

        //Position de la colonne (ex : 0,1,2,3,...)
        public int mOrderIndex { get; set; }

        //Le champ détient-il un libélé et une valeur ? (ex : CT_RIB_LIBELLE = CT_RIB_CODE | CT_RIB_LIBELLE) => mDatasource = mFolderName
        public string mFolderName { get; set; }

        //Permet de stocker les formules de calcul dynamique tel que Sum(EC_DEBIT - EC_CREDIT)
        public string mExpression { get; set; }

    }

}
