// Stand-in for the DevExpress editors, tab control and bar items (not served by any registry
// here): only the members that the plug-in calls, built on plain Windows Forms controls.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.LookAndFeel;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.LookAndFeel
{
	public enum LookAndFeelStyle { Flat, Style3D }

	public sealed class UserLookAndFeel
	{
		public LookAndFeelStyle Style { get; set; }
	}
}

namespace DevExpress.XtraEditors.Controls
{
	public enum ButtonPredefines { Combo, Glyph }
	public enum TextEditStyles { Standard, DisableTextEditor }
	public enum BorderStyles { Default, NoBorder }

	/// <summary>A button of an editor. Glyph buttons stand beside the editor; Combo is its drop-down arrow.</summary>
	public class EditorButton : Button
	{
		public EditorButton(ButtonPredefines kind)
		{
			Kind = kind;
			Dock = DockStyle.Right;
			Width = 24;
		}

		public ButtonPredefines Kind { get; private set; }
	}

	public class ButtonPressedEventArgs : EventArgs
	{
		public ButtonPressedEventArgs(EditorButton button)
		{
			Button = button;
		}

		public EditorButton Button { get; private set; }
	}

	public delegate void ButtonPressedEventHandler(object sender, ButtonPressedEventArgs e);

	public class ImageComboBoxItem
	{
		public ImageComboBoxItem(string description, object value, int imageIndex)
		{
			Description = description;
			Value = value;
			ImageIndex = imageIndex;
		}

		public string Description { get; private set; }
		public object Value { get; private set; }
		public int ImageIndex { get; private set; }

		public override string ToString()
		{
			return Description;
		}
	}
}

namespace DevExpress.XtraEditors.Repository
{
	public class RepositoryItem : ISupportInitialize
	{
		public UserLookAndFeel LookAndFeel { get; } = new UserLookAndFeel();

		public void BeginInit()
		{
		}

		public virtual void EndInit()
		{
		}
	}

	public class RepositoryItemButtonEdit : RepositoryItem
	{
		private readonly ComboBoxEdit m_owner;

		internal RepositoryItemButtonEdit(ComboBoxEdit owner)
		{
			m_owner = owner;
		}

		public List<EditorButton> Buttons { get; } = new List<EditorButton>();

		public TextEditStyles TextEditStyle
		{
			set { m_owner.Combo.DropDownStyle = value == TextEditStyles.DisableTextEditor ? ComboBoxStyle.DropDownList : ComboBoxStyle.DropDown; }
		}

		/// <summary>Puts the glyph buttons beside the editor once InitializeComponent has added them.</summary>
		public override void EndInit()
		{
			foreach (EditorButton button in Buttons)
			{
				if (button.Kind == ButtonPredefines.Glyph)
				{
					m_owner.AddButton(button);
				}
			}
		}
	}

	public class RepositoryItemComboBox : RepositoryItemButtonEdit
	{
		internal RepositoryItemComboBox(ComboBoxEdit owner, ComboBox.ObjectCollection items) : base(owner)
		{
			Items = items;
		}

		public ComboBox.ObjectCollection Items { get; private set; }
		public ImageList SmallImages { get; set; }
		public string NullText { get; set; }
	}
}

namespace DevExpress.XtraEditors
{
	public class TextEdit : TextBox
	{
		public RepositoryItem Properties { get; } = new RepositoryItem();

		public object EditValue
		{
			get { return Text; }
			set { Text = Convert.ToString(value); }
		}
	}

	/// <summary>A combo box with its glyph buttons to the right. EditValue is the text shown.</summary>
	public class ComboBoxEdit : Panel
	{
		internal readonly ComboBox Combo = new ComboBox { Dock = DockStyle.Fill };

