/*
 * A WinForms user control that lets the user pick a SQL Azure connection, a database on it and a
 * federation in that database, and then edit a display name built from those three. Initialize
 * subscribes to the connection manager's Changed event and fills the connection list with Azure
 * connections only. Choosing a connection runs updateDetails, which caches its options in m_conn
 * and shows its server, login and database. The database and federation lists are queried through
 * m_conn on their first popup or when their refresh button is clicked. Changing the database
 * empties the federation list, and changing the federation rebuilds the name. OK and Cancel set
 * DialogResult and raise Closing, and OnClosing(CancelEventArgs) then blocks an OK close while any
 * of the four values is empty.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Quest.Schema.Common.ComparePlugin;
using Quest.Shared.Data;
using Quest.Shared.MSSQL;
using Quest.Shared.MSSQL.Helper;
using Quest.Toad.Controls;
using Quest.Toad.Db;
using Quest.Toad.Plugin;
using Quest.Toad.Util;

namespace Quest.Schema.Common.ComparePlugin.Controls
{
	internal sealed class SelectFederationControl : Quest.Toad.Controls.BaseUserControl, ISupportClosingDialogResultControl, Quest.Toad.Gui.StickerWindow.ISupportClosingControl
	{
		#region Types.ConnRecord

		/// <summary>
		/// Pairs a connection's options with the mediator it came from. The mediator is null for
		/// entries that SetConnection creates itself.
		/// </summary>
		private sealed class ConnRecord
		{
			public ConnRecord(IConnOptions conn, IConnectMediator mediator)
			{
				Conn = conn;
				Mediator = mediator;
			}

			public IConnOptions Conn { get; set; }
			public IConnectMediator Mediator { get; set; }
		}

		#endregion

		/// <summary>
		/// Raised by the OK and Cancel handlers with a new CancelEventArgs whose Cancel flag is
		/// never read back. Validation is done in OnClosing(CancelEventArgs) instead.
		/// </summary>
		public event EventHandler<System.ComponentModel.CancelEventArgs> Closing;
		private ConnectionManager m_connectionManager;
		/// <summary>
		/// Options of the connection last shown by updateDetails. ConnectionName reads from it, the
		/// database and federation queries run against it, and cbDBList_EditValueChanged writes the
		/// chosen database back into it.
		/// </summary>
		private SQLConnOptions m_conn;

		private DevExpress.XtraEditors.ImageComboBoxEdit cbConnectionList;
		private DevExpress.XtraEditors.ComboBoxEdit cbFederationList;
		private DevExpress.XtraEditors.LabelControl federationLabel;
		private DevExpress.XtraEditors.ComboBoxEdit cbDBList;
		private DevExpress.XtraEditors.LabelControl labelDB;
		private DevExpress.XtraEditors.TextEdit tbName;
		private DevExpress.XtraEditors.LabelControl labelCaption;
		private DevExpress.XtraEditors.PanelControl panelButtons;
		private DevExpress.XtraEditors.SimpleButton btnCancel;
		private DevExpress.XtraEditors.SimpleButton btnOk;
		private DevExpress.XtraTab.XtraTabControl xtraTabControl;
		private DevExpress.XtraTab.XtraTabPage xtraTabPageLogin;
		private DevExpress.XtraEditors.LabelControl labelLogin;
		private DevExpress.XtraEditors.LabelControl labelServerName;
		private DevExpress.XtraEditors.TextEdit tbLogin;
		private DevExpress.XtraEditors.TextEdit tbServerName;
		private DevExpress.XtraEditors.LabelControl labelConnection;

		#region events.Defined

		private void OnClosing()
		{
			if (!ReferenceEquals(Closing, null))
			{
				Closing(this, new System.ComponentModel.CancelEventArgs());
			}
		}

		#endregion




		#region ctor's

		public SelectFederationControl()
		{
			InitializeComponent();

			// The second button gets an add-connection image. cbConnectionList_ButtonClick reacts
			// only to buttons of Glyph kind.
			cbConnectionList.Properties.Buttons[1].Image = Images.GetGlobalImage((int)Images.ConnectionStatus.Connection, (int)Images.Action.Add);
			cbConnectionList.Properties.Items.Clear();
			cbConnectionList.Properties.SmallImages = GlobalComponent.Instance.ImageList;
			cbConnectionList.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
			// Wired here rather than in InitializeComponent. refreshConnections unhooks it while
			// it rebuilds the items.
			cbConnectionList.SelectedIndexChanged += cbConnectionList_SelectedIndexChanged;
			// The second button of each list gets the refresh image. Their ButtonClick handlers
			// reload the list only for Glyph buttons.
			DevExpress.XtraEditors.Controls.EditorButton btnRefreshDB = cbDBList.Properties.Buttons[1];
			DevExpress.XtraEditors.Controls.EditorButton btnRefreshFed = cbFederationList.Properties.Buttons[1];
			Image image = Images.GetGlobalImage((int)Images.Action.Refresh);
			btnRefreshFed.Image = image;
			btnRefreshDB.Image = image;
		}
		#endregion

		#region Base.Prop

		public DialogResult DialogResult { get; private set; }

		#endregion

		#region Prop.Defined

		/// <summary>
		/// Null until a connection has been shown. After that it is the ExtraName of the cached
		/// options.
		/// </summary>
		public string ConnectionName
		{
			get
			{
				if (m_conn == null)
				{
					return null;
				}
				return m_conn.ExtraName;
			}
		}

		/// <summary>
		/// The setter goes through EditValue, so cbDBList_EditValueChanged copies the value into
		/// m_conn and clears the federation.
		/// </summary>
		public string Database
		{
			get
			{
				if (cbDBList.EditValue == null)
				{
					return null;
				}
				return cbDBList.EditValue.ToString();
			}
			set
			{
				cbDBList.EditValue = value;
			}
		}
		public string Federation
		{
			get
			{
				if (cbFederationList.EditValue == null)
				{
					return null;
				}
				return cbFederationList.EditValue.ToString();
			}

		}
		public string FriendlyName
		{
			get
			{
				return tbName.Text;
			}
			private set
			{
				tbName.Text = value;
			}
		}

		#endregion

		#region Initialize

		/// <summary>
		/// Must run before the handlers that use m_connectionManager. Calling it again detaches the
		/// previous manager first. The direct handler call fills the list at once, and outside
		/// design mode the plugin's current connection is then preselected.
		/// </summary>
		public void Initialize(ConnectionManager manager)
		{
			if (ReferenceEquals(manager, null))
			{
				throw new ArgumentNullException("manager");
			}
			if (!ReferenceEquals(m_connectionManager, null))
			{
				m_connectionManager.Changed -= ConnectionManager_Changed;
			}
			m_connectionManager = manager;
			m_connectionManager.Changed += ConnectionManager_Changed;
			ConnectionManager_Changed(m_connectionManager, EventArgs.Empty);
			if (!Plugin.InDesignMode && Plugin.CurrentConnection != null)
			{
				IConnOptions conn = m_connectionManager.Convert(Plugin.CurrentConnection.ConnectOptions);
				SetConnection(conn);
			}
		}

		/// <summary>
		/// An item that IsEquals the connection wins and ends the search. Otherwise the first
		/// IsLike item is used. For items [P, Q, R] where Q and R are alike and R is equal, R is
		/// selected; if nothing is equal, Q is. With no match at all, an Azure connection is cloned
		/// and added as a new item.
		/// </summary>
		public void SetConnection(IConnOptions connection)
		{
			DevExpress.XtraEditors.Controls.ImageComboBoxItem oldItem = null;
			DevExpress.XtraEditors.Controls.ImageComboBoxItem sameServerItem = null;
			if (connection != null)
			{
				foreach (DevExpress.XtraEditors.Controls.ImageComboBoxItem item in cbConnectionList.Properties.Items)
				{
					ConnRecord record = (ConnRecord)item.Value;

					if (m_connectionManager.IsEquals(connection, record.Conn))
					{
						oldItem = item;
						break;
					}
					if (m_connectionManager.IsLike(connection, record.Conn) && ReferenceEquals(sameServerItem, null))
					{
						sameServerItem = item;
					}
				}

				if (ReferenceEquals(oldItem, null))
				{
					oldItem = sameServerItem;
				}

				if (ReferenceEquals(oldItem, null) && IsAzure((SQLConnOptions)connection))
				{
					IConnOptions conn = connection.Clone();
					conn.GenerateFriendlyName();
					oldItem = new DevExpress.XtraEditors.Controls.ImageComboBoxItem(conn.GenerateFriendlyName(), new ConnRecord(conn, null), m_connectionManager.GetImageIndex(conn));
					cbConnectionList.Properties.Items.Add(oldItem);
				}
			}

			// The selection may become null here. updateDetails still shows the connection that
			// was passed in.
			cbConnectionList.SelectedItem = oldItem;
			updateDetails(connection);
		}
		#endregion

		#region Events

		/// <summary>
		/// Only OK closes are checked. All four checks run, and each empty value sets Cancel and
		/// takes the focus. When several are empty, the last one in the order connection, database,
		/// federation, name keeps the focus.
		/// </summary>
		public void OnClosing(System.ComponentModel.CancelEventArgs e)
		{
			if (DialogResult != DialogResult.OK)
			{
				return;
			}
			if (string.IsNullOrEmpty(ConnectionName))
			{
				cbConnectionList.Focus();
				e.Cancel = true;
			}
			if (string.IsNullOrEmpty(Database))
			{
				cbDBList.Focus();
				e.Cancel = true;
			}
			if (string.IsNullOrEmpty(Federation))
			{
				cbFederationList.Focus();
				e.Cancel = true;
			}
			if (string.IsNullOrEmpty(FriendlyName))
			{
				tbName.Focus();
				e.Cancel = true;
			}
		}

		#endregion

		#region Private.Functions

		/// <summary>
		/// For null, it disables the login tab and the name box and clears the shown values.
		/// Otherwise it caches the options and empties both lists, so the next popup queries again,
		/// because QueryPopUp only fills an empty list. It shows the login, or a localized
		/// Windows-authentication text, and sets Database, which in turn clears the federation.
		/// </summary>
		private void updateDetails(IConnOptions conn)
		{
			if (conn == null)
			{
				xtraTabPageLogin.Enabled = false;
				tbName.Enabled = false;
				tbServerName.EditValue = null;
				tbLogin.EditValue = null;
				Database = null;
				cbFederationList.EditValue = null;
				base.Name = null;
			}
			else
			{
				xtraTabPageLogin.Enabled = true;
				tbName.Enabled = true;
				m_conn = (SQLConnOptions)conn;
				cbDBList.Properties.Items.Clear();
				cbFederationList.Properties.Items.Clear();

				tbServerName.EditValue = m_conn.Server;
				tbLogin.EditValue = m_conn.WinAuth ? Global.GetString(typeof(SelectFederationControl), "<Windows authorization>") : m_conn.Login;
				Database = m_conn.Database;
			}
		}

		/// <summary>
		/// Rebuilds the list from the manager's mediators and keeps only Azure servers. It then
		/// reselects the item whose description matches the one selected before.
		/// </summary>
		private void refreshConnections()
		{
			if (Plugin.InDesignMode)
			{
				return;
			}

			string description = null;
			DevExpress.XtraEditors.Controls.ImageComboBoxItem prevItem = (DevExpress.XtraEditors.Controls.ImageComboBoxItem)cbConnectionList.SelectedItem;
			if (!ReferenceEquals(prevItem, null))
			{
				description = prevItem.Description;
			}

			DevExpress.XtraEditors.Controls.ImageComboBoxItem selectedItem = null;

			// Unhooked so that clearing and refilling the items does not call updateDetails. The
			// finally block rewires the handler even if the enumeration throws.
			cbConnectionList.SelectedIndexChanged -= cbConnectionList_SelectedIndexChanged;
			try
			{
				cbConnectionList.Properties.Items.Clear();
				
				foreach (IConnectMediator mediator in m_connectionManager.GetConnectMediators())
				{
					SQLConnOptions conn = (SQLConnOptions)m_connectionManager.Convert(mediator);
					if (IsAzure(conn))
					{
						DevExpress.XtraEditors.Controls.ImageComboBoxItem newItem =
							new DevExpress.XtraEditors.Controls.ImageComboBoxItem(conn.GenerateFriendlyName(), new ConnRecord(conn, mediator), m_connectionManager.GetImageIndex(conn));

						cbConnectionList.Properties.Items.Add(newItem);
						if (newItem.Description == description)
						{
							selectedItem = newItem;
						}
					}
				}
			}
			finally
			{
				cbConnectionList.SelectedIndexChanged += cbConnectionList_SelectedIndexChanged;
			}
			// Runs after the handler is rewired, so a reselected item refreshes the details. If
			// the earlier description is gone, nothing is selected here.
			if (!ReferenceEquals(selectedItem, null))
			{
				cbConnectionList.SelectedItem = selectedItem;
			}
		}
		private static bool IsAzure(SQLConnOptions conn)
		{
			return SQLConnOptions.IsSqlAzureByServerName(conn);
		}

		/// <summary>
		/// Remembers the selected name, empties the list, and restores the selection only if the
		/// server still lists that name. For example, "Sales" stays selected when the result
		/// contains Sales; otherwise no item is selected here.
		/// </summary>
		private void refreshDatabases()
		{
			var dbName = (string)cbDBList.SelectedItem;
			string prevItem = null;
			cbDBList.Properties.Items.Clear();
			// Skips the query when there is no connection or server, or when SQL authentication has
			// no login. The list is left empty in that case.
			if (m_conn == null || string.IsNullOrEmpty(m_conn.Server) || (!m_conn.WinAuth && string.IsNullOrEmpty(m_conn.Login)))
			{
				return;
			}
			string errMessage;
			// A failed connection check shows the error and leaves the list empty.
			if (!SQLConnOptions.CheckConnection(m_conn, out errMessage))
			{
				Messages.ShowError(errMessage);
				return;
			}

			foreach (var dbInfo in SQLServerHelper.Info.GetDatabaseInfos(m_conn))
			{
				cbDBList.Properties.Items.Add(dbInfo.Name);
				if (string.Equals(dbName, dbInfo.Name))
				{
					prevItem = dbName;
				}
			}

			if (!string.IsNullOrEmpty(prevItem))
			{
				cbDBList.SelectedItem = prevItem;
			}
		}

		/// <summary>
		/// Same pattern as refreshDatabases, using GetFederations. m_conn carries the chosen
		/// database, because cbDBList_EditValueChanged writes it there.
		/// </summary>
		private void refreshFederations()
		{
			var federationName = (string)cbFederationList.SelectedItem;
			string prevItem = null;
			cbFederationList.Properties.Items.Clear();
			if (m_conn == null || string.IsNullOrEmpty(m_conn.Server) || (!m_conn.WinAuth && string.IsNullOrEmpty(m_conn.Login)))
			{
				return;
			}
			string errMessage;
			if (!SQLConnOptions.CheckConnection(m_conn, out errMessage))
			{
				Messages.ShowError(errMessage);
				return;
			}

			foreach (string federation in SQLServerHelper.Info.GetFederations(m_conn))
			{
				cbFederationList.Properties.Items.Add(federation);
				if (string.Equals(federationName, federation))
				{
					prevItem = federationName;
				}
			}

			if (!string.IsNullOrEmpty(prevItem))
			{
				cbFederationList.SelectedItem = prevItem;
			}
		}

		#endregion

		#region cbConnectionList_

		/// <summary>
		/// No selection clears the details. Otherwise the options stored in the item's ConnRecord
		/// are shown.
		/// </summary>
		private void cbConnectionList_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (ReferenceEquals(cbConnectionList.SelectedItem, null))
			{
				updateDetails(null);
			}
			else
			{
				ConnRecord record = (ConnRecord)((DevExpress.XtraEditors.Controls.ImageComboBoxItem)cbConnectionList.SelectedItem).Value;
				updateDetails(record.Conn);
			}
		}

		#endregion
		#region ConnectionManager_

		private void ConnectionManager_Changed(object sender, EventArgs e)
		{
			refreshConnections();
		}

		#endregion

		#region Page: login

		#region xtraTabPageLogin_

		#region btnRefreshServers_

		/// <summary>
		/// Opens the manager's add-connection flow. A null result is ignored. Otherwise
		/// SetConnection selects the new connection, adding it if it is an Azure connection that is
		/// not yet listed.
		/// </summary>
		private void cbConnectionList_ButtonClick(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
		{
			if (e.Button.Kind != DevExpress.XtraEditors.Controls.ButtonPredefines.Glyph)
			{
				return;
			}
			IConnOptions conn = m_connectionManager.AddConnection();
			if (!ReferenceEquals(conn, null))
			{
				SetConnection(conn);
			}
		}

		#endregion

		#endregion
		#region cbDBList_

		/// <summary>
		/// Queries only when the list is empty, so the server is asked once per connection or
		/// database until the list is cleared. The refresh button always queries.
		/// </summary>
		private void cbDBList_QueryPopUp(object sender, System.ComponentModel.CancelEventArgs e)
		{
			if (cbDBList.Properties.Items.Count > 0)
			{
				return;
			}
			refreshDatabases();
		}

		private void cbDBList_ButtonClick(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
		{
			if (e.Button.Kind != DevExpress.XtraEditors.Controls.ButtonPredefines.Glyph)
			{
				return;
			}
			refreshDatabases();
		}

		/// <summary>
		/// Federations belong to the previous database, so they are cleared. Nulling EditValue also
		/// triggers cbFederationList_EditValueChanged, which clears the friendly name.
		/// </summary>
		private void cbDBList_EditValueChanged(object sender, EventArgs e)
		{
			if (m_conn != null)
			{
				m_conn.Database = Database;
			}

			cbFederationList.EditValue = null;
			cbFederationList.Properties.Items.Clear();
		}
		#endregion // cbDBList
		#region cbFederationList_

		private void cbFederationList_QueryPopUp(object sender, System.ComponentModel.CancelEventArgs e)
		{
			if (cbFederationList.Properties.Items.Count > 0)
			{
				return;
			}
			refreshFederations();
		}

		private void cbFederationList_ButtonClick(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
		{
			if (e.Button.Kind != DevExpress.XtraEditors.Controls.ButtonPredefines.Glyph)
			{
				return;
			}
			refreshFederations();
		}

		/// <summary>
		/// Builds the default display name as "connection\database, federation". Backslashes inside
		/// each part become spaces, so the only backslash is the separator. For example, connection
		/// "srv\x", database "Sales" and federation "F1" give "srv x\Sales, F1". An empty
		/// federation clears the name; a missing connection or database leaves its part empty.
		/// </summary>
		private void cbFederationList_EditValueChanged(object sender, EventArgs e)
		{
			FriendlyName = string.IsNullOrEmpty(Federation) ?
				null :
				string.Format("{0}\\{1}, {2}", (ConnectionName ?? string.Empty).Replace('\\', ' '), (Database ?? string.Empty).Replace('\\', ' '), Federation.Replace('\\',' '));
		}
		#endregion // cbFederationList

		#endregion

		#region buttonOK_

		/// <summary>
		/// DialogResult is set before Closing is raised, so OnClosing sees OK and validates.
		/// </summary>
		private void buttonOK_Click(object sender, EventArgs e)
		{
			DialogResult = System.Windows.Forms.DialogResult.OK;
			OnClosing();
		}

		#endregion

		#region buttonCancel_

		private void buttonCancel_Click(object sender, EventArgs e)
		{
			DialogResult = System.Windows.Forms.DialogResult.Cancel;
			OnClosing();
		}

		#endregion

		#region Component Designer generated code

		/// <summary>
		/// Only forwards to the base implementation.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);
		}

		/// <summary>
		/// Creates the child controls, applies localized resources (layout, text and the kind of
		/// each editor button) and wires the button, popup and value-change handlers.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SelectFederationControl));
			this.cbConnectionList = new DevExpress.XtraEditors.ImageComboBoxEdit();
			this.tbName = new DevExpress.XtraEditors.TextEdit();
			this.labelCaption = new DevExpress.XtraEditors.LabelControl();
			this.cbFederationList = new DevExpress.XtraEditors.ComboBoxEdit();
			this.federationLabel = new DevExpress.XtraEditors.LabelControl();
			this.cbDBList = new DevExpress.XtraEditors.ComboBoxEdit();
			this.labelDB = new DevExpress.XtraEditors.LabelControl();
			this.panelButtons = new DevExpress.XtraEditors.PanelControl();
			this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
			this.btnOk = new DevExpress.XtraEditors.SimpleButton();
			this.xtraTabControl = new DevExpress.XtraTab.XtraTabControl();
			this.xtraTabPageLogin = new DevExpress.XtraTab.XtraTabPage();
			this.tbServerName = new DevExpress.XtraEditors.TextEdit();
			this.tbLogin = new DevExpress.XtraEditors.TextEdit();
			this.labelServerName = new DevExpress.XtraEditors.LabelControl();
			this.labelLogin = new DevExpress.XtraEditors.LabelControl();
			this.labelConnection = new DevExpress.XtraEditors.LabelControl();
			((System.ComponentModel.ISupportInitialize)(this.cbConnectionList.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.tbName.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.cbFederationList.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.cbDBList.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.panelButtons)).BeginInit();
			this.panelButtons.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.xtraTabControl)).BeginInit();
			this.xtraTabControl.SuspendLayout();
			this.xtraTabPageLogin.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.tbServerName.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.tbLogin.Properties)).BeginInit();
			this.SuspendLayout();
			// 
			// cbConnectionList
			// 
			resources.ApplyResources(this.cbConnectionList, "cbConnectionList");
			this.helpTopicProvider.SetHelpFile(this.cbConnectionList, "");
			this.helpTopicProvider.SetHelpTopic(this.cbConnectionList, "");
			this.cbConnectionList.Name = "cbConnectionList";
			this.cbConnectionList.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
			new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("cbConnectionList.Properties.Buttons")))),
			new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("cbConnectionList.Properties.Buttons1"))))});
			this.cbConnectionList.Properties.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Style3D;
			this.cbConnectionList.Properties.NullText = resources.GetString("cbConnectionList.Properties.NullText");
			this.cbConnectionList.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.cbConnectionList_ButtonClick);
			// 
			// tbName
			// 
			resources.ApplyResources(this.tbName, "tbName");
			this.helpTopicProvider.SetHelpFile(this.tbName, "");
			this.helpTopicProvider.SetHelpTopic(this.tbName, "");
			this.tbName.Name = "tbName";
			// 
			// labelCaption
			// 
			this.helpTopicProvider.SetHelpFile(this.labelCaption, "");
			this.helpTopicProvider.SetHelpTopic(this.labelCaption, "");
			resources.ApplyResources(this.labelCaption, "labelCaption");
			this.labelCaption.Name = "labelCaption";
			// 
			// cbFederationList
			// 
			resources.ApplyResources(this.cbFederationList, "cbFederationList");
			this.helpTopicProvider.SetHelpFile(this.cbFederationList, "");
			this.helpTopicProvider.SetHelpTopic(this.cbFederationList, "");
			this.cbFederationList.Name = "cbFederationList";
			this.cbFederationList.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
			new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("cbFederationList.Properties.Buttons")))),
			new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("cbFederationList.Properties.Buttons1"))))});
			this.cbFederationList.Properties.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Style3D;
			this.cbFederationList.QueryPopUp += new System.ComponentModel.CancelEventHandler(this.cbFederationList_QueryPopUp);
			this.cbFederationList.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.cbFederationList_ButtonClick);
			this.cbFederationList.EditValueChanged += new System.EventHandler(this.cbFederationList_EditValueChanged);
			// 
			// federationLabel
			// 
			this.helpTopicProvider.SetHelpFile(this.federationLabel, "");
			this.helpTopicProvider.SetHelpTopic(this.federationLabel, "");
			resources.ApplyResources(this.federationLabel, "federationLabel");
			this.federationLabel.Name = "federationLabel";
			// 
			// cbDBList
			// 
			resources.ApplyResources(this.cbDBList, "cbDBList");
			this.helpTopicProvider.SetHelpFile(this.cbDBList, "");
			this.helpTopicProvider.SetHelpTopic(this.cbDBList, "");
			this.cbDBList.Name = "cbDBList";
			this.cbDBList.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
			new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("cbDBList.Properties.Buttons")))),
			new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("cbDBList.Properties.Buttons1"))))});
			this.cbDBList.Properties.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Style3D;
			this.cbDBList.QueryPopUp += new System.ComponentModel.CancelEventHandler(this.cbDBList_QueryPopUp);
			this.cbDBList.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.cbDBList_ButtonClick);
			this.cbDBList.EditValueChanged += new System.EventHandler(this.cbDBList_EditValueChanged);
			// 
			// labelDB
			// 
			this.helpTopicProvider.SetHelpFile(this.labelDB, "");
			this.helpTopicProvider.SetHelpTopic(this.labelDB, "");
			resources.ApplyResources(this.labelDB, "labelDB");
			this.labelDB.Name = "labelDB";
			// 
			// panelButtons
			// 
			this.panelButtons.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
			this.panelButtons.Controls.Add(this.btnCancel);
			this.panelButtons.Controls.Add(this.btnOk);
			resources.ApplyResources(this.panelButtons, "panelButtons");
			this.helpTopicProvider.SetHelpFile(this.panelButtons, "");
			this.helpTopicProvider.SetHelpTopic(this.panelButtons, "");
			this.panelButtons.Name = "panelButtons";
			// 
			// btnCancel
			// 
			resources.ApplyResources(this.btnCancel, "btnCancel");
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.helpTopicProvider.SetHelpFile(this.btnCancel, "");
			this.helpTopicProvider.SetHelpTopic(this.btnCancel, "");
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Click += new System.EventHandler(this.buttonCancel_Click);
			// 
			// btnOk
			// 
			resources.ApplyResources(this.btnOk, "btnOk");
			this.btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.helpTopicProvider.SetHelpFile(this.btnOk, "");
			this.helpTopicProvider.SetHelpTopic(this.btnOk, "");
			this.btnOk.Name = "btnOk";
			this.btnOk.Click += new System.EventHandler(this.buttonOK_Click);
			// 
			// xtraTabControl
			// 
			resources.ApplyResources(this.xtraTabControl, "xtraTabControl");
			this.helpTopicProvider.SetHelpFile(this.xtraTabControl, "");
			this.helpTopicProvider.SetHelpTopic(this.xtraTabControl, "");
			this.xtraTabControl.Name = "xtraTabControl";
			this.xtraTabControl.SelectedTabPage = this.xtraTabPageLogin;
			this.xtraTabControl.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] {
			this.xtraTabPageLogin});
			// 
			// xtraTabPageLogin
			// 
			this.xtraTabPageLogin.Controls.Add(this.labelLogin);
			this.xtraTabPageLogin.Controls.Add(this.labelServerName);
			this.xtraTabPageLogin.Controls.Add(this.tbLogin);
			this.xtraTabPageLogin.Controls.Add(this.tbServerName);
			this.xtraTabPageLogin.Controls.Add(this.labelDB);
			this.xtraTabPageLogin.Controls.Add(this.cbDBList);
			this.xtraTabPageLogin.Controls.Add(this.federationLabel);
			this.xtraTabPageLogin.Controls.Add(this.cbFederationList);
			this.helpTopicProvider.SetHelpFile(this.xtraTabPageLogin, "");
			this.helpTopicProvider.SetHelpTopic(this.xtraTabPageLogin, "");
			this.xtraTabPageLogin.Name = "xtraTabPageLogin";
			resources.ApplyResources(this.xtraTabPageLogin, "xtraTabPageLogin");
			// 
			// tbServerName
			// 
			resources.ApplyResources(this.tbServerName, "tbServerName");
			this.helpTopicProvider.SetHelpFile(this.tbServerName, "");
			this.helpTopicProvider.SetHelpTopic(this.tbServerName, "");
			this.tbServerName.Name = "tbServerName";
			// 
			// tbLogin
			// 
			resources.ApplyResources(this.tbLogin, "tbLogin");
			this.helpTopicProvider.SetHelpFile(this.tbLogin, "");
			this.helpTopicProvider.SetHelpTopic(this.tbLogin, "");
			this.tbLogin.Name = "tbLogin";
			// 
			// labelServerName
			// 
			this.helpTopicProvider.SetHelpFile(this.labelServerName, "");
			this.helpTopicProvider.SetHelpTopic(this.labelServerName, "");
			resources.ApplyResources(this.labelServerName, "labelServerName");
			this.labelServerName.Name = "labelServerName";
			// 
			// labelLogin
			// 
			this.helpTopicProvider.SetHelpFile(this.labelLogin, "");
			this.helpTopicProvider.SetHelpTopic(this.labelLogin, "");
			resources.ApplyResources(this.labelLogin, "labelLogin");
			this.labelLogin.Name = "labelLogin";
			// 
			// labelConnection
			// 
			this.helpTopicProvider.SetHelpFile(this.labelConnection, "");
			this.helpTopicProvider.SetHelpTopic(this.labelConnection, "");
			resources.ApplyResources(this.labelConnection, "labelConnection");
			this.labelConnection.Name = "labelConnection";
			// 
			// SelectFederationControl
			// 
			this.Controls.Add(this.labelConnection);
			this.Controls.Add(this.tbName);
			this.Controls.Add(this.xtraTabControl);
			this.Controls.Add(this.labelCaption);
			this.Controls.Add(this.panelButtons);
			this.Controls.Add(this.cbConnectionList);
			this.helpTopicProvider.SetHelpFile(this, "");
			this.helpTopicProvider.SetHelpTopic(this, "");
			this.Name = "SelectFederationControl";
			resources.ApplyResources(this, "$this");
			((System.ComponentModel.ISupportInitialize)(this.cbConnectionList.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.tbName.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.cbFederationList.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.cbDBList.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.panelButtons)).EndInit();
			this.panelButtons.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.xtraTabControl)).EndInit();
			this.xtraTabControl.ResumeLayout(false);
			this.xtraTabPageLogin.ResumeLayout(false);
			this.xtraTabPageLogin.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.tbServerName.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.tbLogin.Properties)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion
	}
}
