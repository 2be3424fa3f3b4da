using System.Collections.Generic;
using System.Drawing;
using Quest.Compare.Common;
using Quest.Schema.Common.ComparePlugin.Logic;
using Quest.Shared;
using Quest.Toad.Db;

namespace Quest.Schema.Common.ComparePlugin.Compare.SelectStorages.Modules
{
	/// <summary>
	/// A module whose nodes are the saved connections that Allowed lets through.
	/// </summary>
	public abstract class ConnectionSelectStoragesModule : SelectStoragesModule
	{
		private readonly ProviderPlatforms m_platform;

		protected ConnectionSelectStoragesModule(ProviderPlatforms platform)
		{
			m_platform = platform;
		}

		public override ProviderPlatforms Platform
		{
			get { return m_platform; }
		}

		public override StorageType Type
		{
			get { return StorageType.DATABASE; }
		}

		protected abstract bool Allowed(IConnectMediator mediator);

		protected abstract ConnectionNodeContent CreateContent(IConnectMediator mediator, int imageIndex, string path, Color? commonColor);

		public override IEnumerable<NodeContent> GetNodeContents()
		{
			foreach (IConnectMediator mediator in ConnectionControllerConcrete.Instance.GetAvailableConnections())
			{
				if (Allowed(mediator))
				{
					yield return CreateContent(mediator, ConnectionManager.Instance.GetImageIndex(ConnectionManager.Instance.Convert(mediator)), null, null);
				}
			}
		}

		/// <summary>
		/// A stored connection belongs to the node of the saved connection it was made from. The row
		/// checked is the one that GetNodeContentItemName names.
		/// </summary>
		public override bool SelectItem(NodeContent content, SourceStorage storage, int index, bool isSource, bool focused)
		{
			ConnectionNodeContent node = content as ConnectionNodeContent;
			SourceStorageConnection connection = storage as SourceStorageConnection;
			if (node == null || connection == null || node.Mediator.Name != connection.Conn.GetConnOptions().ExtraName)
			{
				return false;
			}
			node.CheckNode(GetNodeContentItemName(storage), index, isSource, focused, storage.Alias, storage.FriendlyName.Color);
			return true;
		}
	}

	/// <summary>
	/// A node that is a saved connection.
	/// </summary>
	public abstract class ConnectionNodeContent : NodeContent
	{
		protected ConnectionNodeContent(SelectStoragesModule module, IConnectMediator mediator) : base(module)
		{
			Mediator = mediator;
			Name = mediator.Name;
		}

		public IConnectMediator Mediator { get; private set; }
	}
}
