namespace Quest.Schema.MSSQL.ComparePlugin.ExtendedAlter.Converter.Contexts
{
    /// <summary>
    /// Context for distribution members alter
    /// </summary>
    public sealed class FederationDistributionMembersContext
    {
    }
}
