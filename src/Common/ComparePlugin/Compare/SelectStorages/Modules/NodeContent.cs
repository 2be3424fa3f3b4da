using System.Collections.Generic;
using System.Drawing;

namespace Quest.Schema.Common.ComparePlugin.Compare.SelectStorages.Modules
{
	/// <summary>
	/// A node of a module. Its items, loaded on demand, are the storages that can be chosen.
	/// </summary>
	public abstract class NodeContent
	{
		protected NodeContent(SelectStoragesModule module)
		{
			Module = module;
		}

		public SelectStoragesModule Module { get; private set; }
		public string Name { get; set; }

		/// <summary>
		/// The folders above the node, separated by backslashes. Null puts it under the root.
		/// </summary>
		public string Path { get; set; }

		public int ImageIndex { get; set; }
		public Color? CommonColor { get; set; }
		public string ItemColumnName { get; protected set; }

		/// <summary>
		/// The items of the last load. Null until the first load, or when it failed with FailMessage.
		/// </summary>
		public List<NodeContentItem> Items { get; private set; }

		public string FailMessage { get; private set; }

		/// <summary>
		/// Force retries a load that failed before.
		/// </summary>
		public void LoadItems(bool force)
		{
			string failMessage;
			Items = GenerateItems(out failMessage, force);
			FailMessage = failMessage;
		}

		protected abstract List<NodeContentItem> GenerateItems(out string failMessage, bool force);

		/// <summary>
		/// Marks the named item as chosen, with the alias and colour of its storage.
		/// </summary>
		public void CheckNode(string itemName, int index, bool isSource, bool focused, string alias, Color color)
		{
			if (Items == null)
			{
				LoadItems(false);
			}
			NodeContentItem item = Items?.Find(candidate => candidate.Name == itemName);
			if (item != null)
			{
				item.Alias = alias;
				item.Color = color;
			}
		}
	}

	public sealed class NodeContentItem
	{
		public string Name { get; set; }
		public int ImageIndex { get; set; }
		public Color? Color { get; set; }
		public object Tag { get; set; }

		/// <summary>
		/// The alias of the storage chosen from this item; null when none is.
		/// </summary>
		public string Alias { get; set; }
	}
}