		public ComboBoxEdit()
		{
			Properties = new RepositoryItemComboBox(this, Combo.Items);
			Controls.Add(Combo);
			Combo.DropDown += Combo_DropDown;
			Combo.SelectedIndexChanged += (sender, e) => SelectedIndexChanged?.Invoke(this, e);
			Combo.TextChanged += (sender, e) => EditValueChanged?.Invoke(this, e);
		}

		public event CancelEventHandler QueryPopUp;
		public event ButtonPressedEventHandler ButtonClick;
		public event EventHandler EditValueChanged;
		public event EventHandler SelectedIndexChanged;

		public RepositoryItemComboBox Properties { get; private set; }

		public object SelectedItem
		{
			get { return Combo.SelectedItem; }
			set { Combo.SelectedItem = value; }
		}

		public object EditValue
		{
			get { return Combo.Text.Length == 0 ? null : Combo.Text; }
			set { Combo.Text = Convert.ToString(value); }
		}

		public new bool Focus()
		{
			return Combo.Focus();
		}

		/// <summary>
		/// Raises QueryPopUp. A list that was empty does not drop down, so once filled it is dropped again.
		/// </summary>
		private void Combo_DropDown(object sender, EventArgs e)
		{
			int count = Combo.Items.Count;
			QueryPopUp?.Invoke(this, new CancelEventArgs());
			if (count == 0 && Combo.Items.Count > 0)
			{
				BeginInvoke(new Action(() => Combo.DroppedDown = true));
			}
		}

		internal void AddButton(EditorButton button)
		{
			Controls.Add(button);
			button.Click += (sender, e) => ButtonClick?.Invoke(this, new ButtonPressedEventArgs(button));
		}
	}

	public class ImageComboBoxEdit : ComboBoxEdit
	{
	}

	public class LabelControl : Label
	{
		public LabelControl()
		{
			AutoSize = true;
		}
	}

	/// <summary>
	/// Sets the form's DialogResult after its Click handlers have run, as it happens on Windows
	/// (Mono closes a dialog as soon as the result is set).
	/// </summary>
	public class SimpleButton : Button
	{
		public new DialogResult DialogResult { get; set; }

		protected override void OnClick(EventArgs e)
		{
			base.OnClick(e);
			Form form = FindForm();
			if (form != null && DialogResult != DialogResult.None)
			{
				form.DialogResult = DialogResult;
			}
		}
	}

	public class PanelControl : Panel, ISupportInitialize
	{
		public new BorderStyles BorderStyle
		{
			set { base.BorderStyle = value == BorderStyles.NoBorder ? System.Windows.Forms.BorderStyle.None : System.Windows.Forms.BorderStyle.FixedSingle; }
		}

		public void BeginInit()
		{
		}

		public void EndInit()
		{
		}
	}
}

namespace DevExpress.XtraTab
{
	public class XtraTabPage : TabPage
	{
	}

	public class XtraTabControl : TabControl, ISupportInitialize
	{
		public XtraTabPage SelectedTabPage
		{
			get { return (XtraTabPage)SelectedTab; }
			set { SelectedTab = value; }
		}

		public void BeginInit()
		{
		}

		public void EndInit()
		{
		}
	}
}

namespace DevExpress.XtraBars
{
	public enum BarItemVisibility { Always, Never }

	public class ItemClickEventArgs : EventArgs
	{
	}

	/// <summary>A bar button: Caption is its text, Hint its tool tip.</summary>
	public class BarButtonItem : ToolStripButton
	{
		public event EventHandler<ItemClickEventArgs> ItemClick;

		public string Caption
		{
			get { return Text; }
			set { Text = value; }
		}

		public string Hint
		{
			get { return ToolTipText; }
			set { ToolTipText = value; }
		}

		public BarItemVisibility Visibility
		{
			get { return Available ? BarItemVisibility.Always : BarItemVisibility.Never; }
			set { Available = value != BarItemVisibility.Never; }
		}

		protected override void OnClick(EventArgs e)
		{
			base.OnClick(e);
			ItemClick?.Invoke(this, new ItemClickEventArgs());
		}
	}
}
