// Stand-in for norsatec_common_lib (Common.Libs.NorsatecCoreLib): the maker's licence check can't be had here.
// It always refuses: the licence it answers holds no connector.
using norsatec_common_lib.Common.Models;
using norsatec_keygen_lib.Models;
using System.Collections.Generic;

namespace norsatec_common_lib.Common.Libs.NorsatecCoreLib
{
    public interface IcclNorsatecCoreLib
    {
        ClientLicenceDatas doGetLicenceAction_cclNorsatecLicenceUtils(NORSATEC_APPLICATION_ID _applicationId);
    }

    public class cclNorsatecCoreLib : IcclNorsatecCoreLib
    {
        public ClientLicenceDatas doGetLicenceAction_cclNorsatecLicenceUtils(NORSATEC_APPLICATION_ID _applicationId)
        {
            return new ClientLicenceDatas() { CONNECTEUR_IDS = new List<Enum_Connecteur>() };
        }
    }
}
