/*
 * Puts a PropertyGrid with OK and Cancel buttons on a form, where each button's DialogResult
 * closes the form when it is shown as a dialog. The constructor builds the controls and then
 * points the grid at the target; the four-argument overload also picks the sort order and moves
 * the selection into one category.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Eisei
{
	/// <summary>
	/// 設定編集ダイアログ。target の公開プロパティをプロパティグリッドでその場で編集する。
	/// 値は入力した時点で target に書き込まれるため、キャンセルは戻り値を Cancel にするだけで
	/// 元には戻さない。
	/// </summary>
	public class PropertyEditDialog : Form
	{
		private System.ComponentModel.IContainer components;
		private PropertyGrid propertyGrid;
		private Button buttonOK;
		private Button buttonCancel;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public PropertyEditDialog(object target, string title)
		{
			InitializeComponent();
			this.Text = title;
			// Must follow InitializeComponent, which creates the grid.
			this.propertyGrid.SelectedObject = target;
		}

		/// <summary>
		/// categorized が true のとき項目を分類ごとに並べ、category の分類を選んだ状態で開く。
		/// </summary>
		public PropertyEditDialog(object target, string title, bool categorized, string category)
			: this(target, title)
		{
			// Sorting comes first so that the root walked below holds category rows; when sorted
			// alphabetically it holds none, and this loop selects no item.
			this.propertyGrid.PropertySort = categorized ? PropertySort.Categorized : PropertySort.Alphabetical;
			GridItem root = this.propertyGrid.SelectedGridItem;
			while (root.Parent != null) root = root.Parent;
			foreach (GridItem item in root.GridItems)
			{
				// The first item of the category is selected, so its description shows below.
				if (item.GridItemType == GridItemType.Category && item.Label == category) item.GridItems[0].Select();
			}
		}

		/// <summary>
		/// デザイナによって使われています。
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null) { components.Dispose(); }
			base.Dispose(disposing);
		}

		#region Windows フォーム デザイナで生成されたコード
		/// <summary>
		/// デザイナ サポートに必要なメソッドです。
		/// このメソッドの内容をコード エディタで変更しないでください。
		/// </summary>
		private void InitializeComponent()
		{
			this.propertyGrid = new System.Windows.Forms.PropertyGrid();
			this.buttonOK = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// propertyGrid
			// 
			this.propertyGrid.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.propertyGrid.Font = new System.Drawing.Font("MS UI Gothic", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.propertyGrid.Location = new System.Drawing.Point(12, 12);
			this.propertyGrid.Name = "propertyGrid";
			this.propertyGrid.Size = new System.Drawing.Size(436, 400);
			this.propertyGrid.TabIndex = 0;
			this.propertyGrid.ToolbarVisible = false;
			// 
			// buttonOK
			// 
			this.buttonOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.buttonOK.Font = new System.Drawing.Font("MS UI Gothic", 16F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(128)));
			this.buttonOK.Location = new System.Drawing.Point(222, 422);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.Size = new System.Drawing.Size(110, 30);
			this.buttonOK.TabIndex = 1;
			this.buttonOK.Text = "OK";
			this.buttonOK.UseVisualStyleBackColor = true;
			// 
			// buttonCancel
			// 
			this.buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.Font = new System.Drawing.Font("MS UI Gothic", 16F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(128)));
			this.buttonCancel.Location = new System.Drawing.Point(338, 422);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new System.Drawing.Size(110, 30);
			this.buttonCancel.TabIndex = 2;
			this.buttonCancel.Text = "キャンセル";
			this.buttonCancel.UseVisualStyleBackColor = true;
			// 
			// PropertyEditDialog
			// 
			this.AcceptButton = this.buttonOK;
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.CancelButton = this.buttonCancel;
			this.ClientSize = new System.Drawing.Size(460, 464);
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.buttonOK);
			this.Controls.Add(this.propertyGrid);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "PropertyEditDialog";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.ResumeLayout(false);
		}
		#endregion
	}
}
