// The start: it does the host's part and no more. It loads the host stand-in's saved
// connections (the first is the host's current connection), shows the select-storages tree with
// both federation modules, and the name of the storage chosen.
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Quest.Schema.Common.ComparePlugin.Compare.SelectStorages;
using Quest.Schema.MSSQL.ComparePlugin;
using Quest.Toad.Db;
using Quest.Toad.Plugin;

internal static class Program
{
	[STAThread]
	private static void Main()
	{
		Application.EnableVisualStyles();
		ConnectionManager.Instance.Load();
		Plugin.CurrentConnection = (ConnectMediator)ConnectionManager.Instance.GetConnectMediators().FirstOrDefault();
		SelectStoragesControl control = new SelectStoragesControl(new FederationSelectStoragesModule(), new ConnectionFederationSelectStoragesModule()) { Dock = DockStyle.Fill };
		Label chosen = new Label { Dock = DockStyle.Bottom, Text = "No storage chosen" };
		control.StorageChosen += (sender, e) => chosen.Text = "Chosen: " + control.Storage.FriendlyName.Name;
		Form form = new Form { Text = "Select storages", ClientSize = new Size(480, 400) };
		form.Controls.Add(control);
		form.Controls.Add(chosen);
		Application.Run(form);
	}
}
