/*
 * A Windows Forms dialog that builds an InfoMap coordinate system from a chosen projection and
 * zone, or a typed WKT string, plus the image's upper-left location, pixel spacing and rotation.
 * The constructor creates MapInfo_org from the source map info and finds the image's centre
 * lat/lon. Control events then rebuild MapInfo in one of two ways: updateProjectionAndGeoTransform
 * when the projection changes, and updateGeoTransform when location, resolution or rotation
 * change. Each rebuild is followed by showGeoTransform, which puts the new values back into the
 * controls. In warp mode the dialog also works out output pixel counts and offers an interpolation
 * choice; otherwise it hides those controls. The results are left in the public fields MapInfo,
 * PixelsX, PixelsY and Interpolation.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Eisei {
	public class ReprojectDialog : System.Windows.Forms.Form {
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Button buttonCxl;
		private System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.TextBox textBoxResY;
		private System.Windows.Forms.TextBox textBoxResX;
		private System.Windows.Forms.Label labelUnit;
		private System.Windows.Forms.Label label17;
		private System.Windows.Forms.Label label13;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.ComboBox comboBoxLocFormat;
		private System.Windows.Forms.Label labelLocY;
		private System.Windows.Forms.Label labelLocX;
		private System.Windows.Forms.TextBox textBoxLonDecimal;
		private System.Windows.Forms.TextBox textBoxRotation;
		private System.Windows.Forms.TextBox textBoxLatDeg;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.TextBox textBoxLatMin;
		private System.Windows.Forms.TextBox textBoxLonSec;
		private System.Windows.Forms.TextBox textBoxLatSec;
		private System.Windows.Forms.TextBox textBoxLonMin;
		private System.Windows.Forms.TextBox textBoxLonDeg;
		private System.Windows.Forms.TextBox textBoxLatDecimal;
		private System.Windows.Forms.GroupBox groupBoxProj;
		private System.Windows.Forms.Label label27;
		private System.Windows.Forms.ListBox listBoxProjection;
		private System.Windows.Forms.ComboBox comboBoxZone;
		private System.Windows.Forms.CheckBox checkBoxUseWkt;
		private System.Windows.Forms.TextBox textBoxWktString;
		private System.Windows.Forms.Label labelInterp;
		private System.Windows.Forms.ComboBox comboBoxInterp;
		private System.Windows.Forms.Button buttonDelete;
		private System.Windows.Forms.Label labelExplain;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Label label9;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label labelPixels;
		private System.Windows.Forms.Label labelPixelsY;
		private System.Windows.Forms.Label labelPixelsX;
		private System.Windows.Forms.Label labelPixelsBy;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.Button buttonLoad;
		/// <summary>
		/// Index of the selected comboBoxInterp entry (0 to 3). The constructor's initial selection
		/// sets it to 1.
		/// </summary>
		public int Interpolation = 0;
		/// <summary>
		/// Output pixel counts. They are only assigned in warp mode; otherwise they stay 0.
		/// </summary>
		public int PixelsX = 0;
		public int PixelsY = 0;
		/// <summary>
		/// Current coordinate system. Every update disposes the old instance before building a new
		/// one, and dispose_addedRoutine releases the last one.
		/// </summary>
		public InfoMap MapInfo = null;
		/// <summary>
		/// Own InfoMap built from the source image's map info, or null when the source had none. In
		/// that case rebuilds use defaultGeoTransform instead.
		/// </summary>
		private InfoMap MapInfo_org = null;
		private int pixelsX_org;
		private int pixelsY_org;
		/// <summary>
		/// Lat/lon at the source image's centre pixel, or (0, 0) without source map info. It is
		/// copied into every ProjectionParameter before its WKT is generated.
		/// </summary>
		private LatLon centerLatLon;
		/// <summary>
		/// 121 entries: index 0 is the automatic zone, 1 to 60 are zones 1 to 60 N, and 61 to 120
		/// are zones 1 to 60 S. The combo index is passed directly as prj.Zone.
		/// </summary>
		private string[] zoneListUTM;
		/// <summary>
		/// 19 entries, "1系" to "19系", at indices 0 to 18.
		/// </summary>
		private string[] zoneListJapan;
		/// <summary>
		/// Working spacing values edited by the user. They are reset from MapInfo whenever the
		/// projection is rebuilt.
		/// </summary>
		private double resX, resY;
		/// <summary>
		/// Working upper-left location, in map coordinates.
		/// </summary>
		private double locX, locY;
		private double rotation;
		/// <summary>
		/// Spacing recorded at the last projection rebuild. updateGeoTransform scales recPixelsX
		/// and recPixelsY against it.
		/// </summary>
		private double recResX, recResY;
		/// <summary>
		/// Pixel counts returned by the InfoMap constructor for the new projection, or the source
		/// size when the projection is unchanged.
		/// </summary>
		private int recPixelsX, recPixelsY;
		/// <summary>
		/// Parallel arrays. They are stored only when their lengths match, so lbd.SelectedIndex
		/// indexes both.
		/// </summary>
		private string[] nameList;
		private IForm[] formList;
		private bool warpMode = false;

		//Dispose
		protected override void Dispose(bool disposing) {
			if (disposing) {
				if (components != null) {
					components.Dispose();
				}
			}
			// dispose_addedRoutine runs after base.Dispose whatever the value of disposing, so
			// MapInfo is released on either path.
			base.Dispose(disposing);
			dispose_addedRoutine();
		}

		#region Windows フォーム デザイナで生成されたコード
		/// <summary>
		/// Layout for the controls. Each decimal location box sits on top of the matching
		/// degree/minute/second boxes, and comboBoxLocFormat switches which set is visible. Most
		/// text boxes send Click as well as Leave to their Leave handler, so clicking into a box
		/// also re-parses it; the latitude boxes use only Leave.
		/// </summary>
		private void InitializeComponent() {
			this.buttonCxl = new System.Windows.Forms.Button();
			this.buttonOK = new System.Windows.Forms.Button();
			this.textBoxResY = new System.Windows.Forms.TextBox();
			this.textBoxResX = new System.Windows.Forms.TextBox();
			this.labelUnit = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.label17 = new System.Windows.Forms.Label();
			this.textBoxRotation = new System.Windows.Forms.TextBox();
			this.label13 = new System.Windows.Forms.Label();
			this.label6 = new System.Windows.Forms.Label();
			this.label9 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.textBoxLonSec = new System.Windows.Forms.TextBox();
			this.textBoxLonMin = new System.Windows.Forms.TextBox();
			this.textBoxLonDeg = new System.Windows.Forms.TextBox();
			this.comboBoxLocFormat = new System.Windows.Forms.ComboBox();
			this.labelLocY = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.labelLocX = new System.Windows.Forms.Label();
			this.textBoxLonDecimal = new System.Windows.Forms.TextBox();
			this.textBoxLatDeg = new System.Windows.Forms.TextBox();
			this.textBoxLatMin = new System.Windows.Forms.TextBox();
			this.textBoxLatSec = new System.Windows.Forms.TextBox();
			this.textBoxLatDecimal = new System.Windows.Forms.TextBox();
			this.labelPixelsBy = new System.Windows.Forms.Label();
			this.labelPixelsY = new System.Windows.Forms.Label();
			this.labelPixelsX = new System.Windows.Forms.Label();
			this.labelPixels = new System.Windows.Forms.Label();
			this.groupBoxProj = new System.Windows.Forms.GroupBox();
			this.label27 = new System.Windows.Forms.Label();
			this.listBoxProjection = new System.Windows.Forms.ListBox();
			this.comboBoxZone = new System.Windows.Forms.ComboBox();
			this.checkBoxUseWkt = new System.Windows.Forms.CheckBox();
			this.textBoxWktString = new System.Windows.Forms.TextBox();
			this.label7 = new System.Windows.Forms.Label();
			this.labelInterp = new System.Windows.Forms.Label();
			this.comboBoxInterp = new System.Windows.Forms.ComboBox();
			this.buttonDelete = new System.Windows.Forms.Button();
			this.labelExplain = new System.Windows.Forms.Label();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.buttonLoad = new System.Windows.Forms.Button();
			this.groupBox1.SuspendLayout();
			this.groupBoxProj.SuspendLayout();
			this.groupBox2.SuspendLayout();
			this.SuspendLayout();
			// 
			// buttonCxl
			// 
			this.buttonCxl.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonCxl.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCxl.Font = new System.Drawing.Font("MS UI Gothic", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(128)));
			this.buttonCxl.Location = new System.Drawing.Point(532, 340);
			this.buttonCxl.Name = "buttonCxl";
			this.buttonCxl.Size = new System.Drawing.Size(100, 30);
			this.buttonCxl.TabIndex = 8;
			this.buttonCxl.Text = "キャンセル";
			this.buttonCxl.UseVisualStyleBackColor = true;
			// 
			// buttonOK
			// 
			this.buttonOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.buttonOK.Font = new System.Drawing.Font("MS UI Gothic", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(128)));
			this.buttonOK.Location = new System.Drawing.Point(426, 340);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.Size = new System.Drawing.Size(100, 30);
			this.buttonOK.TabIndex = 7;
			this.buttonOK.Text = "OK";
			this.buttonOK.UseVisualStyleBackColor = true;
			this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
			// 
			// textBoxResY
			// 
			this.textBoxResY.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.textBoxResY.Font = new System.Drawing.Font("MS UI Gothic", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(128)));
			this.textBoxResY.Location = new System.Drawing.Point(190, 32);
			this.textBoxResY.Name = "textBoxResY";
			this.textBoxResY.Size = new System.Drawing.Size(80, 20);
			this.textBoxResY.TabIndex = 1;
			this.textBoxResY.Text = "0";
			this.textBoxResY.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.textBoxResY.Click += new System.EventHandler(this.textBoxResY_Leave);
			this.textBoxResY.Leave += new System.EventHandler(this.textBoxResY_Leave);
			// 
			// textBoxResX
			// 
			this.textBoxResX.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.textBoxResX.Font = new System.Drawing.Font("MS UI Gothic", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(128)));
			this.textBoxResX.Location = new System.Drawing.Point(90, 32);
			this.textBoxResX.Name = "textBoxResX";
			this.textBoxResX.Size = new System.Drawing.Size(80, 20);
			this.textBoxResX.TabIndex = 0;
			this.textBoxResX.Text = "0";
			this.textBoxResX.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.textBoxResX.Click += new System.EventHandler(this.textBoxResX_Leave);
			this.textBoxResX.Leave += new System.EventHandler(this.textBoxResX_Leave);
			// 
			// labelUnit
			// 
			this.labelUnit.Location = new System.Drawing.Point(90, 54);
			this.labelUnit.Name = "labelUnit";
			this.labelUnit.Size = new System.Drawing.Size(180, 16);
			this.labelUnit.TabIndex = 2;
			this.labelUnit.Text = "単位";
			this.labelUnit.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// label4
			// 
			this.label4.AutoSize = true;
			this.label4.Location = new System.Drawing.Point(508, 304);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(52, 12);
			this.label4.TabIndex = 12;
			this.label4.Text = "(0を推奨)";
			// 
			// label17
			// 
			this.label17.AutoSize = true;
			this.label17.Location = new System.Drawing.Point(170, 36);
			this.label17.Name = "label17";
			this.label17.Size = new System.Drawing.Size(20, 13);
			this.label17.TabIndex = 2;
			this.label17.Text = "×";
			// 
			// textBoxRotation
			// 
			this.textBoxRotation.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.textBoxRotation.Font = new System.Drawing.Font("MS UI Gothic", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(128)));
			this.textBoxRotation.Location = new System.Drawing.Point(420, 300);
			this.textBoxRotation.Name = "textBoxRotation";
			this.textBoxRotation.Size = new System.Drawing.Size(80, 20);
			this.textBoxRotation.TabIndex = 3;
			this.textBoxRotation.Text = "0";
			this.textBoxRotation.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.textBoxRotation.Click += new System.EventHandler(this.textBoxRotation_Leave);
			this.textBoxRotation.Leave += new System.EventHandler(this.textBoxRotation_Leave);
			// 
			// label13
			// 
			this.label13.AutoSize = true;
			this.label13.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(128)));
			this.label13.Location = new System.Drawing.Point(190, 18);
			this.label13.Name = "label13";
			this.label13.Size = new System.Drawing.Size(17, 12);
			this.label13.TabIndex = 2;
			this.label13.Text = "縦";
			this.label13.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// label6
			// 
			this.label6.AutoSize = true;
			this.label6.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(128)));
			this.label6.Location = new System.Drawing.Point(90, 18);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(17, 12);
			this.label6.TabIndex = 2;
			this.label6.Text = "横";
			this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// label9
			// 
			this.label9.Font = new System.Drawing.Font("MS UI Gothic", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(128)));
			this.label9.Location = new System.Drawing.Point(344, 300);
			this.label9.Name = "label9";
			this.label9.Size = new System.Drawing.Size(70, 20);
			this.label9.TabIndex = 2;
			this.label9.Text = "回転角";
			this.label9.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// label2
			// 
			this.label2.Font = new System.Drawing.Font("MS UI Gothic", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(128)));
			this.label2.Location = new System.Drawing.Point(14, 32);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(70, 20);
			this.label2.TabIndex = 2;
			this.label2.Text = "解像度";
			this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.textBoxLonSec);
			this.groupBox1.Controls.Add(this.textBoxLonMin);
			this.groupBox1.Controls.Add(this.textBoxLonDeg);
			this.groupBox1.Controls.Add(this.comboBoxLocFormat);
			this.groupBox1.Controls.Add(this.labelLocY);
			this.groupBox1.Controls.Add(this.label1);
			this.groupBox1.Controls.Add(this.labelLocX);
			this.groupBox1.Controls.Add(this.textBoxLonDecimal);
			this.groupBox1.Controls.Add(this.textBoxLatDeg);
			this.groupBox1.Controls.Add(this.textBoxLatMin);
			this.groupBox1.Controls.Add(this.textBoxLatSec);
			this.groupBox1.Controls.Add(this.textBoxLatDecimal);
			this.groupBox1.Font = new System.Drawing.Font("MS UI Gothic", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(128)));
			this.groupBox1.Location = new System.Drawing.Point(330, 60);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(300, 110);
			this.groupBox1.TabIndex = 1;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "画像の左上隅の座標";
			// 
			// textBoxLonSec
			// 
			this.textBoxLonSec.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.textBoxLonSec.Font = new System.Drawing.Font("MS UI Gothic", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(128)));
			this.textBoxLonSec.Location = new System.Drawing.Point(224, 74);
			this.textBoxLonSec.Name = "textBoxLonSec";
			this.textBoxLonSec.Size = new System.Drawing.Size(60, 20);
			this.textBoxLonSec.TabIndex = 8;
			this.textBoxLonSec.Text = "0";
			this.textBoxLonSec.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.textBoxLonSec.Click += new System.EventHandler(this.textBoxLonSec_Leave);
			this.textBoxLonSec.Leave += new System.EventHandler(this.textBoxLonSec_Leave);
			// 
			// textBoxLonMin
			// 
			this.textBoxLonMin.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.textBoxLonMin.Font = new System.Drawing.Font("MS UI Gothic", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(128)));
			this.textBoxLonMin.Location = new System.Drawing.Point(194, 74);
			this.textBoxLonMin.Name = "textBoxLonMin";
			this.textBoxLonMin.Size = new System.Drawing.Size(28, 20);
			this.textBoxLonMin.TabIndex = 7;
			this.textBoxLonMin.Text = "0";
			this.textBoxLonMin.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.textBoxLonMin.Click += new System.EventHandler(this.textBoxLonMin_Leave);
			this.textBoxLonMin.Leave += new System.EventHandler(this.textBoxLonMin_Leave);
			// 
			// textBoxLonDeg
			// 
			this.textBoxLonDeg.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.textBoxLonDeg.Font = new System.Drawing.Font("MS UI Gothic", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(128)));
			this.textBoxLonDeg.Location = new System.Drawing.Point(154, 74);
			this.textBoxLonDeg.Name = "textBoxLonDeg";
			this.textBoxLonDeg.Size = new System.Drawing.Size(38, 20);
			this.textBoxLonDeg.TabIndex = 6;
			this.textBoxLonDeg.Text = "0";
			this.textBoxLonDeg.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.textBoxLonDeg.Click += new System.EventHandler(this.textBoxLonDeg_Leave);
			this.textBoxLonDeg.Leave += new System.EventHandler(this.textBoxLonDeg_Leave);
			// 
			// comboBoxLocFormat
			// 
			this.comboBoxLocFormat.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxLocFormat.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(128)));
			this.comboBoxLocFormat.FormattingEnabled = true;
			this.comboBoxLocFormat.Items.AddRange(new object[] {
            "緯経度(度分秒)",
            "緯経度(小数)",
            "地図座標"});
			this.comboBoxLocFormat.Location = new System.Drawing.Point(111, 24);
			this.comboBoxLocFormat.Name = "comboBoxLocFormat";
			this.comboBoxLocFormat.Size = new System.Drawing.Size(120, 20);
			this.comboBoxLocFormat.TabIndex = 0;
			this.comboBoxLocFormat.SelectedIndexChanged += new System.EventHandler(this.comboBoxLocFormat_SelectedIndexChanged);
			// 
			// labelLocY
			// 
			this.labelLocY.AutoSize = true;
			this.labelLocY.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(128)));
			this.labelLocY.Location = new System.Drawing.Point(154, 60);
			this.labelLocY.Name = "labelLocY";
			this.labelLocY.Size = new System.Drawing.Size(77, 12);
			this.labelLocY.TabIndex = 2;
			this.labelLocY.Text = "経度(度,分,秒)";
			this.labelLocY.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(128)));
			this.label1.Location = new System.Drawing.Point(50, 28);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(53, 12);
			this.label1.TabIndex = 2;
			this.label1.Text = "入力方法";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// labelLocX
			// 
			this.labelLocX.AutoSize = true;
			this.labelLocX.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(128)));
			this.labelLocX.Location = new System.Drawing.Point(14, 60);
			this.labelLocX.Name = "labelLocX";
			this.labelLocX.Size = new System.Drawing.Size(77, 12);
			this.labelLocX.TabIndex = 2;
			this.labelLocX.Text = "緯度(度,分,秒)";
			this.labelLocX.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// textBoxLonDecimal
			// 
			this.textBoxLonDecimal.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.textBoxLonDecimal.Font = new System.Drawing.Font("MS UI Gothic", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(128)));
			this.textBoxLonDecimal.Location = new System.Drawing.Point(154, 74);
			this.textBoxLonDecimal.Name = "textBoxLonDecimal";
			this.textBoxLonDecimal.Size = new System.Drawing.Size(130, 20);
			this.textBoxLonDecimal.TabIndex = 2;
			this.textBoxLonDecimal.Text = "0";
			this.textBoxLonDecimal.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.textBoxLonDecimal.Visible = false;
			this.textBoxLonDecimal.Click += new System.EventHandler(this.textBoxLonDecimal_Leave);
			this.textBoxLonDecimal.Leave += new System.EventHandler(this.textBoxLonDecimal_Leave);
			// 
			// textBoxLatDeg
			// 
			this.textBoxLatDeg.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.textBoxLatDeg.Font = new System.Drawing.Font("MS UI Gothic", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(128)));
			this.textBoxLatDeg.Location = new System.Drawing.Point(14, 74);
			this.textBoxLatDeg.Name = "textBoxLatDeg";
			this.textBoxLatDeg.Size = new System.Drawing.Size(38, 20);
			this.textBoxLatDeg.TabIndex = 3;
			this.textBoxLatDeg.Text = "0";
			this.textBoxLatDeg.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.textBoxLatDeg.Leave += new System.EventHandler(this.textBoxLatDeg_Leave);
			// 
			// textBoxLatMin
			// 
			this.textBoxLatMin.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.textBoxLatMin.Font = new System.Drawing.Font("MS UI Gothic", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(128)));
			this.textBoxLatMin.Location = new System.Drawing.Point(54, 74);
			this.textBoxLatMin.Name = "textBoxLatMin";
			this.textBoxLatMin.Size = new System.Drawing.Size(28, 20);
			this.textBoxLatMin.TabIndex = 4;
			this.textBoxLatMin.Text = "0";
			this.textBoxLatMin.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.textBoxLatMin.Leave += new System.EventHandler(this.textBoxLatMin_Leave);
			// 
			// textBoxLatSec
			// 
			this.textBoxLatSec.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.textBoxLatSec.Font = new System.Drawing.Font("MS UI Gothic", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(128)));
			this.textBoxLatSec.Location = new System.Drawing.Point(84, 74);
			this.textBoxLatSec.Name = "textBoxLatSec";
			this.textBoxLatSec.Size = new System.Drawing.Size(60, 20);
			this.textBoxLatSec.TabIndex = 5;
			this.textBoxLatSec.Text = "0";
			this.textBoxLatSec.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.textBoxLatSec.Leave += new System.EventHandler(this.textBoxLatSec_Leave);
			// 
			// textBoxLatDecimal
			// 
			this.textBoxLatDecimal.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.textBoxLatDecimal.Font = new System.Drawing.Font("MS UI Gothic", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(128)));
			this.textBoxLatDecimal.Location = new System.Drawing.Point(14, 74);
			this.textBoxLatDecimal.Name = "textBoxLatDecimal";
			this.textBoxLatDecimal.Size = new System.Drawing.Size(130, 20);
			this.textBoxLatDecimal.TabIndex = 1;
			this.textBoxLatDecimal.Text = "0";
			this.textBoxLatDecimal.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.textBoxLatDecimal.Visible = false;
			this.textBoxLatDecimal.Leave += new System.EventHandler(this.textBoxLatDecimal_Leave);
			// 
			// labelPixelsBy
			// 
			this.labelPixelsBy.AutoSize = true;
			this.labelPixelsBy.Location = new System.Drawing.Point(170, 82);
			this.labelPixelsBy.Name = "labelPixelsBy";
			this.labelPixelsBy.Size = new System.Drawing.Size(20, 13);
			this.labelPixelsBy.TabIndex = 2;
			this.labelPixelsBy.Text = "×";
			// 
			// labelPixelsY
			// 
			this.labelPixelsY.BackColor = System.Drawing.SystemColors.Window;
			this.labelPixelsY.Font = new System.Drawing.Font("MS UI Gothic", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(128)));
			this.labelPixelsY.Location = new System.Drawing.Point(190, 78);
			this.labelPixelsY.Name = "labelPixelsY";
			this.labelPixelsY.Size = new System.Drawing.Size(80, 20);
			this.labelPixelsY.TabIndex = 2;
			this.labelPixelsY.Text = "1";
			this.labelPixelsY.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// labelPixelsX
			// 
			this.labelPixelsX.BackColor = System.Drawing.SystemColors.Window;
			this.labelPixelsX.Font = new System.Drawing.Font("MS UI Gothic", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(128)));
			this.labelPixelsX.Location = new System.Drawing.Point(90, 78);
			this.labelPixelsX.Name = "labelPixelsX";
			this.labelPixelsX.Size = new System.Drawing.Size(80, 20);
			this.labelPixelsX.TabIndex = 2;
			this.labelPixelsX.Text = "1";
			this.labelPixelsX.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// labelPixels
			// 
			this.labelPixels.Font = new System.Drawing.Font("MS UI Gothic", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(128)));
			this.labelPixels.Location = new System.Drawing.Point(14, 78);
			this.labelPixels.Name = "labelPixels";
			this.labelPixels.Size = new System.Drawing.Size(70, 20);
			this.labelPixels.TabIndex = 2;
			this.labelPixels.Text = "画素数";
			this.labelPixels.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// groupBoxProj
			// 
			this.groupBoxProj.Controls.Add(this.label27);
			this.groupBoxProj.Controls.Add(this.listBoxProjection);
			this.groupBoxProj.Controls.Add(this.comboBoxZone);
			this.groupBoxProj.Controls.Add(this.checkBoxUseWkt);
			this.groupBoxProj.Controls.Add(this.textBoxWktString);
			this.groupBoxProj.Controls.Add(this.label7);
			this.groupBoxProj.Font = new System.Drawing.Font("MS UI Gothic", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(128)));
			this.groupBoxProj.Location = new System.Drawing.Point(10, 60);
			this.groupBoxProj.Name = "groupBoxProj";
			this.groupBoxProj.Size = new System.Drawing.Size(300, 260);
			this.groupBoxProj.TabIndex = 0;
			this.groupBoxProj.TabStop = false;
			this.groupBoxProj.Text = "投影法の選択";
			// 
			// label27
			// 
			this.label27.Location = new System.Drawing.Point(14, 28);
			this.label27.Name = "label27";
			this.label27.Size = new System.Drawing.Size(70, 20);
			this.label27.TabIndex = 2;
			this.label27.Text = "投影法\r\n";
			// 
			// listBoxProjection
			// 
			this.listBoxProjection.FormattingEnabled = true;
			this.listBoxProjection.Location = new System.Drawing.Point(90, 26);
			this.listBoxProjection.Name = "listBoxProjection";
			this.listBoxProjection.Size = new System.Drawing.Size(190, 108);
			this.listBoxProjection.TabIndex = 0;
			this.listBoxProjection.SelectedIndexChanged += new System.EventHandler(this.listBoxProjection_SelectedIndexChanged);
			// 
			// comboBoxZone
			// 
			this.comboBoxZone.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxZone.FormattingEnabled = true;
			this.comboBoxZone.Location = new System.Drawing.Point(90, 142);
			this.comboBoxZone.Name = "comboBoxZone";
			this.comboBoxZone.Size = new System.Drawing.Size(100, 21);
			this.comboBoxZone.TabIndex = 2;
			this.comboBoxZone.SelectedIndexChanged += new System.EventHandler(this.comboBoxZone_SelectedIndexChanged);
			// 
			// checkBoxUseWkt
			// 
			this.checkBoxUseWkt.AutoSize = true;
			this.checkBoxUseWkt.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(128)));
			this.checkBoxUseWkt.Location = new System.Drawing.Point(14, 182);
			this.checkBoxUseWkt.Name = "checkBoxUseWkt";
			this.checkBoxUseWkt.Size = new System.Drawing.Size(206, 16);
			this.checkBoxUseWkt.TabIndex = 4;
			this.checkBoxUseWkt.Text = "WKT文字列で設定する（上級者向け）";
			this.checkBoxUseWkt.UseVisualStyleBackColor = true;
			this.checkBoxUseWkt.CheckedChanged += new System.EventHandler(this.checkBoxUseWkt_CheckedChanged);
			// 
			// textBoxWktString
			// 
			this.textBoxWktString.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.textBoxWktString.Enabled = false;
			this.textBoxWktString.Font = new System.Drawing.Font("MS UI Gothic", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(128)));
			this.textBoxWktString.Location = new System.Drawing.Point(14, 200);
			this.textBoxWktString.Multiline = true;
			this.textBoxWktString.Name = "textBoxWktString";
			this.textBoxWktString.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.textBoxWktString.Size = new System.Drawing.Size(274, 50);
			this.textBoxWktString.TabIndex = 5;
			this.textBoxWktString.Click += new System.EventHandler(this.textBoxWktString_Leave);
			this.textBoxWktString.Leave += new System.EventHandler(this.textBoxWktString_Leave);
			// 
			// label7
			// 
			this.label7.Font = new System.Drawing.Font("MS UI Gothic", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(128)));
			this.label7.Location = new System.Drawing.Point(14, 142);
			this.label7.Name = "label7";
			this.label7.Size = new System.Drawing.Size(70, 20);
			this.label7.TabIndex = 2;
			this.label7.Text = "ゾーン";
			this.label7.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// labelInterp
			// 
			this.labelInterp.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.labelInterp.AutoSize = true;
			this.labelInterp.Location = new System.Drawing.Point(18, 332);
			this.labelInterp.Name = "labelInterp";
			this.labelInterp.Size = new System.Drawing.Size(41, 12);
			this.labelInterp.TabIndex = 13;
			this.labelInterp.Text = "内挿法";
			// 
			// comboBoxInterp
			// 
			this.comboBoxInterp.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.comboBoxInterp.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxInterp.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(128)));
			this.comboBoxInterp.FormattingEnabled = true;
			this.comboBoxInterp.Items.AddRange(new object[] {
            "1. ニアレストネイバー",
            "2. バイリニア",
            "3. キュービック",
            "4. スプライン"});
			this.comboBoxInterp.Location = new System.Drawing.Point(20, 348);
			this.comboBoxInterp.Name = "comboBoxInterp";
			this.comboBoxInterp.Size = new System.Drawing.Size(120, 20);
			this.comboBoxInterp.TabIndex = 4;
			this.comboBoxInterp.SelectedIndexChanged += new System.EventHandler(this.comboBoxInterp_SelectedIndexChanged);
			// 
			// buttonDelete
			// 
			this.buttonDelete.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonDelete.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(128)));
			this.buttonDelete.Location = new System.Drawing.Point(300, 341);
			this.buttonDelete.Name = "buttonDelete";
			this.buttonDelete.Size = new System.Drawing.Size(110, 28);
			this.buttonDelete.TabIndex = 6;
			this.buttonDelete.Text = "位置情報を削除";
			this.buttonDelete.UseVisualStyleBackColor = true;
			this.buttonDelete.Visible = false;
			// 
			// labelExplain
			// 
			this.labelExplain.AutoSize = true;
			this.labelExplain.Location = new System.Drawing.Point(20, 16);
			this.labelExplain.Name = "labelExplain";
			this.labelExplain.Size = new System.Drawing.Size(41, 12);
			this.labelExplain.TabIndex = 12;
			this.labelExplain.Text = "座標系";
			// 
			// groupBox2
			// 
			this.groupBox2.Controls.Add(this.textBoxResY);
			this.groupBox2.Controls.Add(this.label13);
			this.groupBox2.Controls.Add(this.label6);
			this.groupBox2.Controls.Add(this.labelPixelsY);
			this.groupBox2.Controls.Add(this.label17);
			this.groupBox2.Controls.Add(this.textBoxResX);
			this.groupBox2.Controls.Add(this.labelPixelsX);
			this.groupBox2.Controls.Add(this.labelPixelsBy);
			this.groupBox2.Controls.Add(this.labelUnit);
			this.groupBox2.Controls.Add(this.labelPixels);
			this.groupBox2.Controls.Add(this.label2);
			this.groupBox2.Font = new System.Drawing.Font("MS UI Gothic", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(128)));
			this.groupBox2.Location = new System.Drawing.Point(330, 180);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new System.Drawing.Size(300, 110);
			this.groupBox2.TabIndex = 2;
			this.groupBox2.TabStop = false;
			this.groupBox2.Text = "解像度";
			// 
			// buttonLoad
			// 
			this.buttonLoad.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonLoad.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(128)));
			this.buttonLoad.Location = new System.Drawing.Point(154, 341);
			this.buttonLoad.Name = "buttonLoad";
			this.buttonLoad.Size = new System.Drawing.Size(140, 28);
			this.buttonLoad.TabIndex = 5;
			this.buttonLoad.Text = "他の画像から読み込み";
			this.buttonLoad.UseVisualStyleBackColor = true;
			this.buttonLoad.Click += new System.EventHandler(this.buttonLoad_Click);
			// 
			// ReprojectDialog
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.ClientSize = new System.Drawing.Size(644, 382);
			this.Controls.Add(this.groupBox2);
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.groupBoxProj);
			this.Controls.Add(this.labelInterp);
			this.Controls.Add(this.comboBoxInterp);
			this.Controls.Add(this.labelExplain);
			this.Controls.Add(this.buttonLoad);
			this.Controls.Add(this.buttonDelete);
			this.Controls.Add(this.label4);
			this.Controls.Add(this.buttonCxl);
			this.Controls.Add(this.buttonOK);
			this.Controls.Add(this.label9);
			this.Controls.Add(this.textBoxRotation);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ReprojectDialog";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "座標系";
			this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.ReprojectDialog_FormClosed);
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			this.groupBoxProj.ResumeLayout(false);
			this.groupBoxProj.PerformLayout();
			this.groupBox2.ResumeLayout(false);
			this.groupBox2.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		// Constructor
		public ReprojectDialog(Image image, bool warpMode, string[] nameList = null, IForm[] formList = null) :
			this(image.MapInfo, image.Width, image.Height, warpMode, nameList, formList) {
		}

		/// <summary>
		/// Format strings allowing up to 7, 3 or 2 decimals with no trailing zeros. For example,
		/// 0.5 formats as "0.5" and 12.345678 with digit2 as "12.35".
		/// </summary>
		private string digit7 = "0.#######";
		private string digit3 = "0.###";
		private string digit2 = "0.##";
		/// <summary>
		/// Six-element transform given to InfoMap whenever there is no source map info.
		/// </summary>
		private double[] defaultGeoTransform = new double[] { 0.0, 1.0, 0.0, 0.0, 0.0, -1.0 };
		public ReprojectDialog(InfoMap mapInfo, int width, int height, bool warpMode, string[] nameList = null, IForm[] formList = null) {
			int i;

			// Must run first, because every line below touches controls it creates.
			InitializeComponent();

			this.warpMode = warpMode;
			if (warpMode) {
				buttonDelete.Visible = false;
				Text = "座標系の変換";
				labelExplain.Text = "指定した座標系（投影法、位置、解像度）になるように、現在の画像を変形します（再投影）。\r\n" +
					"画像はそのままで座標系の編集のみを行う場合には、「編集」メニューの「座標系を編集」を使用してください";
				// Warp mode needs a source coordinate system to reproject from.
				if (mapInfo == null) {
					throw new Exception("ReprojectDialog: map information is required in warp mode.");
				}
			}
			else {
				labelInterp.Visible = comboBoxInterp.Visible = false;
				Text = "座標系の編集";
				labelExplain.Text = "画像の座標系（投影法、位置、解像度）を編集します。画像データ本体は変更しません。\r\n" +
					"指定した座標系になるように画像を変形するには、「処理」メニューの「座標系の変換」を使用してください。";

				labelPixels.Visible = labelPixelsBy.Visible = labelPixelsX.Visible = labelPixelsY.Visible = false;
			}
			pixelsX_org = width;
			pixelsY_org = height;
			if (mapInfo == null) {
				MapInfo_org = null;
				centerLatLon = new LatLon(0.0, 0.0);
			}
			else {
				// The dialog owns this instance, and FormClosed disposes it. The centre is taken
				// at integer half-size: a 1001×801 image uses pixel (500, 400).
				MapInfo_org = new InfoMap(mapInfo, 0, 0, 0.0, 0.0, false);
				centerLatLon = MapInfo_org.GetLatLon(pixelsX_org / 2, pixelsY_org / 2);
			}

			//projection
			listBoxProjection.Items.Add(new InfoMap.ProjectionParameter() { Name = "変更しない", Coordinate = InfoMap.Coordinate.unknown });
			listBoxProjection.Items.AddRange(InfoMap.Projections);
			listBoxProjection.SelectedIndex = 0;

			//zone
			zoneListUTM = new string[121];
			zoneListUTM[0] = "Auto zone";
			for (i = 0; i < 60; i++) {
				zoneListUTM[i + 1] = "Zone " + (i + 1).ToString(digit2) + " N";
			}
			for (i = 0; i < 60; i++) {
				zoneListUTM[i + 61] = "Zone " + (i + 1).ToString(digit2) + " S";
			}
			zoneListJapan = new string[19];
			for (i = 0; i < 19; i++) {
				zoneListJapan[i] = (i + 1).ToString() + "系";
			}


			//method
			comboBoxLocFormat.SelectedIndex = 0;

			//Interpolation
			comboBoxInterp.SelectedIndex = 1;	//bilinear

			//load from other images
			if ((nameList != null) && (nameList.Length > 0) && (formList != null) && (formList.Length == nameList.Length)) {
				buttonLoad.Enabled = true;
				this.nameList = nameList;
				this.formList = formList;
			}
			else {
				buttonLoad.Enabled = false;
			}
		}

		//Create MapInfo Methods
		private void updateProjectionAndGeoTransform() {
			if (MapInfo != null) {
				MapInfo.Dispose();
			}
			if (checkBoxUseWkt.Checked) {
				try {
					if (MapInfo_org == null) {
						MapInfo = new InfoMap(textBoxWktString.Text, defaultGeoTransform);
					}
					else {
						MapInfo = new InfoMap(textBoxWktString.Text, MapInfo_org, pixelsX_org, pixelsY_org, out recPixelsX, out recPixelsY);
					}
					if (warpMode) {
						PixelsX = recPixelsX;
						PixelsY = recPixelsY;
					}
				}
				catch {
					throw new Exception();
				}
			}
			else {
				// Item 0 reuses the source coordinate system unchanged, so the output size equals
				// the source size.
				if (listBoxProjection.SelectedIndex == 0) {
					if (MapInfo_org == null) {
						MapInfo = new InfoMap(InfoMap.ProjectionBasicLatLon.ToWktString(), defaultGeoTransform);
					}
					else {
						MapInfo = new InfoMap(MapInfo_org, 0, 0, 0.0, 0.0, false);
					}
					if (warpMode) {
						PixelsX = recPixelsX = pixelsX_org;
						PixelsY = recPixelsY = pixelsY_org;
					}
				}
				else {
					// The zone index and centre are written into the shared ProjectionParameter
					// item before its WKT is generated.
					InfoMap.ProjectionParameter prj =
						(InfoMap.ProjectionParameter)listBoxProjection.SelectedItem;
					prj.Zone = comboBoxZone.SelectedIndex;
					prj.CenterLatLon = centerLatLon;

					if (MapInfo_org == null) {
						MapInfo = new InfoMap(prj.ToWktString(), defaultGeoTransform);
					}
					else {
						MapInfo = new InfoMap(prj.ToWktString(), MapInfo_org, pixelsX_org, pixelsY_org, out recPixelsX, out recPixelsY);
					}
					if (warpMode) {
						PixelsX = recPixelsX;
						PixelsY = recPixelsY;
					}
				}
			}
			// Recording recRes here gives updateGeoTransform its baseline, so pixel counts scale
			// relative to this rebuild.
			resX = recResX = MapInfo.SpacingX;
			resY = recResY = MapInfo.SpacingY;
			locX = MapInfo.LocationX;
			locY = MapInfo.LocationY;
			rotation = MapInfo.Rotation;

			// Writing the projection back shows the user the string InfoMap produced, and gives
			// WKT mode a starting text.
			textBoxWktString.Text = MapInfo.Projection;
			labelUnit.Text = "(" + MapInfo.Unit + ")";
		}

		/// <summary>
		/// Keeps the current projection and rebuilds only the geotransform from locX, locY, resX,
		/// resY and rotation. The projection comes from the WKT box when WKT mode is on, otherwise
		/// from the list.
		/// </summary>
		private void updateGeoTransform() {
			if (MapInfo != null) {
				MapInfo.Dispose();
			}
			if (checkBoxUseWkt.Checked) {
				try {
					MapInfo = new InfoMap(textBoxWktString.Text,
						InfoMap.createGeoTransform(locX, locY, resX, resY, rotation, false));
				}
				catch {
					throw new Exception();
				}
			}
			else {
				// Item 0 reuses the source image's WKT string, or basic lat/lon for an image without
				// one, as updateProjectionAndGeoTransform does.
				if (listBoxProjection.SelectedIndex == 0) {
					MapInfo = new InfoMap(MapInfo_org == null ? InfoMap.ProjectionBasicLatLon.ToWktString() : MapInfo_org.Projection,
						InfoMap.createGeoTransform(locX, locY, resX, resY, rotation, false));
				}
				else {
					InfoMap.ProjectionParameter prj =
						(InfoMap.ProjectionParameter)listBoxProjection.SelectedItem;
					prj.Zone = comboBoxZone.SelectedIndex;
					prj.CenterLatLon = centerLatLon;

					MapInfo = new InfoMap(prj.ToWktString(),
						InfoMap.createGeoTransform(locX, locY, resX, resY, rotation, false));
				}
			}
			// Scales the recommended size by the spacing ratio and rounds half up. With recPixelsX
			// 1000 and recResX 30, a resX of 15 gives 2000 and a resX of 45 gives (int)(0.5 +
			// 666.67) = 667.
			if (warpMode) {
				PixelsX = (int)(0.5 + recPixelsX * recResX / resX);
				PixelsY = (int)(0.5 + recPixelsY * recResY / resY);
			}
}

		//Show Values
		private void showGeoTransform() {
			if (comboBoxLocFormat.SelectedIndex == 0) {
				textBoxLatDeg.Text = MapInfo.LocationLatLon.LatD.ToString();
				textBoxLatMin.Text = MapInfo.LocationLatLon.LatM.ToString();
				textBoxLatSec.Text = MapInfo.LocationLatLon.LatS.ToString(digit2);
				textBoxLonDeg.Text = MapInfo.LocationLatLon.LonD.ToString();
				textBoxLonMin.Text = MapInfo.LocationLatLon.LonM.ToString();
				textBoxLonSec.Text = MapInfo.LocationLatLon.LonS.ToString(digit2);
			}
			else if (comboBoxLocFormat.SelectedIndex == 1) {
				textBoxLatDecimal.Text = MapInfo.LocationLatLon.Lat.ToString(digit7);
				textBoxLonDecimal.Text = MapInfo.LocationLatLon.Lon.ToString(digit7);
			}
			else {
				textBoxLatDecimal.Text = MapInfo.LocationX.ToString(digit3);
				textBoxLonDecimal.Text = MapInfo.LocationY.ToString(digit3);
			}
			textBoxResX.Text = MapInfo.SpacingX.ToString(digit7);
			textBoxResY.Text = MapInfo.SpacingY.ToString(digit7);
			textBoxRotation.Text = MapInfo.Rotation.ToString(digit7);
			labelPixelsX.Text = PixelsX.ToString();
			labelPixelsY.Text = PixelsY.ToString();
		}

		//EventHandlers
		private void listBoxProjection_SelectedIndexChanged(object sender, System.EventArgs e) {
			// Nothing is selected, so there is no projection to apply.
			if (listBoxProjection.SelectedIndex == -1) {
				return;
			}
			InfoMap.Coordinate cord =
				((InfoMap.ProjectionParameter)listBoxProjection.SelectedItem).Coordinate;
			comboBoxZone.Items.Clear();
			// For zoned projections, setting the zone selection raises
			// comboBoxZone_SelectedIndexChanged, which does the rebuild. Only the unzoned branch
			// rebuilds directly.
			if (cord == InfoMap.Coordinate.utm) {
				comboBoxZone.Enabled = true;
				comboBoxZone.Items.AddRange(zoneListUTM);
				comboBoxZone.SelectedIndex = 0;
			}
			else if (cord == InfoMap.Coordinate.japan) {
				comboBoxZone.Enabled = true;
				comboBoxZone.Items.AddRange(zoneListJapan);
				comboBoxZone.SelectedIndex = 0;
			}
			else {
				comboBoxZone.Enabled = false;

				updateProjectionAndGeoTransform();
				showGeoTransform();
			}
		}

		private void comboBoxZone_SelectedIndexChanged(object sender, EventArgs e) {
			updateProjectionAndGeoTransform();
			showGeoTransform();
		}

		private void comboBoxLocFormat_SelectedIndexChanged(object sender, EventArgs e) {
			if (comboBoxLocFormat.SelectedIndex == 0) {
				labelLocX.Text = "緯度(度,分,秒)";
				labelLocY.Text = "経度(度,分,秒)";
				textBoxLatDecimal.Visible = textBoxLonDecimal.Visible = false;
				textBoxLatDeg.Visible = textBoxLatMin.Visible = textBoxLatSec.Visible =
					textBoxLonDeg.Visible = textBoxLonMin.Visible = textBoxLonSec.Visible = true;
			}
			else if (comboBoxLocFormat.SelectedIndex == 1) {
				labelLocX.Text = "緯度(小数)";
				labelLocY.Text = "経度(小数)";
				textBoxLatDecimal.Visible = textBoxLonDecimal.Visible = true;
				textBoxLatDeg.Visible = textBoxLatMin.Visible = textBoxLatSec.Visible =
					textBoxLonDeg.Visible = textBoxLonMin.Visible = textBoxLonSec.Visible = false;
			}
			else {
				labelLocX.Text = "X座標";
				labelLocY.Text = "Y座標";
				textBoxLatDecimal.Visible = textBoxLonDecimal.Visible = true;
				textBoxLatDeg.Visible = textBoxLatMin.Visible = textBoxLatSec.Visible =
					textBoxLonDeg.Visible = textBoxLonMin.Visible = textBoxLonSec.Visible = false;
			}
			showGeoTransform();
		}

		/// <summary>
		/// Checking the box does not rebuild; the WKT box already holds the current projection.
		/// Unchecking replays the list's selection handler to return to a list-based projection.
		/// </summary>
		private void checkBoxUseWkt_CheckedChanged(object sender, EventArgs e) {
			if (checkBoxUseWkt.Checked) {
				textBoxWktString.Enabled = true;
				listBoxProjection.Enabled = false;
				comboBoxZone.Enabled = false;
			}
			else {
				textBoxWktString.Enabled = false;
				listBoxProjection.Enabled = true;

				listBoxProjection_SelectedIndexChanged(sender, e);
			}
		}

		private void textBoxWktString_Leave(object sender, EventArgs e) {

			try {
				updateProjectionAndGeoTransform();
				showGeoTransform();
			}
			catch {
				// When focus has moved to Cancel or the WKT check box, the parse error is ignored
				// so the user can leave WKT mode or close the dialog.
				if ((this.ActiveControl == buttonCxl) || (this.ActiveControl == checkBoxUseWkt)) {
					return;
				}
				MessageBox.Show("WKT文字列が正しくありません。入力し直してください", "",
					MessageBoxButtons.OK, MessageBoxIcon.Warning);
				// Focus returns to the box until a parsable string is entered.
				textBoxWktString.Focus();
			}
		}

		/// <summary>
		/// Text that fails to parse restores the previous value and skips the update. Parsed values
		/// are clamped to [-180, 180]; for example, 270 becomes 180.
		/// </summary>
		private void textBoxRotation_Leave(object sender, EventArgs e) {
			try {
				rotation = double.Parse(textBoxRotation.Text);
			}
			catch {
				textBoxRotation.Text = rotation.ToString(digit7);
				return;
			}
			if (rotation < -180.0) {
				rotation = -180.0;
			}
			else if (rotation > 180.0) {
				rotation = 180.0;
			}

			updateGeoTransform();
			showGeoTransform();
		}

		private void textBoxResX_Leave(object sender, EventArgs e) {
			try {
				resX = double.Parse(textBoxResX.Text);
			}
			catch {
				textBoxResX.Text = resX.ToString(digit7);
				return;
			}
			// Zero or negative spacing is replaced by 1.0, e.g. -5 becomes 1. This also keeps
			// updateGeoTransform from dividing by zero.
			if (resX <= 0.0) {
				resX = 1.0;
			}
			updateGeoTransform();
			showGeoTransform();
		}

		private void textBoxResY_Leave(object sender, EventArgs e) {
			try {
				resY = double.Parse(textBoxResY.Text);
			}
			catch {
				textBoxResY.Text = resY.ToString(digit7);
				return;
			}
			if (resY <= 0.0) {
				resY = 1.0;
			}
			updateGeoTransform();
			showGeoTransform();
		}

		private void textBoxLatDecimal_Leave(object sender, EventArgs e) {
			inputDegrees();
			updateGeoTransform();
			showGeoTransform();
		}

		private void textBoxLonDecimal_Leave(object sender, EventArgs e) {
			inputDegrees();
			updateGeoTransform();
			showGeoTransform();
		}

		/// <summary>
		/// Format 1 converts the decimal lat/lon to map coordinates through the current MapInfo;
		/// format 2 takes both numbers as map X/Y directly. A parse failure leaves locX and locY
		/// unchanged. The showGeoTransform call that follows then overwrites the bad text.
		/// </summary>
		private void inputDegrees() {
			try {
				if (comboBoxLocFormat.SelectedIndex == 1) {
					LatLon ll = new LatLon(double.Parse(textBoxLatDecimal.Text), double.Parse(textBoxLonDecimal.Text));
					MapInfo.GetMapCoordinate(ll, out locX, out locY);
				}
				else if (comboBoxLocFormat.SelectedIndex == 2) {
					double lx = double.Parse(textBoxLatDecimal.Text);
					double ly = double.Parse(textBoxLonDecimal.Text);
					locX = lx;
					locY = ly;
				}
			}
			catch {
			}
		}

		private void textBoxLatDeg_Leave(object sender, EventArgs e) {
			inputDms();
			updateGeoTransform();
			showGeoTransform();
		}

		private void textBoxLatMin_Leave(object sender, EventArgs e) {
			inputDms();
			updateGeoTransform();
			showGeoTransform();
		}

		private void textBoxLatSec_Leave(object sender, EventArgs e) {
			inputDms();
			updateGeoTransform();
			showGeoTransform();
		}

		private void textBoxLonDeg_Leave(object sender, EventArgs e) {
			inputDms();
			updateGeoTransform();
			showGeoTransform();
		}

		private void textBoxLonMin_Leave(object sender, EventArgs e) {
			inputDms();
			updateGeoTransform();
			showGeoTransform();
		}

		private void textBoxLonSec_Leave(object sender, EventArgs e) {
			inputDms();
			updateGeoTransform();
			showGeoTransform();
		}

		/// <summary>
		/// Reads all six boxes whichever one changed. A failure in any of them leaves the location
		/// unchanged.
		/// </summary>
		private void inputDms() {
			try {
				int tmpD, tmpM;
				double tmpS;
				tmpD = int.Parse(textBoxLatDeg.Text);
				tmpM = int.Parse(textBoxLatMin.Text);
				tmpS = double.Parse(textBoxLatSec.Text);
				LatLon ll = new LatLon(true);
				ll.SetLatByDMS(tmpD, tmpM, tmpS);

				tmpD = int.Parse(textBoxLonDeg.Text);
				tmpM = int.Parse(textBoxLonMin.Text);
				tmpS = double.Parse(textBoxLonSec.Text);
				ll.SetLonByDMS(tmpD, tmpM, tmpS);

				MapInfo.GetMapCoordinate(ll, out locX, out locY);
			}
			catch {
			}
		}

		private void comboBoxInterp_SelectedIndexChanged(object sender, EventArgs e) {
			Interpolation = comboBoxInterp.SelectedIndex;
		}

		private void buttonOK_Click(object sender, EventArgs e) {
		}

		/// <summary>
		/// Only the source copy is released here; MapInfo stays usable until the form itself is
		/// disposed.
		/// </summary>
		private void ReprojectDialog_FormClosed(object sender, FormClosedEventArgs e) {
			if (MapInfo_org != null) {
				MapInfo_org.Dispose();
			}
		}

		private void dispose_addedRoutine() {
			if (MapInfo != null) {
				MapInfo.Dispose();
			}
		}

		private void buttonLoad_Click(object sender, EventArgs e) {
			// The selected index refers to nameList and, through the constructor's length check,
			// to the matching form in formList.
			ListBoxDialog lbd = new ListBoxDialog("他の画像から地理情報を読み込み", "読み込み元の画像を選んでください", nameList, false, -1, null, null);
			if (lbd.ShowDialog() == DialogResult.OK) {
				if (MapInfo_org != null) {
					MapInfo_org.Dispose();
				}
				// Replaces the source coordinate system and the centre that an automatic zone is
				// taken from. Item 0 is renamed so that "unchanged" now means the loaded image's
				// projection. The display is only refreshed when the projection selection changes
				// again.
				MapInfo_org = new InfoMap(formList[lbd.SelectedIndex].Image.MapInfo, 0, 0, 0.0, 0.0, false);
				centerLatLon = MapInfo_org.GetLatLon(pixelsX_org / 2, pixelsY_org / 2);
				listBoxProjection.Items[0] = new InfoMap.ProjectionParameter() { Name = "他の画像から読み込み", Coordinate = InfoMap.Coordinate.unknown };
			};
			lbd.Dispose();
		}
	}
}
