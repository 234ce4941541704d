/*
 * Builds a list of image files and channels in a grid, where each row is marked as gray/palette,
 * as a colour channel or colour pair, or as plain loading, and at most one row is ticked as the
 * reference (basis). The grid events RowsAdded, RowsRemoved and CellValueChanged fill in default
 * assignments. They also keep assignments and basis ticks exclusive and call assignStatusUpdate,
 * which sets grayPaletteMode and decides whether OK is enabled. buttonOK_Click then turns the grid
 * and the conversion and warp controls into the public fields. Channels are shown 1-based in the
 * grid and stored 0-based.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using OSGeo.GDAL;

namespace Eisei {
	public class AdvancedDialog : Form {
		/// <summary>
		/// Filled by buttonOK_Click. In colour mode, slots 0, 1 and 2 hold the R, G and B sources,
		/// and rows set to load follow from slot 3 in grid order. In gray mode there is one entry.
		/// </summary>
		public string[] FileNames = null;
		public int[] Channels = null;
		/// <summary>
		/// Index into FileNames/Channels of the row ticked as reference.
		/// </summary>
		public int Basis = 0;
		public DataType DataTypeConvert = DataType.GDT_Unknown;
		/// <summary>
		/// AutoConvert, A and B each get one element per FileNames entry, and every element
		/// receives the same coefficients.
		/// </summary>
		public bool[] AutoConvert = null;
		public float[] A = null;
		public float[] B = null;
		public bool Warp = false;
		/// <summary>
		/// Zero-based index of comboBoxInterp's item list (0 to 3).
		/// </summary>
		public int InterpolationMethod = 0;

		/// <summary>
		/// These indices must follow the order in which InitializeComponent adds the columns to
		/// dataGridView1.
		/// </summary>
		const int             columnIndexFileName = 0;
		const int              columnIndexChannel = 1;
		const int               columnIndexAssign = 2;
		const int                columnIndexBasis = 3;

		/// <summary>
		/// Assignments are compared by string value against the combo column's cell values, so
		/// these texts must match its Items exactly.
		/// </summary>
		const string             assignGP = "グレー/パレット";
		const string              assignR =   "R (レッド)";
		const string              assignG =  "G (グリーン)";
		const string              assignB =   "B (ブルー)";
		const string             assignGB =    "GB (シアン)";
		const string             assignRB = "RB (マゼンタ)";
		const string             assignRG =  "RG (イエロー)";
		const string              assignL =     "ロードする";
		const string             assignNL =   "ロードしない";

		/// <summary>
		/// Written only by assignStatusUpdate. buttonOK_Click and assignExclusiveControl read it to
		/// choose the single-file behaviour.
		/// </summary>
		private bool         grayPaletteMode = false;

		/// <summary>
		/// Last successfully parsed coefficients. The Validating handlers restore the text boxes
		/// from these when parsing fails.
		/// </summary>
		private float         common_a = 1.0f;
		private float         common_b = 0.0f;

		System.Windows.Forms.MdiClient mdiClient = null;
		/// <summary>
		/// The editing control currently hooked to dataGridViewComboBox_SelectedIndexChanged. It is
		/// null when no assignment edit is active.
		/// </summary>
		private DataGridViewComboBoxEditingControl comboBoxEditingControl = null;

		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.Button buttonCxl;
		private System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.Button buttonAdd;
		private System.Windows.Forms.Button buttonRemove;
		private System.Windows.Forms.Button buttonAddOpened;
		private System.Windows.Forms.GroupBox groupBoxConv;
		private System.Windows.Forms.TextBox textBoxConv_b;
		private System.Windows.Forms.TextBox textBoxConv_a;
		private System.Windows.Forms.Label labelConv_b;
		private System.Windows.Forms.Label labelConv_a;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.RadioButton radioButtonUInt;
		private System.Windows.Forms.RadioButton radioButtonChar;
		private System.Windows.Forms.CheckBox checkBoxConvInverse;
		private System.Windows.Forms.CheckBox checkBoxConv;
		private System.Windows.Forms.CheckBox checkBoxWarp;
		private System.Windows.Forms.GroupBox groupBoxWarp;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.ComboBox comboBoxInterp;
		private System.Windows.Forms.Label labelViewMode;
		private System.Windows.Forms.DataGridView dataGridView1;
		private System.Windows.Forms.DataGridViewTextBoxColumn ファイルColumn;
		private System.Windows.Forms.DataGridViewTextBoxColumn ChColumn;
		private System.Windows.Forms.DataGridViewComboBoxColumn 割り当てColumn;
		private System.Windows.Forms.DataGridViewCheckBoxColumn 基準Column;
		private System.Windows.Forms.RadioButton radioButtonInt;
		private System.Windows.Forms.Label label6;

		public AdvancedDialog(
			System.Windows.Forms.MdiClient mdiClient_
		) {
			InitializeComponent();
			// Preselects the second interpolation item.
			comboBoxInterp.SelectedIndex = 1;
			mdiClient = mdiClient_;
			// Checked only once, when the dialog is built. Children opened later do not re-enable
			// the button.
			if (mdiClient.MdiChildren.Length < 1) {
				buttonAddOpened.Enabled = false;
			}
		}

		private void buttonOK_Click(object sender, EventArgs e) {
			int length = dataGridView1.RowCount;
			Warp = checkBoxWarp.Checked;
			InterpolationMethod = comboBoxInterp.SelectedIndex;
			Basis = 0;
			string assign;
			int length_true;
			if (grayPaletteMode) {
				FileNames = new string[1];
				Channels = new int[1];
				for (int i = 0; i < length; i++) {
					System.Windows.Forms.DataGridViewCellCollection cells = dataGridView1.Rows[i].Cells;
					assign = (string)cells[columnIndexAssign].Value;
					// Only one file is loaded, so Basis stays 0 whichever row is ticked.
					if (assign == assignGP) {
						FileNames[0] = (string)dataGridView1.Rows[i].Cells[0].Value;
						Channels[0] = (int)dataGridView1.Rows[i].Cells[1].Value - 1;
					}
				}
				length_true = 1;
			} else {
				// length+1 is enough. OK needs R, G and B all covered, and one row covers at most
				// two of them, so at least two rows are colour rows. That leaves at most length-2
				// load rows, for 3+(length-2) slots. Example: 4 rows R, GB, L, L give 5 slots.
				FileNames = new string[length + 1];
				Channels = new int[length + 1];
				// Slots 0 to 2 are reserved for R, G and B, so load rows start at index 3.
				length_true = 3;
				for (int i = 0; i < length; i++) {
					System.Windows.Forms.DataGridViewCellCollection cells = dataGridView1.Rows[i].Cells;
					assign = (string)cells[columnIndexAssign].Value;
					// Pair assignments write the same file into two slots. For example, RG fills
					// slots 0 and 1.
					if ((assign == assignR) | (assign == assignRG) | (assign == assignRB)) {
						FileNames[0] = (string)cells[columnIndexFileName].Value;
						Channels[0] = (int)cells[columnIndexChannel].Value -1;
					}
					if ((assign == assignG) | (assign == assignRG) | (assign == assignGB)) {
						FileNames[1] = (string)cells[columnIndexFileName].Value;
						Channels[1] = (int)cells[columnIndexChannel].Value -1;
					}
					if ((assign == assignB) | (assign == assignRB) | (assign == assignGB)) {
						FileNames[2] = (string)cells[columnIndexFileName].Value;
						Channels[2] = (int)cells[columnIndexChannel].Value -1;
					}
					if (assign == assignL) {
						FileNames[length_true] = (string)cells[columnIndexFileName].Value;
						Channels[length_true] = (int)cells[columnIndexChannel].Value -1;
						length_true++;
					}
					// The basis becomes the slot this row filled. For a load row that is the slot
					// just used (length_true-1). R, RG and RB map to 0, G and GB to 1, and B to 2.
					// If several rows were ticked, the last one in grid order wins.
					if ((bool)cells[columnIndexBasis].Value) Basis = (assign == assignL) ? length_true - 1 : ((assign == assignG) | (assign == assignGB)) ? 1 : (assign == assignB) ? 2 : 0;
				}
				// Trims the spare slots so that array length equals the number of images.
				Array.Resize(ref FileNames, length_true);
				Array.Resize(ref Channels, length_true);
			}
			AutoConvert = new bool[length_true];
			A = new float[length_true];
			B = new float[length_true];
			if (checkBoxConv.Checked) {
				// If no radio button is checked, the result is GDT_Unknown.
				DataTypeConvert = radioButtonChar.Checked ? DataType.GDT_Byte : radioButtonUInt.Checked ? DataType.GDT_UInt16 : radioButtonInt.Checked ? DataType.GDT_Int16 : DataType.GDT_Unknown;
				try {
					// If either text fails to parse, both coefficients fall back to the identity
					// a=1, b=0. With the inverse box ticked, an entered 4 gives a=0.25.
					common_a = float.Parse(textBoxConv_a.Text);
					common_b = float.Parse(textBoxConv_b.Text);
					if(checkBoxConvInverse.Checked) common_a = 1.0f / common_a;
				} catch {
					common_a = 1.0f;
					common_b = 0.0f;
				}
				// AutoConvert is set to false in both branches.
				for (int i = 0; i < length_true; i++) {
					AutoConvert[i] = false;
					A[i] = common_a;
					B[i] = common_b;
				}
			} else {
				DataTypeConvert = DataType.GDT_Unknown;
				for (int i = 0; i < length_true; i++) {
					AutoConvert[i] = false;
					A[i] = 1.0f;
					B[i] = 0.0f;
				}
			}
		}

		private void buttonAdd_Click(object sender, EventArgs e) {
			string[] fileNames;
			int[] channels;
			// Rows are added only when the selector returns true. The stored 0-based channel is
			// shown as channel+1.
			if(SelectImageFile.MultiFileChannelForOpen(out fileNames,out channels)){
				for(int i=0;i<fileNames.Length;i++){
					// The row is filled before it is added: Mono raises RowsAdded before Rows.Add(values)
					// fills the cells, and then overwrites the defaults RowsAdded set.
					DataGridViewRow row = new DataGridViewRow();
					row.CreateCells(dataGridView1, fileNames[i],channels[i] + 1,assignL,false);
					dataGridView1.Rows.Add(row);
				}
			}
		}

		private void buttonAddOpened_Click(object sender, EventArgs e) {
			int mdiLength = mdiClient.MdiChildren.Length;
			string[] mdiTexts = new string[mdiLength];
			for (int i = 0; i < mdiLength; i++) {
				// Lists each open MDI child by its window text, so the chosen index maps back to
				// MdiChildren.
				mdiTexts[i] = ((IForm)mdiClient.MdiChildren[i]).Text;
			}
			ListBoxDialog listBoxDialog
				= new ListBoxDialog("既に開いている画像から追加", "開きたい画像を選んでください。", mdiTexts);
			if (listBoxDialog.ShowDialog() == DialogResult.OK) {
				if (listBoxDialog.SelectedIndex >= 0) {
					string[] currentFileNames;
					string currentFileName;
					// An image built from several files asks a second time which of its files to
					// use. A single-file image uses its only file directly.
					currentFileNames = ((IForm)mdiClient.MdiChildren[listBoxDialog.SelectedIndex]).Image.CurrentFile;
					if (currentFileNames.Length > 1) {
						ListBoxDialog listBoxDialog2
							= new ListBoxDialog("既に開いている画像から追加", "この画像は複数のファイルの合成です。開きたいファイルを選んでください。", currentFileNames);
						if (listBoxDialog2.ShowDialog() == DialogResult.OK) {
							if (listBoxDialog2.SelectedIndex >= 0) {
								currentFileName = currentFileNames[listBoxDialog2.SelectedIndex];
							} else {
								// Each early return disposes every dialog opened so far before
								// leaving.
								listBoxDialog2.Dispose();
								listBoxDialog.Dispose();
								return;
							}
						} else {
							listBoxDialog2.Dispose();
							listBoxDialog.Dispose();
							return;
						}
						listBoxDialog2.Dispose();
					} else {
						currentFileName=currentFileNames[0];
					}
					int channel;
					// Cancelling the channel choice adds nothing.
					if(!SelectImageFile.SingleChannelForOpen(currentFileName,out channel)){
						listBoxDialog.Dispose();
						return;
					}
					DataGridViewRow row = new DataGridViewRow();
					// The row starts as a load row with no basis tick. RowsAdded may then change
					// its assignment.
					row.CreateCells(dataGridView1, currentFileName ,channel+1,assignL,false);
					dataGridView1.Rows.Add(row);
				}
			}
			listBoxDialog.Dispose();
		}

		private void buttonRemove_Click(object sender, EventArgs e) {
			// Relies on the grid's single full-row selection. The button is enabled only while
			// rows exist.
			dataGridView1.Rows.Remove(dataGridView1.SelectedRows[0]);
		}

		private void dataGridView1_RowsRemoved(object sender, DataGridViewRowsRemovedEventArgs e) {
			// Removing a row can drop a channel or the basis, so OK's state is recomputed.
			buttonRemove.Enabled = dataGridView1.RowCount > 0;
			assignStatusUpdate();
		}

		private void dataGridView1_RowsAdded(object sender, DataGridViewRowsAddedEventArgs e) {
			buttonRemove.Enabled = dataGridView1.RowCount > 0;
			// Default assignments follow the row count. One row becomes gray and is the basis. A
			// second row turns the first gray or R row into R and makes itself G. A third becomes
			// B when rows 0 and 1 are R and G. From the fourth row on, the loaded default is kept.
			// Setting these values raises CellValueChanged, which reruns the exclusivity and
			// status logic.
			if (dataGridView1.RowCount == 1) {
				dataGridView1.Rows[0].Cells[columnIndexAssign].Value = assignGP;
				dataGridView1.Rows[0].Cells[columnIndexBasis].Value = true;
			} else if (dataGridView1.RowCount == 2) {
				if (((string)dataGridView1.Rows[0].Cells[columnIndexAssign].Value == assignGP) | ((string)dataGridView1.Rows[0].Cells[columnIndexAssign].Value == assignR)) {
					dataGridView1.Rows[0].Cells[columnIndexAssign].Value = assignR;
					dataGridView1.Rows[1].Cells[columnIndexAssign].Value = assignG;
				}
			} else if (dataGridView1.RowCount == 3) {
				if (((string)dataGridView1.Rows[0].Cells[columnIndexAssign].Value == assignR)&((string)dataGridView1.Rows[1].Cells[columnIndexAssign].Value == assignG)) {
					dataGridView1.Rows[2].Cells[columnIndexAssign].Value = assignB;
				}
			}
		}

		private void checkBoxConv_CheckedChanged(object sender, EventArgs e) {
			groupBoxConv.Enabled = checkBoxConv.Checked;
		}

		private void checkBoxWarp_CheckedChanged(object sender, EventArgs e) {
			// Warping decides whether a basis row is required, so the OK state is recomputed.
			groupBoxWarp.Enabled = checkBoxWarp.Checked;
			assignStatusUpdate();
		}

		private void checkBoxConvInverse_CheckedChanged(object sender, EventArgs e) {
			if (checkBoxConvInverse.Checked) {
				labelConv_a.Text = "a=1/";
			} else {
				labelConv_a.Text = "a=";
			}
		}

		/// <summary>
		/// Exclusivity runs before the status update, so the status sees the already-corrected
		/// assignments.
		/// </summary>
		private void dataGridView1_CellValueChanged(object sender, DataGridViewCellEventArgs e) {
			if (e.ColumnIndex == columnIndexAssign) {
				assignExclusiveControl();
			} else if (e.ColumnIndex == columnIndexBasis) {
				basisExclusiveControl();
			}
			assignStatusUpdate();
		}

		/// <summary>
		/// Recomputes the mode label, grayPaletteMode and the OK button from the whole grid. The
		/// first loop finds the first ticked basis row. A basis is required only when warping is
		/// on. Any gray/palette row selects gray mode at once and returns. Otherwise OK needs R, G
		/// and B all covered. Example: rows R and GB cover all three, while RG and L leave B
		/// missing and disable OK.
		/// </summary>
		private void assignStatusUpdate() {
			int i = 0;
			for (; i < dataGridView1.RowCount; i++) {
				// Cells created by CreateCells hold a bool, so the unboxing cast succeeds for
				// those rows.
				if ((bool)dataGridView1.Rows[i].Cells[columnIndexBasis].Value) {
					break;
				}
			}
			bool basisContains_i=!checkBoxWarp.Checked|(i<dataGridView1.RowCount);
			string assign;
			bool R = false;
			bool G = false;
			bool B = false;
			for (i = 0; i < dataGridView1.RowCount; i++) {
				assign = (string)dataGridView1.Rows[i].Cells[columnIndexAssign].Value;
				if (assign == assignGP) {
					labelViewMode.Text = "画像モード：\r\n1チャンネル\r\n(白黒またはパレット)";
					grayPaletteMode = true;
					buttonOK.Enabled = basisContains_i;
					return;
				} else if (!((assign == assignL) | (assign == assignNL))) {
					if ((assign == assignR) | (assign == assignRB) | (assign == assignRG)) {
						R = true;
					}
					if ((assign == assignG) | (assign == assignRG) | (assign == assignGB)) {
						G = true;
					}
					if ((assign == assignB) | (assign == assignRB) | (assign == assignGB)) {
						B = true;
					}
				}
			}
			if (R | G | B) {
				buttonOK.Enabled = R & G & B & basisContains_i;
				labelViewMode.Text = buttonOK.Enabled ? "画像モード：\r\n3チャンネル\r\n(RGBカラー)" : "画像表示モード：\r\n-";
				grayPaletteMode = false;
			} else {
				labelViewMode.Text = "画像表示モード：\r\n-";
				buttonOK.Enabled = false;
				grayPaletteMode = false;
			}
		}

		/// <summary>
		/// Acts on the row being edited. Choosing load in gray mode becomes not loaded, because
		/// only one file is read in that mode. Choosing gray sets every other row to not loaded. A
		/// colour choice demotes every other row sharing any of its channels, or set to gray, to
		/// load. Example: choosing GB demotes rows with G, B, GB, RB, RG or gray, but an R row
		/// stays.
		/// </summary>
		private void assignExclusiveControl() {
			if (dataGridView1.CurrentRow == null) return;
			int i;
			string current, other;
			current = (string)dataGridView1.CurrentRow.Cells[columnIndexAssign].Value;
			if (current == assignNL) {
				return;
			} else if (current == assignL) {
				if (grayPaletteMode) {
					dataGridView1.CurrentRow.Cells[columnIndexAssign].Value = assignNL;
				} else {
					return;
				}
			} else {
				if (current == assignGP) {
					for (i = 0; i < dataGridView1.RowCount; i++) {
						if (dataGridView1.Rows[i] != dataGridView1.CurrentRow) {
							other = (string)dataGridView1.Rows[i].Cells[columnIndexAssign].Value;
							if (other != assignNL) {
								dataGridView1.Rows[i].Cells[columnIndexAssign].Value = assignNL;
							}
						}
					}
					return;
				} else if (current == assignR) {
					for (i = 0; i < dataGridView1.RowCount; i++) {
						if (dataGridView1.Rows[i] != dataGridView1.CurrentRow) {
							other = (string)dataGridView1.Rows[i].Cells[columnIndexAssign].Value;
							if ((other == assignGP) | (other == assignR) | (other == assignRB) | (other == assignRG)) {
								dataGridView1.Rows[i].Cells[columnIndexAssign].Value = assignL;
							}
						}
					}
					return;
				} else if (current == assignG) {
					for (i = 0; i < dataGridView1.RowCount; i++) {
						if (dataGridView1.Rows[i] != dataGridView1.CurrentRow) {
							other = (string)dataGridView1.Rows[i].Cells[columnIndexAssign].Value;
							if ((other == assignGP) | (other == assignG) | (other == assignGB) | (other == assignRG)) {
								dataGridView1.Rows[i].Cells[columnIndexAssign].Value = assignL;
							}
						}
					}
					return;
				} else if (current == assignB) {
					for (i = 0; i < dataGridView1.RowCount; i++) {
						if (dataGridView1.Rows[i] != dataGridView1.CurrentRow) {
							other = (string)dataGridView1.Rows[i].Cells[columnIndexAssign].Value;
							if ((other == assignGP) | (other == assignB) | (other == assignGB) | (other == assignRB)) {
								dataGridView1.Rows[i].Cells[columnIndexAssign].Value = assignL;
							}
						}
					}
					return;
				} else if (current == assignGB) {
					for (i = 0; i < dataGridView1.RowCount; i++) {
						if (dataGridView1.Rows[i] != dataGridView1.CurrentRow) {
							other = (string)dataGridView1.Rows[i].Cells[columnIndexAssign].Value;
							if ((other == assignGP) | (other == assignG) | (other == assignB) | (other == assignGB) | (other == assignRB) | (other == assignRG)) {
								dataGridView1.Rows[i].Cells[columnIndexAssign].Value = assignL;
							}
						}
					}
					return;
				} else if (current == assignRB) {
					for (i = 0; i < dataGridView1.RowCount; i++) {
						if (dataGridView1.Rows[i] != dataGridView1.CurrentRow) {
							other = (string)dataGridView1.Rows[i].Cells[columnIndexAssign].Value;
							if ((other == assignGP) | (other == assignR) | (other == assignB) | (other == assignGB) | (other == assignRB) | (other == assignRG)) {
								dataGridView1.Rows[i].Cells[columnIndexAssign].Value = assignL;
							}
						}
					}
					return;
				}else if (current == assignRG) {
					for (i = 0; i < dataGridView1.RowCount; i++) {
						if (dataGridView1.Rows[i] != dataGridView1.CurrentRow) {
							other = (string)dataGridView1.Rows[i].Cells[columnIndexAssign].Value;
							if ((other == assignGP) | (other == assignR) | (other == assignG) | (other == assignGB) | (other == assignRB) | (other == assignRG)) {
								dataGridView1.Rows[i].Cells[columnIndexAssign].Value = assignL;
							}
						}
					}
					return;
				}
			}
		}

		/// <summary>
		/// Unticks every other row, so ticking one row moves the basis to it.
		/// </summary>
		private void basisExclusiveControl() {
			if (dataGridView1.CurrentRow == null) return;
			for (int i = 0; i < dataGridView1.RowCount; i++) {
				if ((dataGridView1.Rows[i] != dataGridView1.CurrentRow) && (bool)dataGridView1.Rows[i].Cells[columnIndexBasis].Value) {
					dataGridView1.Rows[i].Cells[columnIndexBasis].Value = false;
				}
			}
		}

		#region 項目のValidating
		/// <summary>
		/// If parsing fails, the old value is restored. The event is not cancelled, so focus still
		/// leaves the box.
		/// </summary>
		private void textBoxConv_a_Validating(object sender, System.ComponentModel.CancelEventArgs e) {
			try {
				common_a = float.Parse(textBoxConv_a.Text);
			} catch {
				textBoxConv_a.Text = common_a.ToString();
			}
		}

		/// <summary>
		/// Same pattern as textBoxConv_a_Validating, for b.
		/// </summary>
		private void textBoxConv_b_Validating(object sender, System.ComponentModel.CancelEventArgs e) {
			try {
				common_b = float.Parse(textBoxConv_b.Text);
			} catch {
				textBoxConv_b.Text = common_b.ToString();
			}
		}
		#endregion

		/// <summary>
		/// Hooks the combo's SelectedIndexChanged so that a new choice is written to the cell
		/// immediately. CellValueChanged then fires without waiting for the edit to end.
		/// </summary>
		private void dataGridView1_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e) {
			if (e.Control is DataGridViewComboBoxEditingControl) {
				DataGridView datagridview = (DataGridView)sender;
				if (datagridview.CurrentCell.ColumnIndex == columnIndexAssign) {
					comboBoxEditingControl = (DataGridViewComboBoxEditingControl)e.Control;
					comboBoxEditingControl.SelectedIndexChanged += new EventHandler(dataGridViewComboBox_SelectedIndexChanged);
				}
			}
		}

		/// <summary>
		/// Unhooking when the edit ends keeps handlers from stacking on the editing control across
		/// edits.
		/// </summary>
		private void dataGridView1_CellEndEdit(object sender, DataGridViewCellEventArgs e) {
			if (comboBoxEditingControl != null) {
				comboBoxEditingControl.SelectedIndexChanged -= new EventHandler(dataGridViewComboBox_SelectedIndexChanged);
				comboBoxEditingControl = null;
			}
		}

		private void dataGridViewComboBox_SelectedIndexChanged(object sender, EventArgs e) {
			// Writing SelectedItem raises CellValueChanged for the assignment column.
			dataGridView1.CurrentRow.Cells[columnIndexAssign].Value = ((DataGridViewComboBoxEditingControl)sender).SelectedItem;
		}

		private void dataGridView1_CellContentClick(object sender, DataGridViewCellEventArgs e) {
			// A checkbox click alone leaves the cell in edit. EndEdit commits the tick so
			// CellValueChanged runs basisExclusiveControl at once, and Refresh repaints the
			// cleared ticks.
			if (e.ColumnIndex == columnIndexBasis) {
				dataGridView1.EndEdit();
				dataGridView1.Refresh();
			}
		}

		#region 破棄
		protected override void Dispose(bool disposing) {
			// Disposes the designer-created components when disposing explicitly, then lets the
			// base form release the rest.
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		#endregion

		#region Windows フォーム デザイナで生成されたコード
		/// <summary>
		/// Designer サポートに必要なメソッドです。このメソッドの内容を
		/// コード エディタで変更しないでください。
		/// </summary>
		private void InitializeComponent() {
			this.buttonCxl = new System.Windows.Forms.Button();
			this.buttonOK = new System.Windows.Forms.Button();
			this.buttonAdd = new System.Windows.Forms.Button();
			this.buttonRemove = new System.Windows.Forms.Button();
			this.buttonAddOpened = new System.Windows.Forms.Button();
			this.groupBoxConv = new System.Windows.Forms.GroupBox();
			this.textBoxConv_b = new System.Windows.Forms.TextBox();
			this.textBoxConv_a = new System.Windows.Forms.TextBox();
			this.labelConv_b = new System.Windows.Forms.Label();
			this.labelConv_a = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.label6 = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.radioButtonInt = new System.Windows.Forms.RadioButton();
			this.radioButtonUInt = new System.Windows.Forms.RadioButton();
			this.radioButtonChar = new System.Windows.Forms.RadioButton();
			this.checkBoxConvInverse = new System.Windows.Forms.CheckBox();
			this.checkBoxConv = new System.Windows.Forms.CheckBox();
			this.checkBoxWarp = new System.Windows.Forms.CheckBox();
			this.groupBoxWarp = new System.Windows.Forms.GroupBox();
			this.label7 = new System.Windows.Forms.Label();
			this.comboBoxInterp = new System.Windows.Forms.ComboBox();
			this.labelViewMode = new System.Windows.Forms.Label();
			this.dataGridView1 = new System.Windows.Forms.DataGridView();
			this.ファイルColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.ChColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.割り当てColumn = new System.Windows.Forms.DataGridViewComboBoxColumn();
			this.基準Column = new System.Windows.Forms.DataGridViewCheckBoxColumn();
			this.groupBoxConv.SuspendLayout();
			this.groupBoxWarp.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).BeginInit();
			this.SuspendLayout();
			// buttonCxl
			this.buttonCxl.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonCxl.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCxl.Font = new System.Drawing.Font("MS UI Gothic", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.buttonCxl.Location = new System.Drawing.Point(620, 332);
			this.buttonCxl.Name = "buttonCxl";
			this.buttonCxl.Size = new System.Drawing.Size(110, 30);
			this.buttonCxl.TabIndex = 9;
			this.buttonCxl.Text = "キャンセル";
			this.buttonCxl.UseVisualStyleBackColor = true;
			// buttonOK
			this.buttonOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.buttonOK.Enabled = false;
			this.buttonOK.Font = new System.Drawing.Font("MS UI Gothic", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.buttonOK.Location = new System.Drawing.Point(504, 332);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.Size = new System.Drawing.Size(110, 30);
			this.buttonOK.TabIndex = 8;
			this.buttonOK.Text = "OK";
			this.buttonOK.UseVisualStyleBackColor = true;
			this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
			// buttonAdd
			this.buttonAdd.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right))));
			this.buttonAdd.Font = new System.Drawing.Font("MS UI Gothic", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.buttonAdd.Location = new System.Drawing.Point(622, 78);
			this.buttonAdd.Name = "buttonAdd";
			this.buttonAdd.Size = new System.Drawing.Size(110, 28);
			this.buttonAdd.TabIndex = 0;
			this.buttonAdd.Text = "ファイルを追加";
			this.buttonAdd.UseVisualStyleBackColor = true;
			this.buttonAdd.Click += new System.EventHandler(this.buttonAdd_Click);
			// buttonRemove
			this.buttonRemove.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right))));
			this.buttonRemove.Enabled = false;
			this.buttonRemove.Font = new System.Drawing.Font("MS UI Gothic", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.buttonRemove.Location = new System.Drawing.Point(622, 165);
			this.buttonRemove.Name = "buttonRemove";
			this.buttonRemove.Size = new System.Drawing.Size(110, 28);
			this.buttonRemove.TabIndex = 2;
			this.buttonRemove.Text = "一覧から削除";
			this.buttonRemove.UseVisualStyleBackColor = true;
			this.buttonRemove.Click += new System.EventHandler(this.buttonRemove_Click);
			// buttonAddOpened
			this.buttonAddOpened.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right))));
			this.buttonAddOpened.Font = new System.Drawing.Font("MS UI Gothic", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.buttonAddOpened.Location = new System.Drawing.Point(624, 109);
			this.buttonAddOpened.Name = "buttonAddOpened";
			this.buttonAddOpened.Size = new System.Drawing.Size(106, 36);
			this.buttonAddOpened.TabIndex = 1;
			this.buttonAddOpened.Text = "開いている\r\n画像から追加";
			this.buttonAddOpened.UseVisualStyleBackColor = true;
			this.buttonAddOpened.Click += new System.EventHandler(this.buttonAddOpened_Click);
			// groupBoxConv
			this.groupBoxConv.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.groupBoxConv.Controls.Add(this.textBoxConv_b);
			this.groupBoxConv.Controls.Add(this.textBoxConv_a);
			this.groupBoxConv.Controls.Add(this.labelConv_b);
			this.groupBoxConv.Controls.Add(this.labelConv_a);
			this.groupBoxConv.Controls.Add(this.label2);
			this.groupBoxConv.Controls.Add(this.label6);
			this.groupBoxConv.Controls.Add(this.label1);
			this.groupBoxConv.Controls.Add(this.radioButtonInt);
			this.groupBoxConv.Controls.Add(this.radioButtonUInt);
			this.groupBoxConv.Controls.Add(this.radioButtonChar);
			this.groupBoxConv.Controls.Add(this.checkBoxConvInverse);
			this.groupBoxConv.Enabled = false;
			this.groupBoxConv.Location = new System.Drawing.Point(40, 250);
			this.groupBoxConv.Name = "groupBoxConv";
			this.groupBoxConv.Size = new System.Drawing.Size(370, 113);
			this.groupBoxConv.TabIndex = 5;
			this.groupBoxConv.TabStop = false;
			// textBoxConv_b
			this.textBoxConv_b.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.textBoxConv_b.Location = new System.Drawing.Point(262, 80);
			this.textBoxConv_b.Name = "textBoxB";
			this.textBoxConv_b.Size = new System.Drawing.Size(88, 19);
			this.textBoxConv_b.TabIndex = 3;
			this.textBoxConv_b.Text = "0.0";
			this.textBoxConv_b.Validating += new System.ComponentModel.CancelEventHandler(this.textBoxConv_b_Validating);
			// textBoxConv_a
			this.textBoxConv_a.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.textBoxConv_a.Location = new System.Drawing.Point(262, 36);
			this.textBoxConv_a.Name = "textBoxA";
			this.textBoxConv_a.Size = new System.Drawing.Size(88, 19);
			this.textBoxConv_a.TabIndex = 1;
			this.textBoxConv_a.Text = "1.0";
			this.textBoxConv_a.Validating += new System.ComponentModel.CancelEventHandler(this.textBoxConv_a_Validating);
			// labelConv_b
			this.labelConv_b.Location = new System.Drawing.Point(231, 80);
			this.labelConv_b.Name = "labelB";
			this.labelConv_b.Size = new System.Drawing.Size(32, 19);
			this.labelConv_b.TabIndex = 2;
			this.labelConv_b.Text = "b=";
			this.labelConv_b.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// labelConv_a
			this.labelConv_a.Location = new System.Drawing.Point(231, 36);
			this.labelConv_a.Name = "labelA";
			this.labelConv_a.Size = new System.Drawing.Size(32, 19);
			this.labelConv_a.TabIndex = 2;
			this.labelConv_a.Text = "a=";
			this.labelConv_a.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// label2
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(219, 16);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(111, 12);
			this.label2.TabIndex = 2;
			this.label2.Text = "変換係数 Y = aX + b";
			// label6
			this.label6.AutoSize = true;
			this.label6.Location = new System.Drawing.Point(14, 94);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(175, 12);
			this.label6.TabIndex = 2;
			this.label6.Text = "変換元データ型は自動判別します。\r\n";
			// label1
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(14, 14);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(81, 12);
			this.label1.TabIndex = 2;
			this.label1.Text = "変換先データ型";
			// radioButtonInt
			this.radioButtonInt.AutoSize = true;
			this.radioButtonInt.Location = new System.Drawing.Point(19, 72);
			this.radioButtonInt.Margin = new System.Windows.Forms.Padding(0);
			this.radioButtonInt.Name = "radioButtonInt";
			this.radioButtonInt.Size = new System.Drawing.Size(122, 16);
			this.radioButtonInt.TabIndex = 0;
			this.radioButtonInt.Text = "16bit整数(符号あり)";
			this.radioButtonInt.UseVisualStyleBackColor = true;
			// radioButtonUInt
			this.radioButtonUInt.AutoSize = true;
			this.radioButtonUInt.Checked = true;
			this.radioButtonUInt.Location = new System.Drawing.Point(19, 52);
			this.radioButtonUInt.Margin = new System.Windows.Forms.Padding(0);
			this.radioButtonUInt.Name = "radioButtonUInt";
			this.radioButtonUInt.Size = new System.Drawing.Size(123, 16);
			this.radioButtonUInt.TabIndex = 0;
			this.radioButtonUInt.TabStop = true;
			this.radioButtonUInt.Text = "16bit整数(符号なし)";
			this.radioButtonUInt.UseVisualStyleBackColor = true;
			// radioButtonChar
			this.radioButtonChar.AutoSize = true;
			this.radioButtonChar.Location = new System.Drawing.Point(19, 32);
			this.radioButtonChar.Margin = new System.Windows.Forms.Padding(0);
			this.radioButtonChar.Name = "radioButtonChar";
			this.radioButtonChar.Size = new System.Drawing.Size(117, 16);
			this.radioButtonChar.TabIndex = 0;
			this.radioButtonChar.Text = "8bit整数(符号なし)";
			this.radioButtonChar.UseVisualStyleBackColor = true;
			// checkBoxConvInverse
			this.checkBoxConvInverse.AutoSize = true;
			this.checkBoxConvInverse.Location = new System.Drawing.Point(262, 58);
			this.checkBoxConvInverse.Name = "checkBoxInverse";
			this.checkBoxConvInverse.Size = new System.Drawing.Size(82, 16);
			this.checkBoxConvInverse.TabIndex = 2;
			this.checkBoxConvInverse.Text = "逆数で指定";
			this.checkBoxConvInverse.UseVisualStyleBackColor = true;
			this.checkBoxConvInverse.CheckedChanged += new System.EventHandler(this.checkBoxConvInverse_CheckedChanged);
			// checkBoxConv
			this.checkBoxConv.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.checkBoxConv.AutoSize = true;
			this.checkBoxConv.Location = new System.Drawing.Point(40, 226);
			this.checkBoxConv.Name = "checkBoxConv";
			this.checkBoxConv.Size = new System.Drawing.Size(302, 28);
			this.checkBoxConv.TabIndex = 4;
			this.checkBoxConv.Text = "データ型を変換する\r\n（チェックを外した場合は基準データのデータ型に合わせます）";
			this.checkBoxConv.UseVisualStyleBackColor = true;
			this.checkBoxConv.CheckedChanged += new System.EventHandler(this.checkBoxConv_CheckedChanged);
			// checkBoxWarp
			this.checkBoxWarp.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.checkBoxWarp.AutoSize = true;
			this.checkBoxWarp.Checked = true;
			this.checkBoxWarp.CheckState = System.Windows.Forms.CheckState.Checked;
			this.checkBoxWarp.Location = new System.Drawing.Point(460, 226);
			this.checkBoxWarp.Name = "checkBoxWarp";
			this.checkBoxWarp.Size = new System.Drawing.Size(235, 28);
			this.checkBoxWarp.TabIndex = 6;
			this.checkBoxWarp.Text = "自動的に位置や解像度を合わせる\r\n（基準データに合うように位置合わせされます）";
			this.checkBoxWarp.UseVisualStyleBackColor = true;
			this.checkBoxWarp.CheckedChanged += new System.EventHandler(this.checkBoxWarp_CheckedChanged);
			// groupBoxWarp
			this.groupBoxWarp.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.groupBoxWarp.Controls.Add(this.label7);
			this.groupBoxWarp.Controls.Add(this.comboBoxInterp);
			this.groupBoxWarp.Location = new System.Drawing.Point(460, 250);
			this.groupBoxWarp.Name = "groupBoxWarp";
			this.groupBoxWarp.Size = new System.Drawing.Size(235, 40);
			this.groupBoxWarp.TabIndex = 7;
			this.groupBoxWarp.TabStop = false;
			// label7
			this.label7.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.label7.AutoSize = true;
			this.label7.Location = new System.Drawing.Point(6, 15);
			this.label7.Name = "label7";
			this.label7.Size = new System.Drawing.Size(41, 12);
			this.label7.TabIndex = 2;
			this.label7.Text = "内挿法";
			// comboBoxInterp
			this.comboBoxInterp.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxInterp.FormattingEnabled = true;
			this.comboBoxInterp.Items.AddRange(new object[] {
			"1. ニアレストネイバー",
			"2. バイリニア",
			"3. キュービック",
			"4. スプライン"});
			this.comboBoxInterp.Location = new System.Drawing.Point(73, 11);
			this.comboBoxInterp.Name = "comboBoxInterp";
			this.comboBoxInterp.Size = new System.Drawing.Size(130, 20);
			this.comboBoxInterp.TabIndex = 0;
			// labelViewMode
			this.labelViewMode.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right))));
			this.labelViewMode.BackColor = System.Drawing.Color.Transparent;
			this.labelViewMode.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.labelViewMode.ForeColor = System.Drawing.Color.Black;
			this.labelViewMode.Location = new System.Drawing.Point(622, 12);
			this.labelViewMode.Name = "labelViewMode";
			this.labelViewMode.Size = new System.Drawing.Size(110, 44);
			this.labelViewMode.TabIndex = 2;
			this.labelViewMode.Text = "画像表示モード：\r\n-";
			this.labelViewMode.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// dataGridView1
			this.dataGridView1.AllowUserToAddRows = false;
			this.dataGridView1.AllowUserToDeleteRows = false;
			this.dataGridView1.AllowUserToResizeRows = false;
			this.dataGridView1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
			| System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.dataGridView1.BackgroundColor = System.Drawing.SystemColors.Control;
			this.dataGridView1.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.None;
			this.dataGridView1.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.dataGridView1.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
			this.ファイルColumn,
			this.ChColumn,
			this.割り当てColumn,
			this.基準Column});
			this.dataGridView1.EditMode = System.Windows.Forms.DataGridViewEditMode.EditOnEnter;
			this.dataGridView1.Location = new System.Drawing.Point(12, 12);
			this.dataGridView1.MultiSelect = false;
			this.dataGridView1.Name = "dataGridView1";
			this.dataGridView1.RowHeadersVisible = false;
			this.dataGridView1.RowTemplate.Height = 21;
			this.dataGridView1.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
			this.dataGridView1.Size = new System.Drawing.Size(604, 202);
			this.dataGridView1.StandardTab = true;
			this.dataGridView1.TabIndex = 3;
			this.dataGridView1.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridView1_CellContentClick);
			this.dataGridView1.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridView1_CellEndEdit);
			this.dataGridView1.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridView1_CellValueChanged);
			this.dataGridView1.EditingControlShowing += new System.Windows.Forms.DataGridViewEditingControlShowingEventHandler(this.dataGridView1_EditingControlShowing);
			this.dataGridView1.RowsAdded += new System.Windows.Forms.DataGridViewRowsAddedEventHandler(this.dataGridView1_RowsAdded);
			this.dataGridView1.RowsRemoved += new System.Windows.Forms.DataGridViewRowsRemovedEventHandler(this.dataGridView1_RowsRemoved);
			// ファイルColumn
			this.ファイルColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
			this.ファイルColumn.HeaderText = "ファイル一覧";
			this.ファイルColumn.MinimumWidth = 180;
			this.ファイルColumn.Name = "ファイルColumn";
			this.ファイルColumn.ReadOnly = true;
			// ChColumn
			this.ChColumn.HeaderText = "Ch";
			this.ChColumn.Name = "ChColumn";
			this.ChColumn.ReadOnly = true;
			this.ChColumn.Resizable = System.Windows.Forms.DataGridViewTriState.True;
			this.ChColumn.Width = 40;
			// 割り当てColumn
			this.割り当てColumn.HeaderText = "割り当て";
			this.割り当てColumn.Items.AddRange(new object[] {
			"グレー/パレット",
			"R (レッド)",
			"G (グリーン)",
			"B (ブルー)",
			"GB (シアン)",
			"RB (マゼンタ)",
			"RG (イエロー)",
			"ロードする",
			"ロードしない"});
			this.割り当てColumn.MaxDropDownItems = 10;
			this.割り当てColumn.Name = "割り当てColumn";
			this.割り当てColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
			// 基準Column
			this.基準Column.HeaderText = "基準";
			this.基準Column.Name = "基準Column";
			this.基準Column.Resizable = System.Windows.Forms.DataGridViewTriState.True;
			this.基準Column.Width = 40;
			// AdvancedDialog
			this.AcceptButton = this.buttonOK;
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.CancelButton = this.buttonCxl;
			this.ClientSize = new System.Drawing.Size(742, 375);
			this.Controls.Add(this.dataGridView1);
			this.Controls.Add(this.checkBoxWarp);
			this.Controls.Add(this.checkBoxConv);
			this.Controls.Add(this.groupBoxWarp);
			this.Controls.Add(this.groupBoxConv);
			this.Controls.Add(this.buttonCxl);
			this.Controls.Add(this.labelViewMode);
			this.Controls.Add(this.buttonRemove);
			this.Controls.Add(this.buttonAddOpened);
			this.Controls.Add(this.buttonAdd);
			this.Controls.Add(this.buttonOK);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.MinimumSize = new System.Drawing.Size(750, 401);
			this.Name = "AdvancedDialog";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "高度な読み込み";
			this.groupBoxConv.ResumeLayout(false);
			this.groupBoxConv.PerformLayout();
			this.groupBoxWarp.ResumeLayout(false);
			this.groupBoxWarp.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}
}
