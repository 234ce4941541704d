/*
 * Reorders the tiled images on a private copy of the caller's order array. Each up or down press
 * swaps two neighbouring entries and rebuilds the list so the selection follows the moved image.
 * OK copies the working order back into the caller's array. Cancel leaves the caller's array
 * untouched.
 */
using System;
using System.Windows.Forms;

namespace Eisei
{
	/// <summary>
	/// 「並べる」表示での画像の順番を並べ替えるダイアログ。
	/// tileOrder[表示位置] = MdiChildren の番号。OK のときだけ、渡された配列をその場で書き換える。
	/// </summary>
	public class ChildrenOrder : Form
	{
		/// <summary>
		/// This is the caller's array, and it is written only when OK is pressed.
		/// </summary>
		private int[] tileOrder;
		/// <summary>
		/// The working copy; each entry is an index into children.
		/// </summary>
		private int[] order;
		/// <summary>
		/// Snapshot taken at construction; every value in order must be a valid index into it.
		/// </summary>
		private Form[] children;

		private System.ComponentModel.IContainer components;
		private Label labelExplain;
		private ListBox listBoxOrder;
		private Button buttonUp;
		private Button buttonDown;
		private Button buttonOK;
		private Button buttonCxl;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public ChildrenOrder(MdiClient mdiClient, int[] tileOrder)
		{
			InitializeComponent();
			this.tileOrder = tileOrder;
			this.order = (int[])tileOrder.Clone();
			this.children = mdiClient.MdiChildren;
			// Selects the first row; with an empty order nothing is selected.
			showList(0);
		}

		/// <summary>
		/// 今の順番で一覧を作り直し、index の行を選択する
		/// </summary>
		private void showList(int index)
		{
			listBoxOrder.BeginUpdate();
			listBoxOrder.Items.Clear();
			for (int i = 0; i < order.Length; i++)
			{
				// Rows are numbered from 1, e.g. "1. " before the first image's title.
				listBoxOrder.Items.Add((i + 1).ToString() + ". " + children[order[i]].Text);
			}
			listBoxOrder.EndUpdate();
			if (index >= 0 && index < order.Length) listBoxOrder.SelectedIndex = index;
		}

		/// <summary>
		/// 選択した行を step だけ動かす（-1 で上へ、1 で下へ）
		/// </summary>
		private void move(int step)
		{
			int i = listBoxOrder.SelectedIndex;
			// Does nothing with no selection or past either end, e.g. moving row 0 up gives -1.
			if (i < 0 || i + step < 0 || i + step >= order.Length) return;
			int tmp = order[i];
			order[i] = order[i + step];
			order[i + step] = tmp;
			// Reselects the row at its new place, so repeated presses keep moving the same image.
			showList(i + step);
		}

		private void buttonUp_Click(object sender, EventArgs e)
		{
			move(-1);
		}

		private void buttonDown_Click(object sender, EventArgs e)
		{
			move(1);
		}

		/// <summary>
		/// Runs before the OK DialogResult closes the form, and also when Enter triggers OK as
		/// AcceptButton.
		/// </summary>
		private void buttonOK_Click(object sender, EventArgs e)
		{
			// The caller keeps its own array, so the new order is copied into it.
			Array.Copy(order, tileOrder, order.Length);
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
			this.labelExplain = new System.Windows.Forms.Label();
			this.listBoxOrder = new System.Windows.Forms.ListBox();
			this.buttonUp = new System.Windows.Forms.Button();
			this.buttonDown = new System.Windows.Forms.Button();
			this.buttonOK = new System.Windows.Forms.Button();
			this.buttonCxl = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// labelExplain
			// 
			this.labelExplain.Font = new System.Drawing.Font("MS UI Gothic", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.labelExplain.Location = new System.Drawing.Point(12, 9);
			this.labelExplain.Name = "labelExplain";
			this.labelExplain.Size = new System.Drawing.Size(450, 30);
			this.labelExplain.TabIndex = 0;
			this.labelExplain.Text = "画像を並べる順番（左上から右へ、上の行から下の行へ）です。\r\n画像を選んで「上へ」「下へ」で入れ替えてください。";
			// 
			// listBoxOrder
			// 
			this.listBoxOrder.Font = new System.Drawing.Font("MS UI Gothic", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.listBoxOrder.FormattingEnabled = true;
			this.listBoxOrder.HorizontalScrollbar = true;
			this.listBoxOrder.IntegralHeight = false;
			this.listBoxOrder.Location = new System.Drawing.Point(12, 44);
			this.listBoxOrder.Name = "listBoxOrder";
			this.listBoxOrder.Size = new System.Drawing.Size(360, 200);
			this.listBoxOrder.TabIndex = 1;
			// 
			// buttonUp
			// 
			this.buttonUp.Font = new System.Drawing.Font("MS UI Gothic", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.buttonUp.Location = new System.Drawing.Point(382, 44);
			this.buttonUp.Name = "buttonUp";
			this.buttonUp.Size = new System.Drawing.Size(80, 25);
			this.buttonUp.TabIndex = 2;
			this.buttonUp.Text = "上へ";
			this.buttonUp.UseVisualStyleBackColor = true;
			this.buttonUp.Click += new System.EventHandler(this.buttonUp_Click);
			// 
			// buttonDown
			// 
			this.buttonDown.Font = new System.Drawing.Font("MS UI Gothic", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.buttonDown.Location = new System.Drawing.Point(382, 75);
			this.buttonDown.Name = "buttonDown";
			this.buttonDown.Size = new System.Drawing.Size(80, 25);
			this.buttonDown.TabIndex = 3;
			this.buttonDown.Text = "下へ";
			this.buttonDown.UseVisualStyleBackColor = true;
			this.buttonDown.Click += new System.EventHandler(this.buttonDown_Click);
			// 
			// buttonOK
			// 
			this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.buttonOK.Font = new System.Drawing.Font("MS UI Gothic", 16F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(128)));
			this.buttonOK.Location = new System.Drawing.Point(236, 254);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.Size = new System.Drawing.Size(110, 30);
			this.buttonOK.TabIndex = 4;
			this.buttonOK.Text = "OK";
			this.buttonOK.UseVisualStyleBackColor = true;
			this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
			// 
			// buttonCxl
			// 
			this.buttonCxl.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCxl.Font = new System.Drawing.Font("MS UI Gothic", 16F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(128)));
			this.buttonCxl.Location = new System.Drawing.Point(352, 254);
			this.buttonCxl.Name = "buttonCxl";
			this.buttonCxl.Size = new System.Drawing.Size(110, 30);
			this.buttonCxl.TabIndex = 5;
			this.buttonCxl.Text = "キャンセル";
			this.buttonCxl.UseVisualStyleBackColor = true;
			// 
			// ChildrenOrder
			// 
			this.AcceptButton = this.buttonOK;
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.CancelButton = this.buttonCxl;
			this.ClientSize = new System.Drawing.Size(474, 296);
			this.Controls.Add(this.buttonCxl);
			this.Controls.Add(this.buttonOK);
			this.Controls.Add(this.buttonDown);
			this.Controls.Add(this.buttonUp);
			this.Controls.Add(this.listBoxOrder);
			this.Controls.Add(this.labelExplain);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ChildrenOrder";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "順番の並べ替え";
			this.ResumeLayout(false);
		}
		#endregion
	}
}
