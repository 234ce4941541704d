/*
 * A modal dialog asks whether to save an image before closing and shows its file name read-only.
 * The pressed button returns Yes, No or Cancel; Enter selects Yes and Escape selects Cancel.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Eisei {
	public class SaveCheckMessageBox : Form {
		/// <summary>
		/// Required designer variable.
		/// </summary>
		Button buttonNo;
		static SaveCheckMessageBox _form; //複数使われることはもうなくなった。
		Button buttonYes;
		Button buttonCxl;
		Label label1;
		IContainer components;
		Label label2;
		TextBox textBoxFileName;
		public SaveCheckMessageBox(string filename) {
			this.InitializeComponent();
			textBoxFileName.Text=filename;
		}
		/// <summary>
		/// Each call builds a new form and stores it in the static field.
		/// </summary>
		public static DialogResult ShowMessage(string filename) {
			_form=new SaveCheckMessageBox(filename);
			return _form.ShowDialog();
		}
		protected override void Dispose(bool disposing) {
			if (disposing && this.components != null) {
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}
		private void InitializeComponent() {
			this.buttonNo=new System.Windows.Forms.Button();
			this.buttonYes=new System.Windows.Forms.Button();
			this.buttonCxl=new System.Windows.Forms.Button();
			this.label1=new System.Windows.Forms.Label();
			this.label2=new System.Windows.Forms.Label();
			this.textBoxFileName=new System.Windows.Forms.TextBox();
			this.SuspendLayout();
			// 
			// buttonNo
			// 
			this.buttonNo.DialogResult=System.Windows.Forms.DialogResult.No;
			this.buttonNo.Font=new System.Drawing.Font("MS UI Gothic", 15F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
			this.buttonNo.Image=global::Eisei.Properties.Resources.batsu;
			this.buttonNo.ImageAlign=System.Drawing.ContentAlignment.MiddleLeft;
			this.buttonNo.Location=new System.Drawing.Point(201, 83);
			this.buttonNo.Name="buttonNo";
			this.buttonNo.Padding=new System.Windows.Forms.Padding(5, 0, 0, 0);
			this.buttonNo.Size=new System.Drawing.Size(190, 40);
			this.buttonNo.TabIndex=1;
			this.buttonNo.Text="いいえ。\r\n保存せずに閉じます。";
			this.buttonNo.TextAlign=System.Drawing.ContentAlignment.MiddleLeft;
			this.buttonNo.TextImageRelation=System.Windows.Forms.TextImageRelation.ImageBeforeText;
			this.buttonNo.UseVisualStyleBackColor=true;
			// 
			// buttonYes
			// 
			this.buttonYes.DialogResult=System.Windows.Forms.DialogResult.Yes;
			this.buttonYes.Font=new System.Drawing.Font("MS UI Gothic", 15F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(128)));
			this.buttonYes.Image=global::Eisei.Properties.Resources.maru;
			this.buttonYes.ImageAlign=System.Drawing.ContentAlignment.MiddleLeft;
			this.buttonYes.Location=new System.Drawing.Point(12, 83);
			this.buttonYes.Name="buttonYes";
			this.buttonYes.Padding=new System.Windows.Forms.Padding(5, 0, 0, 0);
			this.buttonYes.Size=new System.Drawing.Size(180, 40);
			this.buttonYes.TabIndex=0;
			this.buttonYes.Text="はい。\r\n保存して閉じます。";
			this.buttonYes.TextAlign=System.Drawing.ContentAlignment.MiddleLeft;
			this.buttonYes.TextImageRelation=System.Windows.Forms.TextImageRelation.ImageBeforeText;
			this.buttonYes.UseVisualStyleBackColor=true;
			// 
			// buttonCxl
			// 
			this.buttonCxl.DialogResult=System.Windows.Forms.DialogResult.Cancel;
			this.buttonCxl.Font=new System.Drawing.Font("MS UI Gothic", 13F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
			this.buttonCxl.Location=new System.Drawing.Point(400, 83);
			this.buttonCxl.Name="buttonCxl";
			this.buttonCxl.Size=new System.Drawing.Size(132, 40);
			this.buttonCxl.TabIndex=2;
			this.buttonCxl.Text="キャンセル\r\n（前の画面に戻ります）";
			this.buttonCxl.TextAlign=System.Drawing.ContentAlignment.MiddleLeft;
			this.buttonCxl.UseVisualStyleBackColor=true;
			// 
			// label1
			// 
			this.label1.AutoSize=true;
			this.label1.Font=new System.Drawing.Font("MS UI Gothic", 15F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(128)));
			this.label1.Location=new System.Drawing.Point(12, 11);
			this.label1.Name="label1";
			this.label1.Size=new System.Drawing.Size(183, 15);
			this.label1.TabIndex=5;
			this.label1.Text="この画像は保存していません。";
			// 
			// label2
			// 
			this.label2.AutoSize=true;
			this.label2.Font=new System.Drawing.Font("MS UI Gothic", 15F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(128)));
			this.label2.Location=new System.Drawing.Point(12, 60);
			this.label2.Name="label2";
			this.label2.Size=new System.Drawing.Size(163, 15);
			this.label2.TabIndex=5;
			this.label2.Text="閉じる前に保存しますか？";
			// 
			// textBoxFileName
			// 
			this.textBoxFileName.Font=new System.Drawing.Font("MS UI Gothic", 15F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(128)));
			this.textBoxFileName.Location=new System.Drawing.Point(12, 32);
			this.textBoxFileName.Name="textBoxFileName";
			this.textBoxFileName.ReadOnly=true;
			this.textBoxFileName.Size=new System.Drawing.Size(520, 22);
			this.textBoxFileName.TabIndex=0;
			this.textBoxFileName.TabStop=false;
			// 
			// SaveCheckMessageBox
			// 
			this.AcceptButton=this.buttonYes;
			this.AutoScaleMode=System.Windows.Forms.AutoScaleMode.None;
			this.CancelButton=this.buttonCxl;
			this.ClientSize=new System.Drawing.Size(544, 135);
			this.Controls.Add(this.textBoxFileName);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.buttonCxl);
			this.Controls.Add(this.buttonNo);
			this.Controls.Add(this.buttonYes);
			this.FormBorderStyle=System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox=false;
			this.MinimizeBox=false;
			this.Name="EditableMessageBox";
			this.ShowIcon=false;
			this.ShowInTaskbar=false;
			this.StartPosition=System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text="ファイル保存の確認";
			this.ResumeLayout(false);
			this.PerformLayout();

		}
	}
}
