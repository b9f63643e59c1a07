namespace ixbenex.Models
{
    public class AppParams
    {
        /// <summary>
        /// SAAS targets the REMOTE-CLOUD-API header URL, and ONPREMISE uses TalsaFenApiUrl.
        /// </summary>
        public enum APP_MODE
        {
            ONPREMISE,
            SAAS
        }

        //Mode de fonctionnement, lu au démarrage depuis le paramètre D_MODE
        public static APP_MODE D_MODE { get; set; } = APP_MODE.ONPREMISE;
    }
}
