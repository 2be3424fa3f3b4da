/*
 * Computes one composite image index once, when the class is first used, and keeps it.
 */
using Quest.Toad.Util;

namespace Quest.Schema.MSSQL.ComparePlugin
{
    internal static class ComparePluginServiceMSSQL
    {
        public static readonly int SourceStorageConnectionFederationMemberImageIndex = CompositeImageManager.CompositeImageIndex( 634, 162 );
    }
}
