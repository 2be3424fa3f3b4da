/*
 * Keeps a user-maintained list of Azure SQL federations, each mapped to a named connection,
 * database and federation, and shows them as tree nodes whose items are the federation's members.
 * The list is stored in federations.xml in the module's settings directory. GetNodeContents
 * reloads the list, and AddFederation and RemoveFederation rewrite the whole file after each
 * change. The nested bar controller adds Add and Remove buttons: Add shows a dialog, splits a
 * backslash path off the chosen friendly name and asks the module to store and return a new node.
 * Each FederationNodeContent resolves its connection by name when built and lists members on
 * demand in GenerateItems.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;
using DevExpress.XtraBars;
using Quest.Common.Forms.DE;
using Quest.Compare.Common;
using Quest.Schema.Common.ComparePlugin;
using Quest.Schema.Common.ComparePlugin.Compare.SelectStorages;
using Quest.Schema.Common.ComparePlugin.Compare.SelectStorages.Modules;
using Quest.Schema.Common.ComparePlugin.Controls;
using Quest.Schema.Common.ComparePlugin.Logic;
using Quest.Schema.MSSQL.ComparePlugin.Properties;
using Quest.Shared;
using Quest.Shared.Data;
using Quest.Shared.MSSQL;
using Quest.Shared.MSSQL.Helper;
using Quest.Toad.Controls;
using Quest.Toad.Db;
using Quest.Toad.Notification;
using Quest.Toad.Util;

namespace Quest.Schema.MSSQL.ComparePlugin
{
    public sealed class FederationSelectStoragesModule : SelectStoragesModule
    {
        /// <summary>
        /// Adds the Add and Remove buttons to the supplied bar and enables them according to the
        /// current node.
        /// </summary>
        private sealed class FederationSelectStoragesBarController : SelectStoragesBarController
        {
            private readonly BarButtonItem m_newFederation;
            private readonly BarButtonItem m_removeFederation;

            public FederationSelectStoragesBarController( BarCustomController controller )
            {
                m_newFederation = new BarButtonItem();
                m_newFederation.Caption = Global.GetString( GetType(), "Add...");
                m_newFederation.Hint = Global.GetString( GetType(), "Add new federation");
                m_newFederation.ImageIndex = CompositeImageManager.CompositeImageIndex( 62, 634);
                m_newFederation.Visibility = BarItemVisibility.Always;
                m_newFederation.ItemClick += OnNewFederationClicked;
                controller.AddItem( m_newFederation, true );

                m_removeFederation = new BarButtonItem();
                m_removeFederation.Caption = Global.GetString( GetType(), "Remove");
                m_removeFederation.Hint = Global.GetString( GetType(), "Remove federation from tree");
                m_removeFederation.ImageIndex = CompositeImageManager.CompositeImageIndex( 780, 634 );
                m_removeFederation.Visibility = BarItemVisibility.Always;
                m_removeFederation.ItemClick += OnRemoveFederationClicked;
                controller.AddItem( m_removeFederation, false );
            }

            protected override void ChangeCurrentInternal(NodeContentDecorator decorator)
            {
                m_newFederation.Enabled = decorator != null;
                // Add needs any current node; Remove also needs that node not to be a folder,
                // since only federation nodes carry a FederationNode to remove.
                m_removeFederation.Enabled = decorator != null && !decorator.IsFolder;
            }

            private static ContainerForm<SelectFederationControl> GetAddFederationForm()
            {
                ContainerForm<SelectFederationControl> form = new ContainerForm<SelectFederationControl>( new SelectFederationControl() );
                // The control is initialized with the connection manager before the dialog is
                // shown, so it can offer the known connections.
                form.Control.Initialize( ConnectionManager.Instance );
                form.Text = Global.GetString( typeof(SelectStoragesControl), "Map Federation" );
                form.FormBorderStyle = FormBorderStyle.FixedDialog;
                return form;
            }

            private void OnNewFederationClicked( object sender, ItemClickEventArgs e )
            {
                using( ContainerForm<SelectFederationControl> form = GetAddFederationForm() )
                {
                    if( form.ShowDialog() == DialogResult.OK )
                    {
                        string name = form.Control.FriendlyName;
                        string path = null;

                        // The text after the last backslash becomes the node name and the text
                        // before it the tree path, e.g. "Prod\Orders" gives path "Prod" and name
                        // "Orders". A name without a backslash, or with one only at index 0, is
                        // kept whole and gets a null path.
                        int index = name.LastIndexOf('\\');
                        if( index > 0 )
                        {
                            path = name.Substring(0, index);
                            name = name.Substring(index + 1);
                        }

                        // The current decorator's module is cast to this module type;
                        // AddFederation saves the entry before the node is added to the tree.
                        FederationSelectStoragesModule module = (FederationSelectStoragesModule)Decorator.Module;
                        FederationNodeContent content = module.AddFederation( name, form.Control.ConnectionName,
                        form.Control.Database, form.Control.Federation, path );
                        AddNode(content, true);
                    }
                }
            }

            /// <summary>
            /// The stored entry is removed and the file rewritten first, then the node itself is
            /// removed from the tree.
            /// </summary>
            private void OnRemoveFederationClicked( object sender, ItemClickEventArgs e )
            {
                ((FederationSelectStoragesModule)Decorator.Module).RemoveFederation( ((FederationNodeContent)Decorator.Content).Federation );
                Remove(true);
            }
        }

        #region Fields

        private const string FederationsFileName = "federations.xml";

        /// <summary>
        /// A single serializer for List&lt;FederationNode&gt; is shared by all instances, because
        /// the same type is read and written every time.
        /// </summary>
        private static readonly XmlSerializer ms_federationSerializer =
                                                    new XmlSerializer( typeof( List<FederationNode> ) );

        /// <summary>
        /// Replaced wholesale by each LoadFederations call, so nodes created earlier hold
        /// FederationNode objects from an earlier load.
        /// </summary>
        private List<FederationNode> m_federations;
        private readonly int m_nodeContentImageIndex = CompositeImageManager.CompositeImageIndex( 634 );

        #endregion
        #region Constructors & Destructor

        public FederationSelectStoragesModule()
        {
            m_federations = new List<FederationNode>();
        }

        #endregion
        #region Properties

        public override ProviderPlatforms Platform
        {
            get { return ProviderPlatforms.MSSQLAzure; }
        }

        public override Quest.Compare.Common.StorageType Type
        {
            get { return StorageType.DATABASE; }
        }

        public override string SubType
        {
            [DebuggerStepThrough]
            get { return ConnectionSubTypes.Federation; }
        }

        public override string RootName
        {
            get { return Global.GetString( GetType(), "Sharding federations" ); }
        }

        public override int RootImageIndex
        {
            get { return CompositeImageManager.CompositeImageIndex( 622, 162 ); }
        }

        public override string SaveDirectoryName
        {
            get { return "Federations"; }
        }

        /// <summary>
        /// Resolves to federations.xml inside the module's settings directory; both load and save
        /// use this path.
        /// </summary>
        private string FederationsFilePath
        {
            get { return Path.Combine(SettingsDirectory, FederationsFileName); }
        }

        #endregion
        #region Methods

        /// <summary>
        /// Builds the member item name, e.g. distribution "cid" with script value "100" gives "cid
        /// = 100". GenerateItems, SelectItem and GetNodeContentItemName all use this method, so
        /// their names agree.
        /// </summary>
        public static string GetItemName(FederationMemberConnect memberConnect)
        {
            return $"{memberConnect.DistributionName} = {memberConnect.ScriptValue}";
        }

        /// <summary>
        /// Because this is an iterator, the file is reloaded only when enumeration starts, and each
        /// enumeration reloads it again.
        /// </summary>
        public override IEnumerable<NodeContent> GetNodeContents()
        {
            LoadFederations();
            foreach (FederationNode federation in m_federations)
                yield return CreateNodeContent( federation );
        }

        /// <summary>
        /// Returns true only if the storage's connection name (ExtraName), database and federation
        /// all match this node and a non-empty member name can be built; that member item is then
        /// checked with the storage's alias and color.
        /// </summary>
        public override bool SelectItem(NodeContent content, SourceStorage storage, int index, bool isSource, bool focused)
        {
            FederationNodeContent node = content as FederationNodeContent;
            SourceStorageConnection specificStorage = storage as SourceStorageConnection;
            if( node == null || specificStorage == null )
                return false;

            var options = (SQLConnOptions)specificStorage.Conn.GetConnOptions();
            if( (node.Federation.ConnectionName == options.ExtraName) &&
                (node.Federation.DatabaseName == options.Database) &&
                (node.Federation.FederationName == options.FederationMember.FederationName) )
            {
                string itemName = GetItemName( options.FederationMember );
                if( !string.IsNullOrEmpty( itemName ) )
                {
                    node.CheckNode( itemName, index, isSource, focused, specificStorage.Alias, specificStorage.FriendlyName.Color );
                    return true;
                }
            }
            return false;
        }

        public override SourceStorage GetSourceStorage(NodeContent content, NodeContentItem item)
        {
            FederationNodeContent node = (FederationNodeContent)content;
            // Unlike ConnectionFederationSelectStoragesModule, the node's stored database name is
            // passed along with the member connect object taken from the item tag.
            IScriptRunner connection = ConnectionControllerConcrete.Instance.GetConnection( node.Mediator, node.Federation.DatabaseName,
                                                                                     (FederationMemberConnect)item.Tag );

            var result = new SourceStorageConnection{ Conn = connection };
            result.FriendlyName.Name = String.Format( "{0}, {1}", content.Name, item.Name );
            return result;
        }

        protected override string GetSaveFormattingKey(SourceStorage storage)
        {
            var connection = (SourceStorageConnection)storage;
            // The save key for a storage is its connection's friendly name.
            return connection.Conn.FriendlyName;
        }

        protected override string GetNodeContentItemName(SourceStorage storage)
        {
            var sc = (SourceStorageConnection)storage;
            var options = (SQLConnOptions)sc.Conn.GetConnOptions();
            return GetItemName( options.FederationMember );
        }
        protected override string GetSaveFormattingKey(NodeContent content)
        {
            FederationNodeContent node = (FederationNodeContent)content;
            // The key joins tree path and name, e.g. "Prod|Orders"; a null path concatenates as
            // empty, giving "|Orders".
            return node.Federation.InTreePath + @"|" + node.Federation.Name;
        }

        /// <summary>
        /// The new entry is appended and the whole list saved at once; no check is made for an
        /// existing entry with the same values.
        /// </summary>
        public FederationNodeContent AddFederation(string name, string connectionName, string databaseName, string federationName, string inTreePath)
        {
            FederationNode value = new FederationNode{ Name = name, ConnectionName = connectionName, DatabaseName = databaseName,
                                                       FederationName = federationName, InTreePath = inTreePath };
            m_federations.Add( value );
            SaveFederations();
            return CreateNodeContent( value );
        }

        private void RemoveFederation(FederationNode value)
        {
            // FederationNode does not override Equals, so the list matches by reference and
            // removes only the very instance it holds; the file is rewritten either way.
            m_federations.Remove( value );
            SaveFederations();
        }

        public override SelectStoragesBarController GenerateBarController(BarCustomController controller)
        {
            return new FederationSelectStoragesBarController( controller );
        }

        private FederationNodeContent CreateNodeContent(FederationNode value)
        {
            return new FederationNodeContent( this, value ) { ImageIndex = m_nodeContentImageIndex, };
        }

        private void LoadFederations()
        {
            // A missing file yields an empty list instead of an error.
            if( !File.Exists( FederationsFilePath ) )
                m_federations = new List<FederationNode>();
            else
                using( FileStream fs = File.OpenRead( FederationsFilePath ) )
                    m_federations = (List<FederationNode>)ms_federationSerializer.Deserialize( fs );
        }

        private void SaveFederations()
        {
            // FileMode.Create truncates any existing file, so the file always holds exactly the
            // current in-memory list.
            using( FileStream fs = new FileStream( FederationsFilePath, FileMode.Create ) )
                ms_federationSerializer.Serialize( fs, m_federations );
        }

        #endregion
    }

    /// <summary>
    /// XmlSerializer writes each property as an attribute of its list element.
    /// </summary>
    [Serializable]
    public sealed class FederationNode
    {
        [XmlAttribute]
        public string Name { get; set; }
        [XmlAttribute]
        public string ConnectionName { get; set; }
        [XmlAttribute]
        public string DatabaseName { get; set; }
        [XmlAttribute]
        public string FederationName { get; set; }
        [XmlAttribute]
        public string InTreePath { get; set; }

        public override string ToString()
        {
            return $"Name: {Name}, Connection: {ConnectionName}";
        }
    }

    public sealed class FederationNodeContent : NodeContent
    {
        #region Fields

        private string m_failMessage;

        #endregion
        #region Constructors & Destructor

        public FederationNodeContent(SelectStoragesModule module, FederationNode federation) : base(module)
        {
            Federation = federation;
            Name = federation.Name;
            Path = Federation.InTreePath;
            // The connection is looked up by name among the available connections; if none
            // matches, Mediator stays null and GenerateItems reports it.
            Mediator = ConnectionControllerConcrete.Instance.GetAvailableConnections().FirstOrDefault(
                mediator => mediator.Name == Federation.ConnectionName);
        }

        #endregion
        #region Properties

        public FederationNode Federation
        {
            get;
            private set;
        }

        public IConnectMediator Mediator
        {
            get;
            private set;
        }

        #endregion
        #region Methods

        protected override List<NodeContentItem> GenerateItems(out string failMessage, bool force)
        {
            // This check runs before the cached failure, so a missing connection is reported on
            // every call, forced or not.
            if( Mediator == null )
            {
                failMessage = Global.GetString( GetType(), "Connection '{0}' not found", Federation.ConnectionName );
                return null;
            }

            var options = ConnectionControllerConcrete.ConvertMediator( Mediator );
            // The node's stored database replaces the one in the converted options before the
            // members are queried.
            options.Database = Federation.DatabaseName;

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
                // Only members of the federation named in this node are requested.
                var members = SQLServerHelper.Info.GetFederationMembers( options, Federation.FederationName );
                items = new List<NodeContentItem>();
                foreach( var member in members )
                {
                    var memberConnection = member.GetConnect();
                    items.Add( new NodeContentItem
                                   {
                                       Name = FederationSelectStoragesModule.GetItemName(memberConnection),
                                       ImageIndex = ComparePluginServiceMSSQL.SourceStorageConnectionFederationMemberImageIndex,
                                       Color = CommonColor,
                                       Tag = memberConnection,
                                   } );
                }

            }
            catch( SqlConnectionException ex )
            {
                // Connection and SQL errors only cache their message; only the general case below
                // also notifies the user.
                m_failMessage = ex.Message;
                items = null;
            }
            catch( SqlException ex )
            {
                m_failMessage = ex.Message;
                items = null;
            }
            catch( Exception ex )
            {
                NotificationManager.Exception( this, ex );
                m_failMessage = ex.Message;
                items = null;
            }
            failMessage = m_failMessage;
            return items;
        }

        #endregion
    }
}
