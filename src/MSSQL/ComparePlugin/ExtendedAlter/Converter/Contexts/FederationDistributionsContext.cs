namespace Quest.Schema.MSSQL.ComparePlugin.ExtendedAlter.Converter.Contexts
{
    /// <summary>
    /// Context for distribution alter
    /// </summary>
    public sealed class FederationDistributionsContext
    {
    }
}
