using Quest.Schema.Common.ComparePlugin.Compare.SelectStorages.Modules;

namespace Quest.Schema.Common.ComparePlugin.Compare.SelectStorages
{
	/// <summary>
	/// A row of the select-storages tree: a module's root or folder, or one of its nodes.
	/// </summary>
	public sealed class NodeContentDecorator
	{
		public NodeContentDecorator(SelectStoragesModule module, NodeContent content)
		{
			Module = module;
			Content = content;
		}

		public SelectStoragesModule Module { get; private set; }
		public NodeContent Content { get; private set; }

		public bool IsFolder
		{
			get { return Content == null; }
		}
	}

	/// <summary>
	/// The items that a module puts on the bar. It is told of every change of the current row and
	/// can add and remove nodes of the tree.
	/// </summary>
	public abstract class SelectStoragesBarController
	{
		internal SelectStoragesControl Control { get; set; }

		/// <summary>
		/// The current row; an item's row gives the row of its node.
		/// </summary>
		protected NodeContentDecorator Decorator { get; private set; }

		internal void ChangeCurrent(NodeContentDecorator decorator)
		{
			Decorator = decorator;
			ChangeCurrentInternal(decorator);
		}

		protected abstract void ChangeCurrentInternal(NodeContentDecorator decorator);

		protected void AddNode(NodeContent content, bool select)
		{
			Control.AddNode(content, select);
		}

		/// <summary>
		/// Removes the current node from the tree. With select, its parent becomes the current row.
		/// </summary>
		protected void Remove(bool select)
		{
			Control.RemoveCurrent(select);
		}
	}
}
