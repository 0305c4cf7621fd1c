/*
 * Lists the essence kinds, with None for no essence.
 */
namespace BeastBreaker.Shared
{
    public enum EssenceType
    {
        None,
        Explosive,
        Poison,
        Acid
    }
}
