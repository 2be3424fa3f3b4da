// Stand-in for the maker's shared SQL Server library and for the database server itself. SQL
// Azure federations can't be had here, so the server's answers come from one XML file (a sample
// is servers.xml beside this file; SERVERS_FILE points at another): servers with their login,
// databases, federations and federation members.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using System.Xml.Serialization;
using Quest.Shared.Data;
using Quest.Shared.MSSQL.Helper;

namespace Quest.Shared
{
	public enum ProviderPlatforms { MSSQL, MSSQLAzure }
}

namespace Quest.Compare.Common
{
	public enum StorageType { DATABASE }
}

namespace Quest.Shared.Data
{
	public interface IConnOptions
	{
		string ExtraName { get; }
		IConnOptions Clone();
		string GenerateFriendlyName();
	}
}

namespace Quest.Shared.MSSQL
{
	public interface ISQLConnOptions : IConnOptions
	{
		FederationMemberConnect FederationMember { get; }
	}

	/// <summary>A saved connection's options. ExtraName is the name it is saved under.</summary>
	[XmlType("connection")]
	public class SQLConnOptions : ISQLConnOptions
	{
		[XmlAttribute]
		public string ExtraName { get; set; }
		[XmlAttribute]
		public string Server { get; set; }
		[XmlAttribute]
		public string Login { get; set; }
		[XmlAttribute]
		public string Password { get; set; }
		[XmlAttribute]
		public bool WinAuth { get; set; }
		[XmlAttribute]
		public string Database { get; set; }
		[XmlIgnore]
		public FederationMemberConnect FederationMember { get; set; }

		public IConnOptions Clone()
		{
			return (IConnOptions)MemberwiseClone();
		}

		public string GenerateFriendlyName()
		{
			string name = ExtraName ?? Server;
			return FederationMember == null ? name : name + ", " + FederationMember.FriendlyName;
		}

		public static bool IsSqlAzureByServerName(SQLConnOptions options)
		{
			return options.Server != null && options.Server.EndsWith(".database.windows.net", StringComparison.OrdinalIgnoreCase);
		}

		public static bool CheckConnection(SQLConnOptions options, out string error)
		{
			return SQLServerHelper.Connect(options, out error) != null;
		}
	}

	public sealed class FederationMemberConnect
	{
		public FederationMemberConnect(string federationName, string distributionName, string scriptValue)
		{
			FederationName = federationName;
			DistributionName = distributionName;
			ScriptValue = scriptValue;
		}

		public string FederationName { get; private set; }
		public string DistributionName { get; private set; }
		public string ScriptValue { get; private set; }

		public string FriendlyName
		{
			get { return string.Format("{0}: {1} = {2}", FederationName, DistributionName, ScriptValue); }
		}
	}

	public class SqlConnectionException : Exception
	{
		public SqlConnectionException(string message) : base(message)
		{
		}
	}
}

namespace Quest.Shared.MSSQL.Helper
{
	public sealed class DatabaseInfo
	{
		public string Name { get; set; }
	}

	public sealed class FederationMember
	{
		private readonly FederationMemberConnect m_connect;

		public FederationMember(FederationMemberConnect connect)
		{
			m_connect = connect;
		}

		public FederationMemberConnect GetConnect()
		{
			return m_connect;
		}
	}

	public sealed class SQLServerHelper
	{
		public static SQLServerHelper Info { get; } = new SQLServerHelper();

		public static string ServersFile { get; set; } = Environment.GetEnvironmentVariable("SERVERS_FILE") ??
			Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "servers.xml");

		/// <summary>
		/// Logs in as the options say. Gives the server's element, or null with the error that a
		/// server would give.
		/// </summary>
		internal static XElement Connect(SQLConnOptions options, out string error)
		{
			XElement server = XDocument.Load(ServersFile).Root.Elements("server").FirstOrDefault(
				item => string.Equals((string)item.Attribute("name"), options.Server, StringComparison.OrdinalIgnoreCase));
			error = null;
			if (server == null)
			{
				error = string.Format("A network-related error occurred while establishing a connection to server '{0}'. The server was not found or was not accessible.", options.Server);
			}
			else if (!options.WinAuth && ((string)server.Attribute("login") != options.Login || (string)server.Attribute("password") != (options.Password ?? "")))
			{
				error = string.Format("Login failed for user '{0}'.", options.Login);
			}
			else if (!string.IsNullOrEmpty(options.Database) && Databases(server, options.Database).FirstOrDefault() == null)
			{
				error = string.Format("Cannot open database \"{0}\" requested by the login. The login failed.", options.Database);
			}
			return error == null ? server : null;
		}

		private static XElement Open(SQLConnOptions options)
		{
			string error;
			XElement server = Connect(options, out error);
			if (server == null)
			{
				throw new SqlConnectionException(error);
			}
			return server;
		}

		private static IEnumerable<XElement> Databases(XElement server, string name)
		{
			return server.Elements("database").Where(item => name == null || (string)item.Attribute("name") == name);
		}

		public IEnumerable<DatabaseInfo> GetDatabaseInfos(SQLConnOptions options)
		{
			return Databases(Open(options), null).Select(item => new DatabaseInfo { Name = (string)item.Attribute("name") }).ToList();
		}

		/// <summary>The federations of the options' database.</summary>
		public IEnumerable<string> GetFederations(SQLConnOptions options)
		{
			return Databases(Open(options), options.Database ?? "").Elements("federation").Select(item => (string)item.Attribute("name")).ToList();
		}

		/// <summary>The members of the named federation of the options' database; a null name means every federation.</summary>
		public IEnumerable<FederationMember> GetFederationMembers(SQLConnOptions options, string federationName)
		{
			return (from federation in Databases(Open(options), options.Database ?? "").Elements("federation")
					where federationName == null || (string)federation.Attribute("name") == federationName
					from member in federation.Elements("member")
					select new FederationMember(new FederationMemberConnect((string)federation.Attribute("name"),
						(string)federation.Attribute("distribution"), (string)member.Attribute("value")))).ToList();
		}
	}
}
