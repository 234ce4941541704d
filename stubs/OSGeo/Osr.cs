// Stand-in for GDAL's C# bindings (namespace OSGeo.OSR), written from the program's callers.
// It calls the C API of Debian's libgdal.so.32 (GDAL 3.6.2) through P/Invoke; the UTF-8
// helpers and error checks are shared with OSGeo.GDAL (Gdal.cs). Only the members the
// program uses are here.
using System;
using System.Runtime.InteropServices;
using OSGeo.GDAL;

namespace OSGeo.OSR
{
    public class SpatialReference : IDisposable
    {
        internal IntPtr Handle;

        // null or "" gives an empty SRS. Axis order is always the traditional GIS one
        // (x = longitude, y = latitude), which is what the program passes.
        public SpatialReference(string wkt)
        {
            Gdal.Init();
            Native.CPLErrorReset();
            Handle = Native.Check(Osr.OSRNewSpatialReference(Native.Utf8(wkt)));
            Osr.OSRSetAxisMappingStrategy(Handle, 0 /* OAMS_TRADITIONAL_GIS_ORDER */);
        }

        ~SpatialReference() { Dispose(); }

        public int SetGeogCS(string pszGeogName, string pszDatumName, string pszEllipsoidName,
                             double dfSemiMajor, double dfInvFlattening, string pszPMName, double dfPMOffset,
                             string pszUnits, double dfConvertToRadians)
        {
            return Osr.OSRSetGeogCS(Handle, Native.Utf8(pszGeogName), Native.Utf8(pszDatumName),
                Native.Utf8(pszEllipsoidName), dfSemiMajor, dfInvFlattening, Native.Utf8(pszPMName), dfPMOffset,
                Native.Utf8(pszUnits), dfConvertToRadians);
        }

        public int SetUTM(int zone, int north) { return Osr.OSRSetUTM(Handle, zone, north); }

        public int SetTM(double clat, double clong, double scale, double fe, double fn)
        {
            return Osr.OSRSetTM(Handle, clat, clong, scale, fe, fn);
        }

        public int SetMercator(double clat, double clong, double scale, double fe, double fn)
        {
            return Osr.OSRSetMercator(Handle, clat, clong, scale, fe, fn);
        }

        public int SetGEOS(double cm, double satelliteheight, double fe, double fn)
        {
            return Osr.OSRSetGEOS(Handle, cm, satelliteheight, fe, fn);
        }

        public int ExportToWkt(out string argout)
        {
            IntPtr p;
            int err = Osr.OSRExportToWkt(Handle, out p);
            argout = Native.Str(p);
            Native.VSIFree(p);
            return err;
        }

        // null when the node is missing; the text belongs to the SRS, so it is copied.
        public string GetAttrValue(string name, int child)
        {
            return Native.Str(Osr.OSRGetAttrValue(Handle, Native.Utf8(name), child));
        }

        public double GetSemiMajor() { return Osr.OSRGetSemiMajor(Handle, IntPtr.Zero); }
        public double GetSemiMinor() { return Osr.OSRGetSemiMinor(Handle, IntPtr.Zero); }

        // A second call does nothing.
        public void Dispose()
        {
            if (Handle != IntPtr.Zero)
            {
                Osr.OSRRelease(Handle);
                Handle = IntPtr.Zero;
            }
            GC.SuppressFinalize(this);
        }
    }

    public class CoordinateTransformation : IDisposable
    {
        private IntPtr handle;

        public CoordinateTransformation(SpatialReference src, SpatialReference dst)
        {
            Gdal.Init();
            Native.CPLErrorReset();
            handle = Native.Check(Osr.OCTNewCoordinateTransformation(src.Handle, dst.Handle));
        }

        ~CoordinateTransformation() { Dispose(); }

        // inout may have 2 or 3 elements; z is 0 when it has 2, and only what fits is written back.
        public void TransformPoint(double[] inout)
        {
            TransformPoint(inout, inout[0], inout[1], inout.Length > 2 ? inout[2] : 0.0);
        }

        public void TransformPoint(double[] argout, double x, double y, double z)
        {
            Native.CPLErrorReset();
            if (Osr.OCTTransform(handle, 1, ref x, ref y, ref z) == 0)
                throw Native.Error("Point could not be transformed");
            double[] r = { x, y, z };
            for (int i = 0; i < argout.Length && i < 3; i++) argout[i] = r[i];
        }

        // A second call does nothing (the program may dispose twice, once from a finalizer).
        public void Dispose()
        {
            if (handle != IntPtr.Zero)
            {
                Osr.OCTDestroyCoordinateTransformation(handle);
                handle = IntPtr.Zero;
            }
            GC.SuppressFinalize(this);
        }
    }

    internal static class Osr
    {
        private const string Lib = Native.Lib;

        [DllImport(Lib)] internal static extern IntPtr OSRNewSpatialReference(byte[] wkt);
        [DllImport(Lib)] internal static extern void OSRRelease(IntPtr srs);
        [DllImport(Lib)] internal static extern void OSRSetAxisMappingStrategy(IntPtr srs, int strategy);
        [DllImport(Lib)] internal static extern int OSRSetGeogCS(IntPtr srs, byte[] geogName, byte[] datumName, byte[] ellipsoidName,
                                                                  double semiMajor, double invFlattening, byte[] pmName,
                                                                  double pmOffset, byte[] units, double convertToRadians);
        [DllImport(Lib)] internal static extern int OSRSetUTM(IntPtr srs, int zone, int north);
        [DllImport(Lib)] internal static extern int OSRSetTM(IntPtr srs, double clat, double clong, double scale, double fe, double fn);
        [DllImport(Lib)] internal static extern int OSRSetMercator(IntPtr srs, double clat, double clong, double scale, double fe, double fn);
        [DllImport(Lib)] internal static extern int OSRSetGEOS(IntPtr srs, double cm, double satelliteHeight, double fe, double fn);
        [DllImport(Lib)] internal static extern int OSRExportToWkt(IntPtr srs, out IntPtr wkt);
        [DllImport(Lib)] internal static extern IntPtr OSRGetAttrValue(IntPtr srs, byte[] name, int child);
        [DllImport(Lib)] internal static extern double OSRGetSemiMajor(IntPtr srs, IntPtr err);
        [DllImport(Lib)] internal static extern double OSRGetSemiMinor(IntPtr srs, IntPtr err);

        [DllImport(Lib)] internal static extern IntPtr OCTNewCoordinateTransformation(IntPtr src, IntPtr dst);
        [DllImport(Lib)] internal static extern void OCTDestroyCoordinateTransformation(IntPtr ct);
        [DllImport(Lib)] internal static extern int OCTTransform(IntPtr ct, int count, ref double x, ref double y, ref double z);
    }
}
