// Stand-in for norsatec_common_lib (Common.Models): the maker's library can't be had here.
using System;

namespace norsatec_common_lib.Common.Models
{
    public enum NORSATEC_APPLICATION_ID
    {
        NORSATEC_HUB = 0,
        TALSAFEN = 1,
        NORSATEC_ANALYTICS = 2
    }

    public class Model_Alias
    {
        public string ID { get; set; }
        public string NAME { get; set; }
    }

    public class Model_AuthenticatedAccess
    {
        public string access_token { get; set; }
        public string refresh_token { get; set; }
    }

    public class Model_AppTokenParams
    {
    }

    public class Model_AppToken
    {
        public string ID { get; set; }
        public string APP_TOKEN { get; set; }
        public DateTime DATE_CREATION { get; set; }
        public DateTime DATE_EXPIRATION { get; set; }
        public NORSATEC_APPLICATION_ID APP_ID { get; set; }
        public NORSATEC_APPLICATION_ID TARGET_APP_ID { get; set; }
        public string TENANT_ID { get; set; }
        public Model_AppTokenParams APP_TOKEN_PARAMS { get; set; }
    }
}
