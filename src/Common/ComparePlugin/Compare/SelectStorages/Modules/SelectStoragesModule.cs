using System.Collections.Generic;
using System.IO;
using Quest.Common.Forms.DE;
using Quest.Compare.Common;
using Quest.Schema.Common.ComparePlugin.Logic;
using Quest.Shared;
using Quest.Toad.Plugin;

namespace Quest.Schema.Common.ComparePlugin.Compare.SelectStorages.Modules
{
	/// <summary>
	/// One root of the select-storages tree. It gives the nodes under the root, the storage of a
	/// node's item, and matches a stored storage back to its row.
	/// </summary>
	public abstract class SelectStoragesModule
	{
		public abstract ProviderPlatforms Platform { get; }
		public abstract StorageType Type { get; }
		public abstract string SubType { get; }
		public abstract string RootName { get; }
		public abstract int RootImageIndex { get; }

		public virtual string SaveDirectoryName
		{
			get { return GetType().Name; }
		}

		/// <summary>
		/// The module's folder in the host's settings folder. It is created when missing.
		/// </summary>
		protected string SettingsDirectory
		{
			get { return Directory.CreateDirectory(Path.Combine(Plugin.SettingsFolder, SaveDirectoryName)).FullName; }
		}

		public abstract IEnumerable<NodeContent> GetNodeContents();

		/// <summary>
		/// Checks the row of a stored storage when it belongs to the content; false when it does not.
		/// </summary>
		public abstract bool SelectItem(NodeContent content, SourceStorage storage, int index, bool isSource, bool focused);

		public abstract SourceStorage GetSourceStorage(NodeContent content, NodeContentItem item);

		protected abstract string GetNodeContentItemName(SourceStorage storage);

		protected virtual string GetSaveFormattingKey(SourceStorage storage)
		{
			return storage.FriendlyName.Name;
		}

		protected virtual string GetSaveFormattingKey(NodeContent content)
		{
			return content.Name;
		}

		/// <summary>
		/// Puts the module's items on its bar. A module without items gives null.
		/// </summary>
		public virtual SelectStoragesBarController GenerateBarController(BarCustomController controller)
		{
			return null;
		}
	}
}
