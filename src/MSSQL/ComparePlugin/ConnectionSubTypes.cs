/*
 * Holds one shared read-only string field whose value is the text Federation, matching the field's
 * own name.
 */
namespace Quest.Schema.MSSQL.ComparePlugin
{
    public class ConnectionSubTypes
    {
        public static readonly string Federation = "Federation";
    }
}
