namespace Quest.Schema.MSSQL.ComparePlugin.ExtendedAlter.Converter.Contexts
{
    /// <summary>
    /// Context for alter of federation column list
    /// </summary>
    public sealed class FederatedColumnsContext
    {
    }
}
