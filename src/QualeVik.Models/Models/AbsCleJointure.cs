/*
 * Pairs a left key and a right key string that form one join condition.
 */
namespace QualeVik.Models
{
    public class AbsCleJointure
    {
        public string LEFT_KEY { get; set; }
        public string RIGHT_KEY { get; set; }
    }

}
