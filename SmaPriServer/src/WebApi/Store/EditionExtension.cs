/*
 * Maps the Starter and Premium editions to lowercase names; any other edition falls back to its
 * enum member name.
 */
using System;

namespace SmaPri.Server.WebApi.Store
{
    public static class EditionExtension
    {
        public static String ToStringExt(this Edition e)
        {
            switch (e)
            {
                case Edition.Starter:
                    return "starter";

                case Edition.Premium:
                    return "premium";

                default:
                    return e.ToString();
            }
        }
    }
}
