/*
 * Declares a sealed class with no members, so it holds no state or behavior and cannot be
 * subclassed.
 */
namespace Quest.Schema.MSSQL.ComparePlugin.ExtendedAlter.Converter.Contexts
{
    public sealed class FederationsContext
    {
    }
}
