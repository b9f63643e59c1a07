/*
 * Flat app-token record with its GUID, token value and expiry, and two NORSATEC_APPLICATION_ID
 * values, APP_ID and FROM_APP.
 */
using norsatec_common_lib.Common.Models;
using System;

namespace ixbenex.Models
{
    public class AppTokenParams
    {
        public string GUID_TOKEN { get; set; }
        public string APP_TOKEN { get; set; }
        public DateTime DATE_EXPIRATION { get; set; }
        public NORSATEC_APPLICATION_ID APP_ID { get; set; }
        public NORSATEC_APPLICATION_ID FROM_APP { get; set; }
    }
}
