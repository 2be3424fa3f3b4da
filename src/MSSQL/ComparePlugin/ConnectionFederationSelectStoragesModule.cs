/*
 * Offers the federation members of an Azure SQL connection as selectable compare storages. Allowed
 * admits only connections whose server name marks them as SQL Azure, and CreateContent wraps each
 * admitted connection in a private node content. When that content is asked for items, it queries
 * the members through SQLServerHelper and lists one item per member, tagging each item with the
 * member's connect object. GetSourceStorage later reads that tag back to open a connection to the
 * chosen member. GetNodeContentItemName returns the member's friendly name, the same value the
 * items are named with.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using Quest.Compare.Common;
using Quest.Schema.Common.ComparePlugin.Compare;
using Quest.Schema.Common.ComparePlugin.Controls;
using Quest.Schema.Common.ComparePlugin.Compare.SelectStorages;
using Quest.Schema.Common.ComparePlugin.Compare.SelectStorages.Modules;
using Quest.Schema.Common.ComparePlugin.Logic;
using Quest.Schema.Common.ComparePlugin;
using Quest.Schema.MSSQL.ComparePlugin.Properties;
using Quest.Shared.MSSQL;
using Quest.Shared.MSSQL.Helper;
using Quest.Toad.Db;
using Quest.Toad.Notification;
using Quest.Shared;
using Quest.Toad.Util;

namespace Quest.Schema.MSSQL.ComparePlugin
{
    internal sealed class ConnectionFederationSelectStoragesModule : ConnectionSelectStoragesModule
    {
        public ConnectionFederationSelectStoragesModule() : base( ProviderPlatforms.MSSQLAzure )
        {
        }

        public override string SubType
        {
            [DebuggerStepThrough]
            get { return ConnectionSubTypes.Federation; }
        }

        public override string RootName
        {
            get { return Resources.SelectStoragesModule_ItemColumnName_FederationMembers; }
        }

        public override int RootImageIndex
        {
            get { return ComparePluginServiceMSSQL.SourceStorageConnectionFederationMemberImageIndex; }
        }

        protected override bool Allowed(IConnectMediator mediator)
        {
            // The mediator is converted to SQL connection options so the server name can be
            // tested; any other connection is not offered by this module.
            var options = ConnectionControllerConcrete.ConvertMediator( mediator );
            return SQLConnOptions.IsSqlAzureByServerName( options );
        }

        protected override ConnectionNodeContent CreateContent(IConnectMediator mediator, int imageIndex, string path, Color? commonColor)
        {
            return new ConnectionFederationNodeContent( this, mediator ) { ImageIndex = imageIndex, Path = path, CommonColor = commonColor, };
        }

        protected override string GetNodeContentItemName(SourceStorage storage)
        {
            var sc = (SourceStorageConnection)storage;
            var options = (ISQLConnOptions)sc.Conn.GetConnOptions();
            return options.FederationMember.FriendlyName;
        }

        public override SourceStorage GetSourceStorage(NodeContent content, NodeContentItem item)
        {
            ConnectionControllerConcrete controller = ConnectionControllerConcrete.Instance;
            var nodeContent = (ConnectionFederationNodeContent)content;
            var member = (FederationMemberConnect)item.Tag;
            // No database name is passed here, unlike FederationSelectStoragesModule, which passes
            // its stored database name; the member tag set in GenerateItems picks the target.
            var connection = controller.GetConnection( nodeContent.Mediator, null, member );

            var result = new SourceStorageConnection{ Conn = connection };
            // The display name joins node and item, e.g. content "Conn1" and item "Member1" give
            // "Conn1, Member1".
            result.FriendlyName.Name = String.Format( "{0}, {1}", content.Name, item.Name );
            return result;
        }

        private sealed class ConnectionFederationNodeContent : ConnectionNodeContent
        {
            /// <summary>
            /// Holds the last failure text so that later non-forced calls can return it without
            /// querying the server again.
            /// </summary>
            private string m_failMessage;
            private readonly SQLConnOptions m_connOptions;

            public ConnectionFederationNodeContent(SelectStoragesModule module, IConnectMediator mediator)
                : base(module, mediator)
            {
                // The options are converted once and reused by every GenerateItems call on this
                // node.
                m_connOptions = ConnectionControllerConcrete.ConvertMediator( mediator );
            }

            protected override List<NodeContentItem> GenerateItems(out string failMessage, bool force)
            {
                // A cached failure short-circuits the query unless the caller forces a refresh,
                // which also clears the cache below.
                if( !force && !String.IsNullOrEmpty( m_failMessage ) )
                {
                    failMessage = m_failMessage;
                    return null;
                }

                m_failMessage = null;
                List<NodeContentItem> items;
                try
                {
                    ItemColumnName = Resources.SelectStoragesModule_ItemColumnName_FederationMembers;
                    // The federation name argument is null here, while FederationNodeContent
                    // passes the federation stored for its node.
                    var members = SQLServerHelper.Info.GetFederationMembers( m_connOptions,  null );
                    items = new List<NodeContentItem>();
                    foreach( var member in members )
                    {
                        var memberConnection = member.GetConnect();
                        items.Add( new NodeContentItem
                                       {
                                           Name = memberConnection.FriendlyName,
                                           ImageIndex = ComparePluginServiceMSSQL.SourceStorageConnectionFederationMemberImageIndex,
                                           Color = CommonColor,
                                           Tag = memberConnection,
                                       } );
                    }

                }
                catch( Exception ex )
                {
                    // Any failure is reported to the notification manager and its message cached,
                    // so the next non-forced call returns it without retrying.
                    NotificationManager.Exception( this, ex );
                    m_failMessage = ex.Message;
                    items = null;
                }
                failMessage = m_failMessage;
                return items;
            }
        }
    }
}
