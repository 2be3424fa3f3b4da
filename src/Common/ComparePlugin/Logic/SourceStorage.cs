using System.Drawing;
using Quest.Toad.Db;

namespace Quest.Schema.Common.ComparePlugin.Logic
{
	/// <summary>
	/// A storage chosen for a compare. The alias names its role in the compare.
	/// </summary>
	public class SourceStorage
	{
		public string Alias { get; set; }
		public SourceStorageFriendlyName FriendlyName { get; } = new SourceStorageFriendlyName();
	}

	public sealed class SourceStorageFriendlyName
	{
		public string Name { get; set; }
		public Color Color { get; set; }
	}

	/// <summary>
	/// A storage that is a database connection.
	/// </summary>
	public class SourceStorageConnection : SourceStorage
	{
		public IScriptRunner Conn { get; set; }
	}
}
