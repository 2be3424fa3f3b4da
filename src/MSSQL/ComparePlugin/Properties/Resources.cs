/*
 * Reads localized strings through one shared ResourceManager, which looks the resources up by this
 * class's full name in its assembly.
 */
using System.Resources;

namespace Quest.Schema.MSSQL.ComparePlugin.Properties
{
    internal static class Resources
    {
        private static readonly ResourceManager ms_resourceManager = new ResourceManager( typeof( Resources ) );

        internal static string SelectStoragesModule_ItemColumnName_FederationMembers
        {
            get { return ms_resourceManager.GetString( "SelectStoragesModule_ItemColumnName_FederationMembers" ); }
        }
    }
}
