/*
 * Pairs a value string with its display string for an option list.
 */
namespace QualeVik.Models
{
    public class AbsDataOptionItem
    {
        public string mVALUE_MEMBER { get; set; }
        public string mDISPLAY_MEMBER { get; set; }
    }
}
