/*
 * Declares an empty class with only a parameterless constructor.
 */
namespace ixbenex.Exceptions
{
    public class CommonErrorCodes
    {
        public CommonErrorCodes()
        {
        }
    }
}
