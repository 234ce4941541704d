// Stand-in for GDAL's C# bindings (namespace OSGeo.GDAL), written from the program's callers.
// It calls the C API of Debian's libgdal.so.32 (GDAL 3.6.2) through P/Invoke, so GDAL does
// the real work. Only the members the program uses are here. Errors become
// ApplicationException with GDAL's last error message, as with the SWIG bindings.
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace OSGeo.GDAL
{
    // The values equal the C enums, because they are passed straight through.
    public enum DataType
    {
        /// <summary>
        /// Only five GDAL data types are named here. The bindings' enum also has GDT_UInt32,
        /// GDT_Int32, GDT_Float64 and the complex types, so a band of such a type reports a
        /// DataType value that has no name in this enum.
        /// </summary>
        GDT_Unknown = 0, GDT_Byte = 1, GDT_UInt16 = 2, GDT_Int16 = 3, GDT_Float32 = 6
    }

    /// <summary>
    /// The bindings also name GA_Update (1); here only read-only access can be asked for by name.
    /// </summary>
    public enum Access { GA_ReadOnly = 0 }

    public enum ResampleAlg
    {
        /// <summary>
        /// This enum leaves out the bindings' GRA_Lanczos (4), GRA_Mode (6) and the later methods.
        /// </summary>
        GRA_NearestNeighbour = 0, GRA_Bilinear = 1, GRA_Cubic = 2, GRA_CubicSpline = 3, GRA_Average = 5
    }

    /// <summary>
    /// The bindings also have GPI_Gray, GPI_CMYK and GPI_HLS; here only an RGB table can be created
    /// by name.
    /// </summary>
    public enum PaletteInterp { GPI_RGB = 1 }

    public static class Gdal
    {
        public delegate int GDALProgressFuncDelegate(double complete, IntPtr message, IntPtr data);

        static readonly Native.ErrorHandler quiet = (eclass, code, message) => { };

        // Runs before the first use of Gdal, also when AllRegister is never called.
        static Gdal()
        {
            // CPLSetErrorHandler is process-wide (CPLPushErrorHandler would cover one thread only).
            // A handler that does nothing keeps GDAL from printing to stderr; CPLGetLastErrorMsg
            // still works.
            Native.CPLSetErrorHandler(quiet);
            Native.GDALAllRegister();
        }

        // Called by the OSR classes, so that the static constructor above has run.
        internal static void Init() { }

        public static void AllRegister() { Native.GDALAllRegister(); }

        public static Dataset Open(string utf8_path, Access eAccess)
        {
            Native.CPLErrorReset();
            return new Dataset(Native.Check(Native.GDALOpen(Native.Utf8(utf8_path), eAccess)));
        }

        public static Driver GetDriverByName(string name)
        {
            IntPtr h = Native.GDALGetDriverByName(Native.Utf8(name));
            return h == IntPtr.Zero ? null : new Driver(h);
        }

        public static Driver GetDriver(int i)
        {
            IntPtr h = Native.GDALGetDriver(i);
            return h == IntPtr.Zero ? null : new Driver(h);
        }

        public static int GetDriverCount() { return Native.GDALGetDriverCount(); }

        public static Dataset AutoCreateWarpedVRT(Dataset src_ds, string src_wkt, string dst_wkt,
                                                  ResampleAlg eResampleAlg, double maxerror)
        {
            Native.CPLErrorReset();
            return new Dataset(Native.Check(Native.GDALAutoCreateWarpedVRT(src_ds.Handle,
                Native.Utf8(src_wkt), Native.Utf8(dst_wkt), eResampleAlg, maxerror, IntPtr.Zero)));
        }

        // The C order is (src, srcWkt, dst, dstWkt, ...). callback_data and options are not
        // passed on; the program gives null for both.
        public static int ReprojectImage(Dataset src_ds, Dataset dst_ds, string src_wkt, string dst_wkt,
                                         ResampleAlg eResampleAlg, double WarpMemoryLimit, double maxerror,
                                         GDALProgressFuncDelegate callback, string callback_data,
                                         string[] options)
        {
            return Native.GDALReprojectImage(src_ds.Handle, Native.Utf8(src_wkt), dst_ds.Handle,
                Native.Utf8(dst_wkt), eResampleAlg, WarpMemoryLimit, maxerror, callback, IntPtr.Zero, IntPtr.Zero);
        }
    }

    public class Driver : IDisposable
    {
        internal readonly IntPtr Handle;
        internal Driver(IntPtr h) { Handle = h; }

        public string LongName { get { return Native.Str(Native.GDALGetDriverLongName(Handle)); } }

        public Dataset Create(string utf8_path, int xsize, int ysize, int bands, DataType eType, string[] options)
        {
            IntPtr opts = Native.List(options);
            try
            {
                Native.CPLErrorReset();
                return new Dataset(Native.Check(Native.GDALCreate(Handle, Native.Utf8(utf8_path),
                    xsize, ysize, bands, eType, opts)));
            }
            finally { Native.CSLDestroy(opts); }
        }

        public Dataset CreateCopy(string utf8_path, Dataset src, int strict, string[] options,
                                  Gdal.GDALProgressFuncDelegate callback, string callback_data)
        {
            IntPtr opts = Native.List(options);
            try
            {
                Native.CPLErrorReset();
                return new Dataset(Native.Check(Native.GDALCreateCopy(Handle, Native.Utf8(utf8_path),
                    src.Handle, strict, opts, callback, IntPtr.Zero)));
            }
            finally { Native.CSLDestroy(opts); }
        }

        // Drivers belong to GDAL: nothing to free.
        public void Dispose() { }
    }

    public class Dataset : IDisposable
    {
        internal IntPtr Handle;
        internal Dataset(IntPtr h) { Handle = h; }

        public int RasterXSize { get { return Native.GDALGetRasterXSize(Handle); } }
        public int RasterYSize { get { return Native.GDALGetRasterYSize(Handle); } }
        public int RasterCount { get { return Native.GDALGetRasterCount(Handle); } }

        public Band GetRasterBand(int nBand)
        {
            IntPtr h = Native.GDALGetRasterBand(Handle, nBand);
            return h == IntPtr.Zero ? null : new Band(h);
        }

        public void GetGeoTransform(double[] argout) { Native.GDALGetGeoTransform(Handle, argout); }
        public int SetGeoTransform(double[] argin) { return Native.GDALSetGeoTransform(Handle, argin); }

        public string GetProjection() { return Native.Str(Native.GDALGetProjectionRef(Handle)); }
        public string GetProjectionRef() { return Native.Str(Native.GDALGetProjectionRef(Handle)); }
        public int SetProjection(string prj) { return Native.GDALSetProjection(Handle, Native.Utf8(prj)); }

        public void FlushCache() { Native.GDALFlushCache(Handle); }

        public int ReadRaster(int xOff, int yOff, int xSize, int ySize, IntPtr buffer, int buf_xSize, int buf_ySize,
                              DataType buf_type, int bandCount, int[] bandMap, int pixelSpace, int lineSpace, int bandSpace)
        {
            return IO(0, xOff, yOff, xSize, ySize, buffer, buf_xSize, buf_ySize, buf_type, bandCount, bandMap, pixelSpace, lineSpace, bandSpace);
        }

        public int WriteRaster(int xOff, int yOff, int xSize, int ySize, IntPtr buffer, int buf_xSize, int buf_ySize,
                               DataType buf_type, int bandCount, int[] bandMap, int pixelSpace, int lineSpace, int bandSpace)
        {
            return IO(1, xOff, yOff, xSize, ySize, buffer, buf_xSize, buf_ySize, buf_type, bandCount, bandMap, pixelSpace, lineSpace, bandSpace);
        }

        private int IO(int rw, int xOff, int yOff, int xSize, int ySize, IntPtr buffer, int buf_xSize, int buf_ySize,
                       DataType buf_type, int bandCount, int[] bandMap, int pixelSpace, int lineSpace, int bandSpace)
        {
            Native.CPLErrorReset();
            return Native.CheckErr(Native.GDALDatasetRasterIO(Handle, rw, xOff, yOff, xSize, ySize, buffer,
                buf_xSize, buf_ySize, buf_type, bandCount, bandMap, pixelSpace, lineSpace, bandSpace));
        }

        public string GetMetadataItem(string pszName, string pszDomain)
        {
            return Native.Str(Native.GDALGetMetadataItem(Handle, Native.Utf8(pszName), Native.Utf8(pszDomain)));
        }

        public int SetMetadataItem(string pszName, string pszValue, string pszDomain)
        {
            return Native.GDALSetMetadataItem(Handle, Native.Utf8(pszName), Native.Utf8(pszValue), Native.Utf8(pszDomain));
        }

        // A copy of the list GDAL owns; empty, never null.
        public string[] GetMetadata(string pszDomain)
        {
            IntPtr list = Native.GDALGetMetadata(Handle, Native.Utf8(pszDomain));
            int n = 0;
            if (list != IntPtr.Zero)
                while (Marshal.ReadIntPtr(list, n * IntPtr.Size) != IntPtr.Zero) n++;
            string[] result = new string[n];
            for (int i = 0; i < n; i++)
                result[i] = Native.Str(Marshal.ReadIntPtr(list, i * IntPtr.Size));
            return result;
        }

        // Closes the dataset; a second call does nothing.
        public void Dispose()
        {
            if (Handle != IntPtr.Zero)
            {
                Native.GDALClose(Handle);
                Handle = IntPtr.Zero;
            }
        }
    }

    public class Band : IDisposable
    {
        internal readonly IntPtr Handle;
        internal Band(IntPtr h) { Handle = h; }

        public int XSize { get { return Native.GDALGetRasterBandXSize(Handle); } }
        public int YSize { get { return Native.GDALGetRasterBandYSize(Handle); } }
        public DataType DataType { get { return Native.GDALGetRasterDataType(Handle); } }

        public int ReadRaster(int xOff, int yOff, int xSize, int ySize, IntPtr buffer, int buf_xSize, int buf_ySize,
                              DataType buf_type, int pixelSpace, int lineSpace)
        {
            Native.CPLErrorReset();
            return Native.CheckErr(Native.GDALRasterIO(Handle, 0, xOff, yOff, xSize, ySize, buffer,
                buf_xSize, buf_ySize, buf_type, pixelSpace, lineSpace));
        }

        public int WriteRaster(int xOff, int yOff, int xSize, int ySize, IntPtr buffer, int buf_xSize, int buf_ySize,
                               DataType buf_type, int pixelSpace, int lineSpace)
        {
            Native.CPLErrorReset();
            return Native.CheckErr(Native.GDALRasterIO(Handle, 1, xOff, yOff, xSize, ySize, buffer,
                buf_xSize, buf_ySize, buf_type, pixelSpace, lineSpace));
        }

        // null when the band has none; the table stays owned by the band.
        public ColorTable GetColorTable()
        {
            IntPtr h = Native.GDALGetRasterColorTable(Handle);
            return h == IntPtr.Zero ? null : new ColorTable(h, false);
        }

        public int SetColorTable(ColorTable arg) { return Native.GDALSetRasterColorTable(Handle, arg.Handle); }

        public void FlushCache() { Native.GDALFlushRasterCache(Handle); }

        public string GetMetadataItem(string pszName, string pszDomain)
        {
            return Native.Str(Native.GDALGetMetadataItem(Handle, Native.Utf8(pszName), Native.Utf8(pszDomain)));
        }

        public int SetMetadataItem(string pszName, string pszValue, string pszDomain)
        {
            return Native.GDALSetMetadataItem(Handle, Native.Utf8(pszName), Native.Utf8(pszValue), Native.Utf8(pszDomain));
        }

        // Bands belong to their dataset: nothing to free.
        public void Dispose() { }
    }

    public class ColorEntry
    {
        public short c1 { get; set; }
        public short c2 { get; set; }
        public short c3 { get; set; }
        public short c4 { get; set; }
    }

    /// <summary>
    /// Unlike the bindings' ColorTable, this class has no Dispose. A table it owns is freed only by
    /// the finalizer, at a time the garbage collector chooses.
    /// </summary>
    public class ColorTable
    {
        internal readonly IntPtr Handle;
        private readonly bool own;

        internal ColorTable(IntPtr h, bool own) { Handle = h; this.own = own; }

        public ColorTable(PaletteInterp palette) : this(Native.GDALCreateColorTable(palette), true) { }

        // Tables made by new or Clone are freed when collected.
        ~ColorTable() { if (own) Native.GDALDestroyColorTable(Handle); }

        public ColorTable Clone() { return new ColorTable(Native.GDALCloneColorTable(Handle), true); }

        public int GetCount() { return Native.GDALGetColorEntryCount(Handle); }

        public ColorEntry GetColorEntry(int entry)
        {
            IntPtr p = Native.GDALGetColorEntry(Handle, entry);
            if (p == IntPtr.Zero) return null;
            return new ColorEntry
            {
                c1 = Marshal.ReadInt16(p, 0), c2 = Marshal.ReadInt16(p, 2),
                c3 = Marshal.ReadInt16(p, 4), c4 = Marshal.ReadInt16(p, 6)
            };
        }

        public void SetColorEntry(int entry, ColorEntry centry)
        {
            Native.GDALColorEntry e;
            e.c1 = centry.c1; e.c2 = centry.c2; e.c3 = centry.c3; e.c4 = centry.c4;
            Native.GDALSetColorEntry(Handle, entry, ref e);
        }
    }

    // The C functions and the UTF-8 marshalling, shared with OSGeo.OSR.
    internal static class Native
    {
        internal const string Lib = "libgdal.so.32";

        // UTF-8 bytes with a trailing NUL; null stays null (NULL in C).
        internal static byte[] Utf8(string s)
        {
            if (s == null) return null;
            byte[] b = new byte[Encoding.UTF8.GetByteCount(s) + 1];
            Encoding.UTF8.GetBytes(s, 0, s.Length, b, 0);
            return b;
        }

        // Reads a NUL-terminated UTF-8 C string; NULL gives null.
        internal static string Str(IntPtr p)
        {
            if (p == IntPtr.Zero) return null;
            int n = 0;
            while (Marshal.ReadByte(p, n) != 0) n++;
            byte[] b = new byte[n];
            Marshal.Copy(p, b, 0, n);
            return Encoding.UTF8.GetString(b);
        }

        // A NULL-terminated char** list for options; free it with CSLDestroy.
        internal static IntPtr List(string[] items)
        {
            IntPtr list = IntPtr.Zero;
            if (items != null)
                foreach (string s in items) list = CSLAddString(list, Utf8(s));
            return list;
        }

        internal static ApplicationException Error(string fallback)
        {
            string msg = Str(CPLGetLastErrorMsg());
            return new ApplicationException(string.IsNullOrEmpty(msg) ? fallback : msg);
        }

        internal static IntPtr Check(IntPtr h)
        {
            if (h == IntPtr.Zero) throw Error("GDAL returned no object");
            return h;
        }

        // CE_Failure (3) and CE_Fatal (4) throw.
        internal static int CheckErr(int err)
        {
            if (err >= 3) throw Error("GDAL error " + err);
            return err;
        }

        [StructLayout(LayoutKind.Sequential)]
        internal struct GDALColorEntry { public short c1, c2, c3, c4; }


        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        internal delegate void ErrorHandler(int eclass, int code, IntPtr message);
        [DllImport(Lib)] internal static extern IntPtr CPLSetErrorHandler(ErrorHandler handler);
        [DllImport(Lib)] internal static extern void CPLErrorReset();
        [DllImport(Lib)] internal static extern IntPtr CPLGetLastErrorMsg();
        [DllImport(Lib)] internal static extern IntPtr CSLAddString(IntPtr list, byte[] s);
        [DllImport(Lib)] internal static extern void CSLDestroy(IntPtr list);
        [DllImport(Lib)] internal static extern void VSIFree(IntPtr p);

        [DllImport(Lib)] internal static extern void GDALAllRegister();
        [DllImport(Lib)] internal static extern IntPtr GDALOpen(byte[] path, Access access);
        [DllImport(Lib)] internal static extern void GDALClose(IntPtr ds);
        [DllImport(Lib)] internal static extern IntPtr GDALGetDriverByName(byte[] name);
        [DllImport(Lib)] internal static extern IntPtr GDALGetDriver(int i);
        [DllImport(Lib)] internal static extern int GDALGetDriverCount();
        [DllImport(Lib)] internal static extern IntPtr GDALGetDriverLongName(IntPtr drv);
        [DllImport(Lib)] internal static extern IntPtr GDALCreate(IntPtr drv, byte[] path, int x, int y, int bands, DataType type, IntPtr options);
        [DllImport(Lib)] internal static extern IntPtr GDALCreateCopy(IntPtr drv, byte[] path, IntPtr src, int strict, IntPtr options,
                                                                       Gdal.GDALProgressFuncDelegate progress, IntPtr progressArg);
        [DllImport(Lib)] internal static extern IntPtr GDALAutoCreateWarpedVRT(IntPtr src, byte[] srcWkt, byte[] dstWkt,
                                                                                ResampleAlg alg, double maxError, IntPtr options);
        [DllImport(Lib)] internal static extern int GDALReprojectImage(IntPtr src, byte[] srcWkt, IntPtr dst, byte[] dstWkt,
                                                                        ResampleAlg alg, double memLimit, double maxError,
                                                                        Gdal.GDALProgressFuncDelegate progress, IntPtr progressArg, IntPtr options);

        [DllImport(Lib)] internal static extern int GDALGetRasterXSize(IntPtr ds);
        [DllImport(Lib)] internal static extern int GDALGetRasterYSize(IntPtr ds);
        [DllImport(Lib)] internal static extern int GDALGetRasterCount(IntPtr ds);
        [DllImport(Lib)] internal static extern IntPtr GDALGetRasterBand(IntPtr ds, int band);
        [DllImport(Lib)] internal static extern int GDALGetGeoTransform(IntPtr ds, [Out] double[] gt);
        [DllImport(Lib)] internal static extern int GDALSetGeoTransform(IntPtr ds, double[] gt);
        [DllImport(Lib)] internal static extern IntPtr GDALGetProjectionRef(IntPtr ds);
        [DllImport(Lib)] internal static extern int GDALSetProjection(IntPtr ds, byte[] wkt);
        [DllImport(Lib)] internal static extern void GDALFlushCache(IntPtr ds);
        [DllImport(Lib)] internal static extern int GDALDatasetRasterIO(IntPtr ds, int rw, int x, int y, int w, int h, IntPtr buf,
                                                                         int bufW, int bufH, DataType type, int bandCount, int[] bandMap,
                                                                         int pixelSpace, int lineSpace, int bandSpace);
        [DllImport(Lib)] internal static extern IntPtr GDALGetMetadata(IntPtr obj, byte[] domain);
        [DllImport(Lib)] internal static extern IntPtr GDALGetMetadataItem(IntPtr obj, byte[] name, byte[] domain);
        [DllImport(Lib)] internal static extern int GDALSetMetadataItem(IntPtr obj, byte[] name, byte[] value, byte[] domain);

        [DllImport(Lib)] internal static extern int GDALGetRasterBandXSize(IntPtr band);
        [DllImport(Lib)] internal static extern int GDALGetRasterBandYSize(IntPtr band);
        [DllImport(Lib)] internal static extern DataType GDALGetRasterDataType(IntPtr band);
        [DllImport(Lib)] internal static extern int GDALRasterIO(IntPtr band, int rw, int x, int y, int w, int h, IntPtr buf,
                                                                  int bufW, int bufH, DataType type, int pixelSpace, int lineSpace);
        [DllImport(Lib)] internal static extern IntPtr GDALGetRasterColorTable(IntPtr band);
        [DllImport(Lib)] internal static extern int GDALSetRasterColorTable(IntPtr band, IntPtr table);
        [DllImport(Lib)] internal static extern int GDALFlushRasterCache(IntPtr band);

        [DllImport(Lib)] internal static extern IntPtr GDALCreateColorTable(PaletteInterp interp);
        [DllImport(Lib)] internal static extern void GDALDestroyColorTable(IntPtr table);
        [DllImport(Lib)] internal static extern IntPtr GDALCloneColorTable(IntPtr table);
        [DllImport(Lib)] internal static extern int GDALGetColorEntryCount(IntPtr table);
        [DllImport(Lib)] internal static extern IntPtr GDALGetColorEntry(IntPtr table, int i);
        [DllImport(Lib)] internal static extern void GDALSetColorEntry(IntPtr table, int i, ref GDALColorEntry entry);
    }
}
