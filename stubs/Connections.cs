// Stand-in for the host application's saved connections: they are kept in connections.xml in the
// host's settings folder, and a plain dialog adds one.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Serialization;
using Quest.Shared.Data;
using Quest.Shared.MSSQL;
using Quest.Toad.Util;

namespace Quest.Toad.Db
{
	public interface IConnectMediator
	{
		string Name { get; }
	}

	/// <summary>A saved connection. Its Name is the ExtraName of its options.</summary>
	public sealed class ConnectMediator : IConnectMediator
	{
		public ConnectMediator(SQLConnOptions options)
		{
			ConnectOptions = options;
		}

		public SQLConnOptions ConnectOptions { get; private set; }

		public string Name
		{
			get { return ConnectOptions.ExtraName; }
		}
	}

	public interface IScriptRunner
	{
		string FriendlyName { get; }
		IConnOptions GetConnOptions();
	}

	public sealed class ConnectionManager
	{
		private static readonly XmlSerializer ms_serializer = new XmlSerializer(typeof(List<SQLConnOptions>), new XmlRootAttribute("connections"));
		private List<SQLConnOptions> m_connections = new List<SQLConnOptions>();

		public static ConnectionManager Instance { get; } = new ConnectionManager();

		public event EventHandler Changed;

		private static string FilePath
		{
			get { return Path.Combine(Plugin.Plugin.SettingsFolder, "connections.xml"); }
		}

		/// <summary>Reads the saved connections from the settings folder.</summary>
		public void Load()
		{
			m_connections = new List<SQLConnOptions>();
			if (File.Exists(FilePath))
			{
				using (FileStream stream = File.OpenRead(FilePath))
				{
					m_connections = (List<SQLConnOptions>)ms_serializer.Deserialize(stream);
				}
			}
			Changed?.Invoke(this, EventArgs.Empty);
		}

		public IEnumerable<IConnectMediator> GetConnectMediators()
		{
			return m_connections.Select(options => new ConnectMediator(options)).ToList();
		}

		public IConnOptions Convert(IConnectMediator mediator)
		{
			return ((ConnectMediator)mediator).ConnectOptions.Clone();
		}

		public IConnOptions Convert(IConnOptions options)
		{
			return options.Clone();
		}

		public bool IsEquals(IConnOptions first, IConnOptions second)
		{
			return first.ExtraName == second.ExtraName && IsLike(first, second) && ((SQLConnOptions)first).Database == ((SQLConnOptions)second).Database;
		}

		/// <summary>Whether both log in to the same server as the same user.</summary>
		public bool IsLike(IConnOptions first, IConnOptions second)
		{
			SQLConnOptions one = (SQLConnOptions)first, other = (SQLConnOptions)second;
			return string.Equals(one.Server, other.Server, StringComparison.OrdinalIgnoreCase) && one.WinAuth == other.WinAuth && one.Login == other.Login;
		}

		public int GetImageIndex(IConnOptions options)
		{
			return CompositeImageManager.CompositeImageIndex(162);
		}

		/// <summary>The host's new-connection dialog: saves the connection it makes, or gives null.</summary>
		public IConnOptions AddConnection()
		{
			string[] captions = { "Name", "Server", "Login", "Password", "Database" };
			TextBox[] boxes = captions.Select(caption => new TextBox { Width = 250 }).ToArray();
			boxes[3].UseSystemPasswordChar = true;
			TableLayoutPanel panel = new TableLayoutPanel { ColumnCount = 2, Dock = DockStyle.Fill };
			for (int i = 0; i < captions.Length; i++)
			{
				panel.Controls.Add(new Label { Text = captions[i], AutoSize = true });
				panel.Controls.Add(boxes[i]);
			}
			Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK };
			panel.Controls.Add(ok, 1, captions.Length);
			using (Form form = new Form { Text = "New connection", ClientSize = new System.Drawing.Size(360, 170), AcceptButton = ok, FormBorderStyle = FormBorderStyle.FixedDialog })
			{
				form.Controls.Add(panel);
				if (form.ShowDialog() != DialogResult.OK || boxes[0].Text.Length == 0)
				{
					return null;
				}
			}
			SQLConnOptions options = new SQLConnOptions { ExtraName = boxes[0].Text, Server = boxes[1].Text, Login = boxes[2].Text, Password = boxes[3].Text, Database = boxes[4].Text };
			m_connections.Add(options);
			Directory.CreateDirectory(Plugin.Plugin.SettingsFolder);
			using (FileStream stream = new FileStream(FilePath, FileMode.Create))
			{
				ms_serializer.Serialize(stream, m_connections);
			}
			Changed?.Invoke(this, EventArgs.Empty);
			return options.Clone();
		}
	}

	public sealed class ConnectionControllerConcrete
	{
		private sealed class ScriptRunner : IScriptRunner
		{
			private readonly SQLConnOptions m_options;

			public ScriptRunner(SQLConnOptions options)
			{
				m_options = options;
			}

			public string FriendlyName
			{
				get { return m_options.GenerateFriendlyName(); }
			}

			public IConnOptions GetConnOptions()
			{
				return m_options;
			}
		}

		public static ConnectionControllerConcrete Instance { get; } = new ConnectionControllerConcrete();

		public IEnumerable<IConnectMediator> GetAvailableConnections()
		{
			return ConnectionManager.Instance.GetConnectMediators();
		}

		public static SQLConnOptions ConvertMediator(IConnectMediator mediator)
		{
			return (SQLConnOptions)ConnectionManager.Instance.Convert(mediator);
		}

		/// <summary>A connection to the mediator's server, to the given database (null keeps the saved one) and federation member.</summary>
		public IScriptRunner GetConnection(IConnectMediator mediator, string database, FederationMemberConnect member)
		{
			SQLConnOptions options = ConvertMediator(mediator);
			options.Database = database ?? options.Database;
			options.FederationMember = member;
			return new ScriptRunner(options);
		}
	}
}
