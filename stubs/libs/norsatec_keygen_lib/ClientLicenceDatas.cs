// Stand-in for norsatec_keygen_lib (Models): the maker's library can't be had here.
using System.Collections.Generic;

namespace norsatec_keygen_lib.Models
{
    public enum Enum_Connecteur
    {
        GESCOM,
        COMPTA
    }

    public class ClientLicenceDatas
    {
        public List<Enum_Connecteur> CONNECTEUR_IDS { get; set; }
    }
}
