/*
 * Five size options, with Custom last and None as default.
 */
namespace Battle.Enum
{
    public enum Sizes
    {
        None , Small , Medium , High , Custom
    }
}
