/*
 * Exercises the federation picker dialog and the two federation storage modules against the stub's
 * servers file and a saved-connections file copied in for each test. The constructor resets the
 * shared static state: the servers file path, a new settings folder and the connection manager's
 * contents. Modal dialogs are driven by OnDialog, a Windows Forms timer that acts from inside the
 * dialog's message loop and hands any failure back to the test. FillDialog is the common path
 * through the dialog: choose Sales, then refresh and choose its database and federation.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using Quest.Common.Forms.DE;
using Quest.Schema.Common.ComparePlugin.Compare.SelectStorages;
using Quest.Schema.Common.ComparePlugin.Compare.SelectStorages.Modules;
using Quest.Schema.Common.ComparePlugin.Controls;
using Quest.Schema.Common.ComparePlugin.Logic;
using Quest.Schema.MSSQL.ComparePlugin;
using Quest.Shared.MSSQL.Helper;
using Quest.Toad.Controls;
using Quest.Toad.Db;
using Quest.Toad.Plugin;
using Xunit;

/// <summary>
/// Each test gets a new settings folder with the sample connections: Sales and Gone (cloud
/// servers, Gone unknown to the sample servers file) and Local (not a cloud server).
/// </summary>
public class FederationTests
{
	/// <summary>
	/// xUnit makes a new instance for each test, so this runs before every test. Load comes after
	/// the folder is set and the file is copied, so the singleton picks up this test's copy.
	/// </summary>
	public FederationTests()
	{
		string bin = AppDomain.CurrentDomain.BaseDirectory;
		// ServersFile is static, and FailedConnectionIsKeptUntilAForcedRefresh points it at
		// another file, so each test sets it back.
		SQLServerHelper.ServersFile = Path.Combine(bin, "servers.xml");
		Plugin.SettingsFolder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName;
		File.Copy(Path.Combine(bin, "connections.xml"), Path.Combine(Plugin.SettingsFolder, "connections.xml"));
		ConnectionManager.Instance.Load();
	}

	[Fact]
	public void MapFederationDialogListsCloudConnectionsBuildsTheNameAndRefusesAnEmptyField()
	{
		// With no current connection, refreshing the database list finds nothing. The name is then
		// built from an empty connection and database: "" + "\" + "" + ", " + "CustomerFed".
		Plugin.CurrentConnection = null;
		using (Form window = new Form())
		{
			SelectFederationControl empty = new SelectFederationControl();
			empty.Initialize(ConnectionManager.Instance);
			window.Controls.Add(empty);
			window.Show();
			Find<ComboBoxEdit>(empty, "cbDBList").Controls.OfType<EditorButton>().Single().PerformClick();
			Assert.Empty(Texts(Find<ComboBoxEdit>(empty, "cbDBList")));
			Find<ComboBoxEdit>(empty, "cbFederationList").EditValue = "CustomerFed";
			Assert.Equal(@"\, CustomerFed", empty.FriendlyName);
		}
		// ElementAt(1) is Gone, as the server name assertion below shows, so the dialog opens with
		// Gone's server filled in. Local is missing from the connection list because it is not a
		// cloud server.
		Plugin.CurrentConnection = (ConnectMediator)ConnectionManager.Instance.GetConnectMediators().ElementAt(1);
		ContainerForm<SelectFederationControl> form = new ContainerForm<SelectFederationControl>(new SelectFederationControl());
		form.Control.Initialize(ConnectionManager.Instance);
		// This has to be set up before ShowDialog, which blocks until the dialog closes. The timer
		// then ticks inside the dialog's loop.
		Action rethrow = OnDialog(dialog =>
		{
			Assert.Equal(new[] { "Sales", "Gone" }, Texts(Find<ComboBoxEdit>(dialog.Control, "cbConnectionList")));
			Assert.Equal("gone.database.windows.net", Find<TextEdit>(dialog.Control, "tbServerName").Text);
			FillDialog(dialog.Control);
			Assert.Equal("admin", Find<TextEdit>(dialog.Control, "tbLogin").Text);
			Assert.Equal(@"Sales\SalesDb, CustomerFed", dialog.Control.FriendlyName);
			// With an empty name, clicking OK leaves DialogResult at None and the dialog stays
			// open, so the second click below is the one that closes it.
			Find<TextEdit>(dialog.Control, "tbName").Text = "";
			Find<SimpleButton>(dialog.Control, "btnOk").PerformClick();
			Assert.Equal(DialogResult.None, dialog.DialogResult);
			Find<TextEdit>(dialog.Control, "tbName").Text = "Customers";
			Find<SimpleButton>(dialog.Control, "btnOk").PerformClick();
		});
		Assert.Equal(DialogResult.OK, form.ShowDialog());
		// This surfaces any assertion that failed inside the dialog, which the timer would
		// otherwise have swallowed.
		rethrow();
		Assert.Equal(new[] { "Sales", "SalesDb", "CustomerFed", "Customers" },
			new[] { form.Control.ConnectionName, form.Control.Database, form.Control.Federation, form.Control.FriendlyName });
	}

	[Fact]
	public void RegisteredFederationIsAddedUnderItsFoldersListedChosenMatchedAndRemoved()
	{
		SelectStoragesControl tree = new SelectStoragesControl(new FederationSelectStoragesModule());
		using (Form window = new Form())
		{
			window.Controls.Add(tree);
			window.Show();
			TreeView view = tree.Controls.OfType<TreeView>().Single();
			// The root node is selected so that the add button (buttons[0]) places the new
			// federation under it. buttons[1] removes the selected node.
			view.SelectedNode = view.Nodes[0];
			BarButtonItem[] buttons = tree.Controls.OfType<BarCustomController>().Single().Items.OfType<BarButtonItem>().ToArray();
			Action rethrow = OnDialog(dialog =>
			{
				FillDialog(dialog.Control);
				// The backslashes split the name into nested nodes Region > Europe > My fed. The
				// stored Path keeps only the folders, "Region\Europe".
				Find<TextEdit>(dialog.Control, "tbName").Text = @"Region\Europe\My fed";
				Find<SimpleButton>(dialog.Control, "btnOk").PerformClick();
			});
			buttons[0].PerformClick();
			rethrow();
			TreeNode node = view.Nodes[0].Nodes[0];
			Assert.Equal(new[] { "Region", "Europe", "My fed" }, new[] { node.Text, node.Nodes[0].Text, node.Nodes[0].Nodes[0].Text });

			// A new module still finds the federation, so adding it saved it in this test's
			// settings folder.
			FederationSelectStoragesModule module = new FederationSelectStoragesModule();
			NodeContent content = module.GetNodeContents().Single();
			Assert.Equal(@"Region\Europe", content.Path);
			content.LoadItems(false);
			// These are CustomerFed's two members in the servers file, each named "distribution =
			// value".
			Assert.Equal(new[] { "cid = 0", "cid = 1000" }, content.Items.Select(item => item.Name));
			SourceStorage storage = module.GetSourceStorage(content, content.Items[1]);
			Assert.Equal("My fed, cid = 1000", storage.FriendlyName.Name);
			storage.Alias = "Source";
			// The item matching the storage takes its alias and the other item keeps null. A
			// storage from My fed does not match the OrderFed entry, so SelectItem returns false
			// there.
			Assert.True(module.SelectItem(content, storage, 0, true, true));
			Assert.Equal(new string[] { null, "Source" }, content.Items.Select(item => item.Alias));
			NodeContent other = module.AddFederation("Orders", "Sales", "SalesDb", "OrderFed", null);
			Assert.False(module.SelectItem(other, storage, 0, true, true));

			// Removing My fed leaves Europe empty, and a new module finds no saved federations.
			view.SelectedNode = node.Nodes[0].Nodes[0];
			buttons[1].PerformClick();
			Assert.Empty(node.Nodes[0].Nodes);
			Assert.Empty(new FederationSelectStoragesModule().GetNodeContents());
		}
	}

	[Fact]
	public void FederationMembersByConnectionListsCloudConnectionsAndTheirMembers()
	{
		ConnectionFederationSelectStoragesModule module = new ConnectionFederationSelectStoragesModule();
		NodeContent[] contents = module.GetNodeContents().ToArray();
		// Only cloud connections are listed, so Local is missing.
		Assert.Equal(new[] { "Sales", "Gone" }, contents.Select(content => content.Name));
		contents[0].LoadItems(false);
		// Members of every federation in Sales's database, named "Federation: distribution =
		// value". The storage name adds the connection in front, e.g. "Sales" + ", " + "OrderFed:
		// oid = 0".
		Assert.Equal(new[] { "CustomerFed: cid = 0", "CustomerFed: cid = 1000", "OrderFed: oid = 0" }, contents[0].Items.Select(item => item.Name));
		SourceStorage storage = module.GetSourceStorage(contents[0], contents[0].Items[2]);
		Assert.Equal("Sales, OrderFed: oid = 0", storage.FriendlyName.Name);
		storage.Alias = "Source";
		Assert.True(module.SelectItem(contents[0], storage, 0, true, true));
		Assert.Equal("Source", contents[0].Items[2].Alias);
		// The storage belongs to Sales, so it does not match the Gone entry.
		Assert.False(module.SelectItem(contents[1], storage, 0, true, true));
	}

	[Fact]
	public void FederationWithoutItsConnectionSaysSo()
	{
		// "Nowhere" is not a saved connection. Loading gives no items and a message instead of
		// throwing.
		NodeContent content = new FederationSelectStoragesModule().AddFederation("Lost", "Nowhere", "SalesDb", "CustomerFed", null);
		content.LoadItems(true);
		Assert.Null(content.Items);
		Assert.Equal("Connection 'Nowhere' not found", content.FailMessage);
	}

	[Fact]
	public void FailedConnectionIsKeptUntilAForcedRefresh()
	{
		NodeContent content = new FederationSelectStoragesModule().AddFederation("Later", "Gone", "SalesDb", "CustomerFed", null);
		// Gone's server is missing from the servers file, so the error message names it.
		content.LoadItems(false);
		Assert.Contains("gone.database.windows.net", content.FailMessage);
		string servers = Path.Combine(Plugin.SettingsFolder, "servers.xml");
		// Renaming the sales server in a copy makes Gone reachable. The copy is written to this
		// test's folder, so the shared file is left unchanged.
		File.WriteAllText(servers, File.ReadAllText(SQLServerHelper.ServersFile).Replace("sales.database", "gone.database"));
		SQLServerHelper.ServersFile = servers;
		// Without force, the earlier failure is kept and nothing is loaded. A forced load retries
		// and finds CustomerFed's two members.
		content.LoadItems(false);
		Assert.Null(content.Items);
		content.LoadItems(true);
		Assert.Equal(2, content.Items.Count);
	}

	private static T Find<T>(Control parent, string name) where T : Control
	{
		// The search covers all descendants. Single throws unless exactly one control has the
		// name.
		return (T)parent.Controls.Find(name, true).Single();
	}

	private static string[] Texts(ComboBoxEdit list)
	{
		return list.Properties.Items.Cast<object>().Select(item => item.ToString()).ToArray();
	}

	/// <summary>
	/// Chooses the Sales connection, then lists and chooses its database and federation through
	/// their refresh glyphs.
	/// </summary>
	private static void FillDialog(SelectFederationControl control)
	{
		// Index 0 of the connection list is Sales.
		ComboBoxEdit connections = Find<ComboBoxEdit>(control, "cbConnectionList");
		connections.SelectedItem = connections.Properties.Items[0];
		// Each pick is {list name, expected items...}. The first expected item, pick[1], is also
		// the one chosen.
		foreach (string[] pick in new[] { new[] { "cbDBList", "SalesDb", "master" }, new[] { "cbFederationList", "CustomerFed", "OrderFed" } })
		{
			ComboBoxEdit list = Find<ComboBoxEdit>(control, pick[0]);
			// The list's single glyph is the refresh button that fills it.
			list.Controls.OfType<EditorButton>().Single().PerformClick();
			Assert.Equal(pick.Skip(1), Texts(list));
			list.SelectedItem = pick[1];
		}
	}

	/// <summary>
	/// Drives the next Map Federation dialog from inside its message loop. The action returned
	/// rethrows what failed there; the dialog is then cancelled.
	/// </summary>
	private static Action OnDialog(Action<ContainerForm<SelectFederationControl>> drive)
	{
		Exception error = null;
		// A Windows Forms timer ticks on the UI thread, even while a modal dialog runs its own
		// loop. It polls every 50 ms until the dialog is visible.
		Timer timer = new Timer { Interval = 50, Enabled = true };
		timer.Tick += (sender, e) =>
		{
			ContainerForm<SelectFederationControl> dialog = Application.OpenForms.OfType<ContainerForm<SelectFederationControl>>().FirstOrDefault(form => form.Visible);
			if (dialog == null)
			{
				return;
			}
			// The timer is disposed before drive runs, so a later tick cannot drive the same
			// dialog a second time.
			timer.Dispose();
			try
			{
				drive(dialog);
			}
			catch (Exception ex)
			{
				error = ex;
				// The dialog is cancelled so that ShowDialog returns instead of waiting forever.
				Find<SimpleButton>(dialog.Control, "btnCancel").PerformClick();
			}
		};
		return () =>
		{
			if (error != null)
			{
				// Rethrowing through ExceptionDispatchInfo keeps the failure's original stack
				// trace.
				ExceptionDispatchInfo.Capture(error).Throw();
			}
		};
	}
}
