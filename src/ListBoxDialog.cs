/*
 * Shows a modal list for picking one or several strings, optionally with the current item marked
 * and an extra item that means clearing the choice. The constructor fills the list and sets the
 * preselection. The OK button, or a double-click, copies the selection into selectedIndices and
 * the deselected flag, which the public properties read after the dialog closes. Indices refer to
 * the caller's items array.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Eisei
{
	/// <summary>
	/// 一覧から項目を選ぶダイアログ。
	/// ShowDialog()がOKを返したとき、選ばれた項目を読み取る。
	/// </summary>
	public class ListBoxDialog : Form
	{
		/// <summary>
		/// 選ばれた項目の番号（複数選択では先頭）。何も選ばれていないとき、「解除」が選ばれたときは-1
		/// </summary>
		public int SelectedIndex { get { return selectedIndices.Length > 0 ? selectedIndices[0] : -1; } }
		/// <summary>
		/// 選ばれた項目の番号（小さい順）
		/// </summary>
		public int[] SelectedIndices { get { return selectedIndices; } }
		/// <summary>
		/// 選ばれた項目の文字列（渡された文字列そのまま）
		/// </summary>
		public string[] SelectedStrings
		{
			get
			{
				// Each index is looked up in items, not in the list box, so a suffix added through
				// currentItemLabel is not returned; the result is empty after Cancel or after the
				// deselect item is chosen.
				string[] s = new string[selectedIndices.Length];
				for (int i = 0; i < s.Length; i++) s[i] = items[selectedIndices[i]];
				return s;
			}
		}
		/// <summary>
		/// 「解除」の項目が選ばれた
		/// </summary>
		public bool Deselected { get { return deselected; } }

		#region 非公開
		private string[] items;
		/// <summary>
		/// Starting empty makes SelectedIndex -1 and SelectedStrings empty if the dialog is
		/// cancelled.
		/// </summary>
		private int[] selectedIndices = new int[0];
		private bool deselected = false;
		/// <summary>
		/// The extra "deselect" item is added after the given items, so it is never one of their
		/// indices; -1 when there is none.
		/// </summary>
		private int deselectIndex = -1;

		private System.ComponentModel.IContainer components = null;
		private Label labelMessage;
		private ListBox listBox;
		private Button buttonOK;
		private Button buttonCxl;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="title">タイトル</param>
		/// <param name="message">説明</param>
		/// <param name="items">項目</param>
		/// <param name="multiSelect">複数選択可</param>
		/// <param name="initialIndex">最初に選んでおく項目(-1:なし)</param>
		/// <param name="currentItemLabel">最初に選んでおく項目の後ろに付ける文字列</param>
		/// <param name="deselectItemLabel">「解除」の項目の文字列(null:なし)</param>
		public ListBoxDialog(string title, string message, string[] items, bool multiSelect = false, int initialIndex = -1, string currentItemLabel = null, string deselectItemLabel = null)
		{
			InitializeComponent();
			this.Text = title;
			this.labelMessage.Text = message;
			this.items = items;
			this.listBox.SelectionMode = multiSelect ? SelectionMode.MultiExtended : SelectionMode.One;
			this.listBox.Items.AddRange(items);
			if (initialIndex >= 0 && initialIndex < items.Length)
			{
				// Only the shown text gets the suffix; items keeps the plain string.
				if (currentItemLabel != null) this.listBox.Items[initialIndex] = items[initialIndex] + currentItemLabel;
				this.listBox.SelectedIndex = initialIndex;
			}
			// Add returns the new index, which equals items.Length here; with three items
			// deselectIndex becomes 3.
			if (deselectItemLabel != null) deselectIndex = this.listBox.Items.Add(deselectItemLabel);
			// OK starts disabled in InitializeComponent, so it has to be enabled here when an item
			// was preselected.
			this.buttonOK.Enabled = this.listBox.SelectedIndices.Count > 0;
		}

		/// <summary>
		/// デザイナによって使われています。
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null) { components.Dispose(); }
			base.Dispose(disposing);
		}

		private void listBox_SelectedIndexChanged(object sender, EventArgs e)
		{
			// OK stays disabled until something is chosen, so callers can index with the result.
			this.buttonOK.Enabled = this.listBox.SelectedIndices.Count > 0;
		}

		private void listBox_DoubleClick(object sender, EventArgs e)
		{
			// A double-click with nothing selected does nothing, so no empty result is returned as
			// OK.
			if (this.listBox.SelectedIndices.Count == 0) return;
			buttonOK_Click(sender, e);
			// The OK button closes the dialog through its own DialogResult; a double-click must
			// set it here to close the dialog the same way.
			this.DialogResult = DialogResult.OK;
		}

		/// <summary>
		/// The choice is copied out here, so it can be read after the dialog has closed.
		/// </summary>
		private void buttonOK_Click(object sender, EventArgs e)
		{
			int[] indices = new int[this.listBox.SelectedIndices.Count];
			int count = 0;
			foreach (int i in this.listBox.SelectedIndices)
			{
				// In multi-select, choosing the deselect item together with others discards the
				// others as well, because selectedIndices is then set to empty.
				if (i == deselectIndex) deselected = true;
				else indices[count++] = i;
			}
			Array.Resize(ref indices, count);
			// Sorting makes the ascending order that SelectedIndices promises explicit.
			Array.Sort(indices);
			selectedIndices = deselected ? new int[0] : indices;
		}

		#region Windows フォーム デザイナで生成されたコード 
		/// <summary>
		/// デザイナ サポートに必要なメソッドです。
		/// このメソッドの内容をコード エディタで変更しないでください。
		/// </summary>
		private void InitializeComponent()
		{
			this.labelMessage = new System.Windows.Forms.Label();
			this.listBox = new System.Windows.Forms.ListBox();
			this.buttonOK = new System.Windows.Forms.Button();
			this.buttonCxl = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// labelMessage
			// 
			this.labelMessage.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.labelMessage.Font = new System.Drawing.Font("MS UI Gothic", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.labelMessage.Location = new System.Drawing.Point(12, 9);
			this.labelMessage.Name = "labelMessage";
			this.labelMessage.Size = new System.Drawing.Size(470, 88);
			this.labelMessage.TabIndex = 0;
			this.labelMessage.Text = "説明";
			// 
			// listBox
			// 
			this.listBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.listBox.Font = new System.Drawing.Font("MS UI Gothic", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.listBox.FormattingEnabled = true;
			this.listBox.HorizontalScrollbar = true;
			this.listBox.IntegralHeight = false;
			this.listBox.Location = new System.Drawing.Point(12, 100);
			this.listBox.Name = "listBox";
			this.listBox.Size = new System.Drawing.Size(470, 176);
			this.listBox.TabIndex = 1;
			this.listBox.SelectedIndexChanged += new System.EventHandler(this.listBox_SelectedIndexChanged);
			this.listBox.DoubleClick += new System.EventHandler(this.listBox_DoubleClick);
			// 
			// buttonOK
			// 
			this.buttonOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.buttonOK.Enabled = false;
			this.buttonOK.Font = new System.Drawing.Font("MS UI Gothic", 16F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(128)));
			this.buttonOK.Location = new System.Drawing.Point(256, 288);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.Size = new System.Drawing.Size(110, 30);
			this.buttonOK.TabIndex = 2;
			this.buttonOK.Text = "OK";
			this.buttonOK.UseVisualStyleBackColor = true;
			this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
			// 
			// buttonCxl
			// 
			this.buttonCxl.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonCxl.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCxl.Font = new System.Drawing.Font("MS UI Gothic", 16F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(128)));
			this.buttonCxl.Location = new System.Drawing.Point(372, 288);
			this.buttonCxl.Name = "buttonCxl";
			this.buttonCxl.Size = new System.Drawing.Size(110, 30);
			this.buttonCxl.TabIndex = 3;
			this.buttonCxl.Text = "キャンセル";
			this.buttonCxl.UseVisualStyleBackColor = true;
			// 
			// ListBoxDialog
			// 
			this.AcceptButton = this.buttonOK;
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.CancelButton = this.buttonCxl;
			this.ClientSize = new System.Drawing.Size(494, 330);
			this.Controls.Add(this.labelMessage);
			this.Controls.Add(this.listBox);
			this.Controls.Add(this.buttonOK);
			this.Controls.Add(this.buttonCxl);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.MinimumSize = new System.Drawing.Size(360, 240);
			this.Name = "ListBoxDialog";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.ResumeLayout(false);
		}
		#endregion
		#endregion
	}
}
