/*
 * Product editions with fixed codes: Starter is 1000, Premium 2000.
 */
namespace SmaPri.Server.WebApi.Store
{
    public enum Edition
    {
        Starter = 1000,
        Premium = 2000,
    }
}
