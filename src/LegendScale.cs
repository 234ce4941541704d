/*
 * Shows a map scale bar and a direction dial as a draggable overlay. UpdateMapAndRatio takes the
 * pixel spacing, unit and rotation from the map, or pixel defaults when there is none. UpdateRatio
 * then picks a round bar length that fits the tic box, relabels the ends, centres the bar and
 * redraws the dial. The Paint handler draws the bar from the state that UpdateRatio leaves in max,
 * ticInt, subTicInt and ratioSpacing, so UpdateRatio must run before any paint. The mouse handlers
 * move the control inside its parent and show the two buttons while the cursor is over it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;


namespace Eisei {
    public partial class LegendScale : UserControl {

        LegendControl parent;

        double spacing, rotation;
        string unit;

        /// <summary>
        /// Map units per screen pixel at the current zoom ratio.
        /// </summary>
        double ratioSpacing;

        double ticInt, subTicInt, max;

        /// <summary>
        /// The drag state set on MouseDown: the cursor's offset from the control's location, kept
        /// until MouseUp.
        /// </summary>
        bool moving;
        int movingOrgX, movingOrgY;


        public LegendScale(LegendControl parent_, InfoMap map, float ratio) {
            InitializeComponent();

            parent = parent_;
            UpdateMapAndRatio(map, ratio);
        }


        public void UpdateMapAndRatio(InfoMap map, float ratio) {
            if (map == null) {
                spacing = 1.0;
                unit = "ピクセル";
                rotation = 0.0;
            }
            else {
                spacing = map.SpacingX;
                unit = map.Unit;
                rotation = map.Rotation;
            }
            UpdateRatio(ratio);
        }


        public void UpdateRatio(float ratio) {
            ratioSpacing = spacing / ratio;

            double x = pictureTics.Width * ratioSpacing;
            // max becomes the largest power of ten not above x, so delta lies in [1, 10). Each
            // branch scales max by a factor no larger than delta, so the bar never overruns the
            // tic box. For example, with spacing 10, ratio 1 and a 301-pixel box, x is 3010 and
            // max is 1000. Delta is 3.01, so max becomes 2000, with tics every 1000 and sub-tics
            // every 500.
            max = Math.Pow(10, Math.Floor(Math.Log10(x)));
            double delta = x / max;
            if (delta >= 5) {
                subTicInt = max;
                ticInt = max * 5;
                max *= 5;
            }
            else if (delta >= 4) {
                subTicInt = max / 2;
                ticInt = max;
                max *= 4;
            }
            else if (delta >= 2) {
                subTicInt = max / 2;
                ticInt = max;
                max *= 2;
            }
            else {
                subTicInt = max / 10;
                ticInt = max / 2;
            }
            labelMin.Text = "0";
            // Metre lengths of 1000 and over switch to kilometres, so 2000 shows as 2 km.
            if (max >= 1000 && unit == "meter") {
                labelMax.Text = (max / 1000).ToString();
                labelUnit.Text = "km";
            }
            else {
                labelMax.Text = max.ToString();
                labelUnit.Text = unit == "meter" ? "m" : unit == "degree" ? "度" : unit;
            }

            // Converting max back to pixels and centring it gives, for the example above with a
            // 400-pixel control, a 200-pixel bar at left 100. The two end labels are centred on
            // the bar's ends.
            pictureTics.Left = (Width - (int)(max / ratioSpacing)) / 2;
            labelMin.Left = pictureTics.Left - labelMin.Width / 2;
            labelMax.Left = Width - pictureTics.Left - labelMin.Width / 2;

            pictureDir.Image = makeDirBitmap(rotation, 40);

            Refresh();
        }


        private void pictureTics_Paint(object sender, PaintEventArgs e) {
            Pen pen = new Pen(SystemColors.ControlText);

            double i;
            i = 0;
            // Short 5-pixel sub-tics and full-height tics both start at 0 and step by their
            // interval up to max. Dividing by ratioSpacing turns map units into pixels.
            while (i <= max) {
                e.Graphics.DrawLine(pen, (int)(i / ratioSpacing), 0, (int)(i / ratioSpacing), 5);
                i += subTicInt;
            }
            i = 0;
            while (i <= max) {
                e.Graphics.DrawLine(pen, (int)(i / ratioSpacing), 0, (int)(i / ratioSpacing), 16);
                i += ticInt;
            }

            e.Graphics.DrawLine(pen, 0, 0, (int)(max / ratioSpacing), 0);

            pen.Dispose();
        }


        void transformPoints(PointF[] src, double rot, int size) {
            // Each point is given in a unit square from -1 to 1. It is rotated by rot degrees and
            // then mapped onto 0 to size pixels, rounding to the nearest pixel. Because screen y
            // grows downward, a positive angle turns it clockwise: with size 40, (0, -1) lands at
            // (20, 0) for 0 degrees and at (40, 20) for 90 degrees.
            rot *= Math.PI / 180;
            for (int i = 0; i < src.Length; i++) {
                double tx = (src[i].X * Math.Cos(rot) - src[i].Y * Math.Sin(rot) + 1) * size / 2;
                double ty = (src[i].X * Math.Sin(rot) + src[i].Y * Math.Cos(rot) + 1) * size / 2;
                src[i].X = (int)(tx + 0.5);
                src[i].Y = (int)(ty + 0.5);
            }
        }

        Bitmap makeDirBitmap(double rot, int size) {
            Bitmap bmp = new Bitmap(size, size);
            Graphics g = Graphics.FromImage(bmp);

            int penSize = 8;
            Pen pen = new Pen(new SolidBrush(SystemColors.ControlText));
            Pen penOutline = new Pen(new SolidBrush(Color.FromArgb(48, SystemColors.ControlText)), penSize);

            // The ring is inset by half the pen width so the 8-pixel stroke stays inside the
            // bitmap.
            g.DrawEllipse(penOutline, penSize / 2, penSize / 2, size - penSize, size - penSize);

            // Drawn as one polyline: a shaft from bottom to top, a stroke back down to the left,
            // then a bar across to the right. The line below is drawn across the centre, at right
            // angles to the shaft.
            PointF[] arrow = {
                new PointF(0, 1),
                new PointF(0, -1),
                new PointF(-1.0f / 4, -1.0f / 2),
                new PointF(1.0f / 4, -1.0f / 2),
            };
            transformPoints(arrow, rot, size);
            g.DrawLines(pen, arrow);

            PointF[] latlin = {
                new PointF(-1, 0),
                new PointF(1, 0),
            };
            transformPoints(latlin, rot, size);
            g.DrawLines(pen, latlin);

            return bmp;
        }


        private void buttonClose_Click(object sender, EventArgs e) {
            parent.縮尺の表示 = LegendControl.ShowType.表示しない;
        }


        private void buttonSetting_Click(object sender, EventArgs e) {
            parent.ShowPropertyDialog(1);
        }


        private void LegendScale_MouseEnter(object sender, EventArgs e) {
            buttonClose.Visible = buttonSetting.Visible = true;
        }


        private void LegendScale_MouseLeave(object sender, EventArgs e) {
            // MouseLeave also fires when the cursor moves onto a child control, so the buttons are
            // hidden only when the cursor has really left the control.
            if (!ClientRectangle.Contains(PointToClient(Cursor.Position))) {
                buttonClose.Visible = buttonSetting.Visible = false;
            }
        }


        private void LegendScale_MouseDown(object sender, MouseEventArgs e) {
            moving = true;
            // The cursor is in screen coordinates and Location is in parent coordinates. Storing
            // their difference lets MouseMove place the control so the grabbed point stays under
            // the cursor.
            movingOrgX = Cursor.Position.X - Location.X;
            movingOrgY = Cursor.Position.Y - Location.Y;
        }


        private void LegendScale_MouseMove(object sender, MouseEventArgs e) {
            if (moving) {
                int x, y;

                Point spos = Cursor.Position;

                // Each axis is clamped so the whole control stays inside the parent's area.
                x = spos.X - movingOrgX;
                if (x < 0) {
                    x = 0;
                }
                else if (x > Parent.Width - Width) {
                    x = Parent.Width - Width;
                }

                y = Cursor.Position.Y - movingOrgY;
                if (y < 0) {
                    y = 0;
                }
                else if (y > Parent.Height - Height) {
                    y = Parent.Height - Height;
                }

                Location = new Point(x, y);
            }
        }


        private void LegendScale_MouseUp(object sender, MouseEventArgs e) {
            moving = false;
        }
    }
}
