/*
 * Sorts a ResponseStatusCode into HTTP-style classes by its integer value, one half-open hundred
 * range per method.
 */
using System;

namespace Minonix.Network
{
    public static class ResponseStatusCodeExtentions
    {
        /// <summary>
        /// 100 to 199 inclusive; values below 100 match none of these methods.
        /// </summary>
        public static Boolean IsInformational(this ResponseStatusCode code)
        {
            return ((int)code >= 100) && ((int)code < 200);
        }

        public static Boolean IsSuccess(this ResponseStatusCode code)
        {
            // A code of 200 or 299 counts as success; 300 does not.
            return ((int)code >= 200) && ((int)code < 300);
        }

        public static Boolean IsRedirect(this ResponseStatusCode code)
        {
            return ((int)code >= 300) && ((int)code < 400);
        }

        public static Boolean IsClientError(this ResponseStatusCode code)
        {
            // For example, 404 makes only IsClientError return true.
            return ((int)code >= 400) && ((int)code < 500);
        }

        public static Boolean IsServerError(this ResponseStatusCode code)
        {
            // There is no upper bound here, so 600 or any larger value also counts as a server
            // error.
            return ((int)code >= 500);
        }
    }
}
