/*
 * Holds a latitude and longitude in decimal degrees and keeps a degree, minute and second split of
 * each in step. It converts between the two forms and formats them as text with a hemisphere
 * prefix. Every assignment to Lat or Lon, including those in the constructors and the SetByDMS
 * methods, goes through the setter, so the D/M/S properties always match the decimal value.
 */
using System;
using OSGeo.OSR;


namespace Eisei {
    public class LatLon {

        double lat, lon;
        /// <summary>
        /// Only the numeric range is checked. The -999 set by the default constructor with validity
        /// false fails it, and GetLatLonInString then reports a fixed out-of-range text.
        /// </summary>
        public bool Valid {
            get {
                return lat >= -90 && lat <= 90 && lon >= -180 && lon <= 180;
            }
        }


        public double Lat {
            get {
                return lat;
            }
            set {
                lat = value;
                // Temporaries are needed because auto-properties cannot be passed as out
                // arguments.
                int tLatD, tLatM;
                double tLatS;
                DegToDMS(lat, out tLatD, out tLatM, out tLatS);
                LatD = tLatD;
                LatM = tLatM;
                LatS = tLatS;
            }
        }


        public int LatD { get; private set; }
        public int LatM { get; private set; }
        public double LatS { get; private set; }



        public double Lon {
            get {
                return lon;
            }
            set {
                lon = value;
                int tLonD, tLonM;
                double tLonS;
                DegToDMS(lon, out tLonD, out tLonM, out tLonS);
                LonD = tLonD;
                LonM = tLonM;
                LonS = tLonS;
            }
        }


        public int LonD { get; private set; }
        public int LonM { get; private set; }
        public double LonS { get; private set; }



        public LatLon(bool validity = true) {
            Lat = validity ? 0 : -999;
            Lon = validity ? 0 : -999;
        }


        public LatLon(double lat, double lon) {
            Lat = lat;
            Lon = lon;
        }


        public LatLon(LatLon org) {
            Lat = org.Lat;
            Lon = org.Lon;
        }


        public void SetLatByDMS(int d, int m, double s) {
            Lat = DMSToDeg(d, m, s);
        }


        public void SetLonByDMS(int d, int m, double s) {
            Lon = DMSToDeg(d, m, s);
        }


        public void GetLatLonInString(out string latString, out string lonString, bool DMS = false) {
            if (!Valid) {
                latString = lonString = "範囲外";
                return;
            }
            // Zero counts as north and east. The sign is expressed by this word, so the numbers
            // that follow are shown as absolute values.
            latString = Lat >= 0 ? "北緯" : "南緯";
            lonString = Lon >= 0 ? "東経" : "西経";
            if (DMS) {
                // LatD is made absolute for the same reason. Minutes and seconds are already
                // non-negative because DegToDMS takes them from the absolute remainder.
                latString += (Math.Abs(LatD)).ToString("0") + "˚" + LatM.ToString("00") + "'" + LatS.ToString("00.00") + '"';
                lonString += (Math.Abs(LonD)).ToString("0") + "˚" + LonM.ToString("00") + "'" + LonS.ToString("00.00") + '"';
            }
            else {
                latString += (Math.Abs(Lat)).ToString("0.000000");
                lonString += (Math.Abs(Lon)).ToString("0.000000");
            }
        }


        public static void DegToDMS(double deg, out int d, out int m, out double s) {
            // D keeps the sign and M/S are taken from the absolute remainder. Example: -35.5 gives
            // d = -35, m = 30, s = 0. Values between -1 and 0 get d = 0, so the sign is lost.
            // S is rounded to hundredths, as it is shown, and 60 carries into M and D: 35.05 gives
            // d = 35, m = 3, s = 0 rather than m = 2, s = 59.9999.
            d = (int)Math.Truncate(deg);
            double tm = Math.Abs(deg - d) * 60;
            m = (int)tm;
            s = Math.Round((tm - m) * 60, 2);
            if (s >= 60) { s -= 60; m++; }
            if (m >= 60) { m -= 60; d += deg < 0 ? -1 : 1; }
        }


        public static double DMSToDeg(int d, int m, double s) {
            // The sign of d applies to the whole value: (-35, 30, 0) gives -(35 + 0.5) = -35.5. A
            // d of 0 is always read as positive, so a southern or western value under one degree
            // cannot be entered this way.
            return (d < 0 ? -1 : 1) * (Math.Abs(d) + m / 60.0 + s / 3600);
        }
    }
}
