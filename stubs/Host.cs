// Stand-in for the host application that loads the plug-in: its dialog frame, bar, help,
// localization, messages, notifications, images and settings folder. Only the members that the
// plug-in calls, on plain Windows Forms.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using DevExpress.XtraBars;
using Quest.Toad.Db;
using Quest.Toad.Gui.StickerWindow;
using Quest.Toad.Util;

namespace Quest.Toad.Gui.StickerWindow
{
	public interface ISupportClosingControl
	{
		void OnClosing(CancelEventArgs e);
	}
}

namespace Quest.Toad.Controls
{
	public interface ISupportClosingDialogResultControl
	{
		DialogResult DialogResult { get; }
		event EventHandler<CancelEventArgs> Closing;
	}

	public class HelpTopicProvider : HelpProvider
	{
		public void SetHelpFile(Control control, string helpFile)
		{
			HelpNamespace = helpFile;
		}

		public void SetHelpTopic(Control control, string topic)
		{
			SetHelpKeyword(control, topic);
		}
	}

	public class BaseUserControl : UserControl
	{
		protected readonly HelpTopicProvider helpTopicProvider = new HelpTopicProvider();
	}

	/// <summary>
	/// A dialog around a control. It closes with the control's DialogResult when the control
	/// raises Closing, and stays open when the control's OnClosing sets Cancel.
	/// </summary>
	public class ContainerForm<T> : Form where T : Control
	{
		public ContainerForm(T control)
		{
			Control = control;
			ClientSize = control.Size;
			control.Dock = DockStyle.Fill;
			Controls.Add(control);
			ISupportClosingDialogResultControl closing = control as ISupportClosingDialogResultControl;
			if (closing != null)
			{
				closing.Closing += (sender, e) => DialogResult = closing.DialogResult;
			}
		}

		public T Control { get; private set; }

		protected override void OnFormClosing(FormClosingEventArgs e)
		{
			(Control as ISupportClosingControl)?.OnClosing(e);
			base.OnFormClosing(e);
		}
	}
}

namespace Quest.Common.Forms.DE
{
	/// <summary>The bar that shows a module's items and lets them be clicked.</summary>
	public class BarCustomController : ToolStrip
	{
		public BarCustomController()
		{
			ImageList = GlobalComponent.Instance.ImageList;
		}

		public void AddItem(BarButtonItem item, bool beginGroup)
		{
			if (beginGroup && Items.Count > 0)
			{
				Items.Add(new ToolStripSeparator());
			}
			Items.Add(item);
		}
	}
}

namespace Quest.Toad.Plugin
{
	public static class Plugin
	{
		public static bool InDesignMode { get; set; }

		/// <summary>The connection that the host has open, if any.</summary>
		public static ConnectMediator CurrentConnection { get; set; }

		/// <summary>The host's settings folder: SETTINGS_DIR, else a folder in the user's application data.</summary>
		public static string SettingsFolder { get; set; } = Environment.GetEnvironmentVariable("SETTINGS_DIR") ??
			Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "SchemaCompare");
	}
}

namespace Quest.Toad.Notification
{
	public static class NotificationManager
	{
		public static void Exception(object sender, Exception ex)
		{
			Console.Error.WriteLine("{0}: {1}", sender, ex.Message);
		}
	}
}

namespace Quest.Toad.Util
{
	public static class Global
	{
		/// <summary>The host's localization: the text, formatted with the args.</summary>
		public static string GetString(Type type, string text, params object[] args)
		{
			return string.Format(text, args);
		}
	}

	public static class Messages
	{
		public static void ShowError(string text)
		{
			MessageBox.Show(text, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
		}
	}

	public sealed class GlobalComponent
	{
		public static GlobalComponent Instance { get; } = new GlobalComponent();

		public ImageList ImageList { get; } = new ImageList();
	}

	/// <summary>Gives each combination of image parts an index in the global image list; the art is a blank placeholder.</summary>
	public static class CompositeImageManager
	{
		private static readonly Dictionary<string, int> ms_indexes = new Dictionary<string, int>();

		public static int CompositeImageIndex(params int[] parts)
		{
			string key = string.Join(",", parts);
			int index;
			if (!ms_indexes.TryGetValue(key, out index))
			{
				ImageList list = GlobalComponent.Instance.ImageList;
				list.Images.Add(new Bitmap(list.ImageSize.Width, list.ImageSize.Height));
				index = list.Images.Count - 1;
				ms_indexes.Add(key, index);
			}
			return index;
		}
	}
}
