/*
 * Builds a tree from the modules and keeps each module's bar in step with the current row. The
 * constructor adds one root and one hidden bar per module, then every node the module gives.
 * AddNode files each node under folders made from its backslash path, reusing folders already
 * there. Root, folder and node rows are tagged with a NodeContentDecorator (Content is null for
 * roots and folders), and item rows with their NodeContentItem, so the handlers tell rows apart by
 * their tag. Choosing an item re-checks the rows of every node in every module before
 * StorageChosen is raised.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Quest.Common.Forms.DE;
using Quest.Schema.Common.ComparePlugin.Compare.SelectStorages.Modules;
using Quest.Schema.Common.ComparePlugin.Logic;
using Quest.Toad.Util;

namespace Quest.Schema.Common.ComparePlugin.Compare.SelectStorages
{
	/// <summary>
	/// The tree that a storage is chosen from. Its roots are the modules; under them stand folders
	/// by path and the modules' nodes, whose items load when a node is expanded (F5 forces a reload).
	/// The bar shows the current module's items. A double-click or Enter on an item chooses its
	/// storage and checks its row.
	/// </summary>
	public class SelectStoragesControl : UserControl
	{
		/// <summary>
		/// HideSelection false keeps the chosen row highlighted when the tree loses focus, and
		/// ShowNodeToolTips shows the item column name that ShowItems sets as a node's tip.
		/// </summary>
		private readonly TreeView m_tree = new TreeView { Dock = DockStyle.Fill, HideSelection = false, ShowNodeToolTips = true };
		/// <summary>
		/// tree_AfterSelect shows only the bar of the current row's module and reaches its
		/// controller through the bar's Tag.
		/// </summary>
		private readonly Dictionary<SelectStoragesModule, BarCustomController> m_bars = new Dictionary<SelectStoragesModule, BarCustomController>();

		public SelectStoragesControl(params SelectStoragesModule[] modules)
		{
			m_tree.ImageList = GlobalComponent.Instance.ImageList;
			Controls.Add(m_tree);
			foreach (SelectStoragesModule module in modules)
			{
				TreeNode root = AddFolder(m_tree.Nodes, module.RootName, module);
				root.ImageIndex = root.SelectedImageIndex = module.RootImageIndex;
				BarCustomController bar = new BarCustomController { Visible = false };
				SelectStoragesBarController controller = module.GenerateBarController(bar);
				if (controller != null)
				{
					// The controller's AddNode and Remove go through this Control, so it is set
					// before the controller can be told of any row.
					controller.Control = this;
					bar.Tag = controller;
				}
				Controls.Add(bar);
				// Passing the same module twice throws here, as Dictionary.Add refuses a duplicate
				// key.
				m_bars.Add(module, bar);
				// Nodes are added after the root exists, because AddNode finds the root by its
				// module.
				foreach (NodeContent content in module.GetNodeContents())
				{
					AddNode(content, false);
				}
			}
			// The handlers are attached after the tree is filled, so the first fill runs none of
			// them.
			m_tree.BeforeExpand += tree_BeforeExpand;
			m_tree.AfterSelect += tree_AfterSelect;
			m_tree.NodeMouseDoubleClick += (sender, e) => Choose(e.Node);
			m_tree.KeyDown += tree_KeyDown;
		}

		public event EventHandler StorageChosen;

		/// <summary>
		/// The storage chosen last, or null.
		/// </summary>
		public SourceStorage Storage { get; private set; }

		/// <summary>
		/// Puts the node under its module's root, in the folders that its path names.
		/// </summary>
		internal void AddNode(NodeContent content, bool select)
		{
			// First throws when no root belongs to the content's module, that is, when the module
			// was not passed to the constructor.
			TreeNode parent = m_tree.Nodes.Cast<TreeNode>().First(root => ((NodeContentDecorator)root.Tag).Module == content.Module);
			if (!string.IsNullOrEmpty(content.Path))
			{
				// For the path "A\B" the walk goes root, then A, then B, creating each missing
				// folder; only folder rows with exactly that text match, so a node named A is
				// never used as a folder.
				foreach (string folder in content.Path.Split('\\'))
				{
					parent = parent.Nodes.Cast<TreeNode>().FirstOrDefault(node => node.Text == folder && ((NodeContentDecorator)node.Tag).IsFolder) ??
						AddFolder(parent.Nodes, folder, content.Module);
				}
			}
			TreeNode child = parent.Nodes.Add(content.Name);
			child.ImageIndex = child.SelectedImageIndex = content.ImageIndex;
			// A node without CommonColor gets Color.Empty, which keeps the tree's default colour.
			child.ForeColor = content.CommonColor.GetValueOrDefault();
			child.Tag = new NodeContentDecorator(content.Module, content);
			// Before the first load this adds one empty row, so the node shows an expand sign and
			// BeforeExpand can load it.
			ShowItems(child);
			if (select)
			{
				m_tree.SelectedNode = child;
			}
		}

		internal void RemoveCurrent(bool select)
		{
			TreeNode node = m_tree.SelectedNode;
			// An item row is tagged with its NodeContentItem, so the node above it is the one
			// removed.
			if (!(node.Tag is NodeContentDecorator))
			{
				node = node.Parent;
			}
			// The parent is read before Remove detaches the node.
			TreeNode parent = node.Parent;
			node.Remove();
			if (select)
			{
				m_tree.SelectedNode = parent;
			}
		}

		private static TreeNode AddFolder(TreeNodeCollection nodes, string name, SelectStoragesModule module)
		{
			TreeNode node = nodes.Add(name);
			node.Tag = new NodeContentDecorator(module, null);
			return node;
		}

		private static NodeContentDecorator GetDecorator(TreeNode node)
		{
			// Item rows and the placeholder row carry no decorator, so they take the one of the
			// node above them.
			return node.Tag as NodeContentDecorator ?? (NodeContentDecorator)node.Parent.Tag;
		}

		private static IEnumerable<TreeNode> GetContentNodes(TreeNodeCollection nodes)
		{
			foreach (TreeNode node in nodes)
			{
				NodeContentDecorator decorator = node.Tag as NodeContentDecorator;
				// Item and placeholder rows are skipped, and the walk never goes below a node row,
				// only below roots and folders.
				if (decorator == null)
				{
					continue;
				}
				if (!decorator.IsFolder)
				{
					yield return node;
					continue;
				}
				foreach (TreeNode child in GetContentNodes(node.Nodes))
				{
					yield return child;
				}
			}
		}

		/// <summary>
		/// Shows a node's items, its failure text, or, before the first load, an empty row that
		/// lets it be expanded.
		/// </summary>
		private void ShowItems(TreeNode node)
		{
			NodeContent content = ((NodeContentDecorator)node.Tag).Content;
			// Read before the children are cleared, so a node that was open before a reload is
			// opened again after it.
			bool expanded = node.IsExpanded;
			node.Nodes.Clear();
			node.ToolTipText = content.ItemColumnName;
			if (content.Items == null)
			{
				// Items stays null here, so the next expand calls LoadItems again, without force.
				node.Nodes.Add(content.FailMessage ?? string.Empty);
				return;
			}
			foreach (NodeContentItem item in content.Items)
			{
				// An item "db1" with the alias "Source" shows as "db1 (Source)".
				TreeNode child = node.Nodes.Add(item.Alias == null ? item.Name : string.Format("{0} ({1})", item.Name, item.Alias));
				child.ImageIndex = child.SelectedImageIndex = item.ImageIndex;
				child.ForeColor = item.Color.GetValueOrDefault();
				child.Tag = item;
			}
			if (expanded)
			{
				node.Expand();
			}
		}

		/// <summary>
		/// Gets the item's storage, then checks its row, and any other row it belongs to, through
		/// the modules.
		/// </summary>
		private void Choose(TreeNode node)
		{
			// Only item rows choose; a root, folder, node, placeholder or no selection at all
			// returns here.
			NodeContentItem item = node?.Tag as NodeContentItem;
			if (item == null)
			{
				return;
			}
			TreeNode parent = node.Parent;
			NodeContentDecorator decorator = (NodeContentDecorator)parent.Tag;
			// The storage is made by the module of the node that the item was chosen from.
			Storage = decorator.Module.GetSourceStorage(decorator.Content, item);
			Storage.Alias = Global.GetString(GetType(), "Source");
			// The node rows are listed first; ShowItems then rebuilds the children of each.
			foreach (TreeNode contentNode in GetContentNodes(m_tree.Nodes).ToList())
			{
				NodeContent content = ((NodeContentDecorator)contentNode.Tag).Content;
				// Aliases from an earlier choice are cleared on every node, so only the rows that
				// the modules' SelectItem checks for this storage show one; focused is true only
				// for the node the item came from.
				content.Items?.ForEach(each => each.Alias = null);
				content.Module.SelectItem(content, Storage, 0, true, contentNode == parent);
				ShowItems(contentNode);
			}
			// ShowItems replaced the item rows, so the new row is found through its tag, the same
			// NodeContentItem.
			m_tree.SelectedNode = parent.Nodes.Cast<TreeNode>().FirstOrDefault(child => child.Tag == item);
			StorageChosen?.Invoke(this, EventArgs.Empty);
		}

		private void tree_BeforeExpand(object sender, TreeViewCancelEventArgs e)
		{
			NodeContentDecorator decorator = (NodeContentDecorator)e.Node.Tag;
			// Roots and folders just expand, and a node that has loaded keeps its items until F5.
			if (!decorator.IsFolder && decorator.Content.Items == null)
			{
				decorator.Content.LoadItems(false);
				ShowItems(e.Node);
			}
		}

		private void tree_AfterSelect(object sender, TreeViewEventArgs e)
		{
			NodeContentDecorator decorator = GetDecorator(e.Node);
			foreach (KeyValuePair<SelectStoragesModule, BarCustomController> pair in m_bars)
			{
				pair.Value.Visible = pair.Key == decorator.Module;
			}
			(m_bars[decorator.Module].Tag as SelectStoragesBarController)?.ChangeCurrent(decorator);
		}

		private void tree_KeyDown(object sender, KeyEventArgs e)
		{
			TreeNode node = m_tree.SelectedNode;
			if (e.KeyCode == Keys.Enter)
			{
				Choose(node);
			}
			else if (e.KeyCode == Keys.F5 && node != null && !GetDecorator(node).IsFolder)
			{
				// F5 on an item row reloads its node; on a root or folder nothing happens. Force
				// retries a load that failed, and the node is opened to show the result.
				node = node.Tag is NodeContentDecorator ? node : node.Parent;
				GetDecorator(node).Content.LoadItems(true);
				ShowItems(node);
				node.Expand();
			}
		}
	}
}
