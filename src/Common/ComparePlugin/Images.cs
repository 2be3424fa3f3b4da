using System.Drawing;
using Quest.Toad.Util;

namespace Quest.Schema.Common.ComparePlugin
{
	/// <summary>
	/// The plug-in's images, each made of parts and kept in the host's global image list. The art is
	/// a blank placeholder.
	/// </summary>
	public static class Images
	{
		public enum ConnectionStatus
		{
			Connection = 162,
		}

		public enum Action
		{
			Add = 62,
			Refresh = 63,
		}

		public static Image GetGlobalImage(params int[] parts)
		{
			return GlobalComponent.Instance.ImageList.Images[CompositeImageManager.CompositeImageIndex(parts)];
		}
	}
}
