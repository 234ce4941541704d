/*
 * Reads one image channel from a raster file through an engine-specific handler, converts its
 * pixels to a supported integer type, and reports per-channel statistics. `AutoCreateNewHandler`
 * picks the handler, either from the engine passed in or from the file name. Each handler
 * constructor sets the width, height, original type, requested type and map info, then calls
 * `initConvertParameters` last to fix the output type and the linear scale. After that, the caller
 * can read pixels with `GetImage` or `GetPartialImage` and pull band descriptions,
 * physical-quantity formulas, palettes and class tables from file metadata or from nearby header
 * files. `Dispose` releases the underlying file objects.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;
using OSGeo.GDAL;
using System.IO;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace Eisei
{
	public partial class Image
	{
		/// <summary>
		/// Builds a text report for channel `ch`: a histogram of raw pixel values, plus the mean
		/// and population standard deviation of either the raw values or their physical values.
		/// Only Byte and UInt16 data are handled, and any other type returns an empty string.
		/// Worked example: pixels {1, 3} give a mean of 2 and a deviation of sqrt(((2-1)² + (2-3)²)
		/// / 2) = 1.
		/// </summary>
		public unsafe string Statistics(int ch, bool usePhysical = true, bool skipZeroCount = true)
		{
			float value;
			float average = 0;
			float deviation = 0;
			int[] histogram;
			int histogramSize;
			// The pixel count comes from the interleaved image size, so the statistics cover the
			// pixels held in `data[ch]`, not the full file resolution.
			int size = ImageSizeInterleaved;
			// Physical values are only used when the channel has a conversion formula, and the
			// report prints the flag after this override.
			if(!FileInfo.QuantEnabled(ch)) usePhysical = false;

			// Each type branch makes two passes. The first fills the histogram and sums the values
			// for the mean. The second sums squared differences from that mean. If size is 0, the
			// float divisions produce NaN.
			if(DataType == DataType.GDT_Byte)
			{
				byte* pixels = (byte*)data[ch];
				// Raw byte values index the histogram directly, so 256 bins cover every possible
				// value.
				histogramSize = 256;
				histogram = new int[histogramSize];
				for(int i = 0; i < size; i++)
				{
					histogram[pixels[i]]++;
					value = usePhysical ? FileInfo.GetPhysicalQuantFromDN(ch, pixels[i], true) : pixels[i];
					average += value;
				}
				// The division by `size` happens after the loop, so the mean is the plain
				// arithmetic mean of all pixels, zeros included.
				average /= size;
				for(int i = 0; i < size; i++)
				{
					value = usePhysical ? FileInfo.GetPhysicalQuantFromDN(ch, pixels[i], true) : pixels[i];
					float diff = average - value;
					deviation += diff * diff;
				}
				// Dividing by `size` rather than `size - 1` gives the population deviation.
				deviation = (float)Math.Sqrt(deviation / size);
			}
			else if(DataType == DataType.GDT_UInt16)
			{
				ushort* pixels = (ushort*)data[ch];
				// 65536 bins let each UInt16 value index its own bin with no range check.
				histogramSize = 65536;
				histogram = new int[histogramSize];
				for(int i = 0; i < size; i++)
				{
					histogram[pixels[i]]++;
					value = usePhysical ? FileInfo.GetPhysicalQuantFromDN(ch, pixels[i], true) : pixels[i];
					average += value;
				}
				average /= size;
				for(int i = 0; i < size; i++)
				{
					value = usePhysical ? FileInfo.GetPhysicalQuantFromDN(ch, pixels[i], true) : pixels[i];
					float diff = average - value;
					deviation += diff * diff;
				}
				deviation = (float)Math.Sqrt(deviation / size);
			}
			else return "";

			// Each entry is separated by CRLF, and the histogram lines are appended as "#value
			// count".
			string result = "ch #" + ch + "\r\nphysical value enabled:" + usePhysical + "\r\navr:" + average + "\r\nstd:" + deviation + "\r\n";
			for(int i = 0; i < histogramSize; i++)
			{
				// When `skipZeroCount` is true, empty bins are left out. Otherwise every bin is
				// listed, which means 65536 lines for UInt16 data.
				if(histogram[i] != 0 || !skipZeroCount)
				{
					result += "#" + i + ' ' + histogram[i] + "\r\n";
				}
			}
			return result;
		}

		public static string Comparison(Image im0, Image im1, string outTextFile)
		{
			return "NO";
		}

		public static readonly string[] AutoCatProductList = new string[]{ "ALOS World3D 30m (AW3D30) 平均値", "ALOS World3D 30m (AW3D30)  中央値", "ALOS高解像度土地被覆図 10m", "ALOS高解像度土地被覆図 50m"};
		private static readonly string autoCatProjection1 = "GEOGCS[\"WGS 84\",DATUM[\"WGS_1984\",SPHEROID[\"WGS 84\",6378137,298.257223563,AUTHORITY[\"EPSG\",\"7030\"]],AUTHORITY[\"EPSG\",\"6326\"]],PRIMEM[\"Greenwich\",0],UNIT[\"degree\",0.0174532925199433],AUTHORITY[\"EPSG\",\"4326\"]]";
		private static readonly string[] autoCatBaseFilenameList = new string[] { "N000E000_AVE_DSM.tif", "N000E000_MED_DSM.tif", "LC_N00E000.tif", "LC_N00E000_50m.tif" };

		/// <summary>
		/// Common base for the file readers. It holds the size, the original and output pixel
		/// types, the map info and the linear conversion `out = in * conv_a + conv_b` that the
		/// `convertFrom*` helpers apply.
		/// </summary>
		public abstract class ChannelLoadHandler
		{
			protected int width;
			protected int height;
			protected DataType dataTypeOriginal;
			protected DataType dataType;
			protected int dataTypeSize;
			protected InfoMap mapInfo;
			/// <summary>
			/// Set by `initConvertParameters`. It is true when the scale is not 1, the offset is
			/// not 0, or the output type differs from the file's type. It decides whether reads go
			/// through a float buffer and whether file physical-quantity formulas are applied.
			/// </summary>
			protected bool conv_enabled;
			protected float conv_a;
			protected float conv_b;

			public enum Engine
			{
				Unknown,
				Gdal,
				AlosCeos,
				Himawari,
				SigmaSar,
			}
			/// <summary>
			/// Indexed by the `Engine` value in `EngineByString`, so its order and length must
			/// match the enum declaration.
			/// </summary>
			protected string[] EngineDescription = new string[] { "Unknown", "GDAL", "ALOS-CEOS reader", "Himawari Standard Data reader", "Sigma-SAR importer" };
			protected Engine engine;
			public bool IsDisposed;

			public string MissingHeaderFile{ get; protected set; }
			public string EiseiVersionString{ get; protected set; }
			/// <summary>
			/// `EiseiVersionString` is only set by `UpdateGeneralDataFromMetaData`, so this
			/// property stays false until that method has run.
			/// </summary>
			public bool IsEISEIFile{ get { return EiseiVersionString != null; } }
			public string EngineByString{ get { return EngineDescription[(int)engine]; } }
			public bool EngineIsGdal{ get { return engine == Engine.Gdal; } }

			/// <summary>
			/// An explicit engine skips file-name detection. Unknown, including the Unknown that
			/// the selector returns on an exception, falls through to the GDAL handler. The
			/// Sigma-SAR handler is only created when requested explicitly, because the selector
			/// never returns it.
			/// </summary>
			public static ChannelLoadHandler AutoCreateNewHandler(string fileName, int ch, DataType dataTypeConvert, Engine engine = Engine.Unknown, bool autoConvert = false, float a = 1, float b = 0)
			{
				if(engine == Engine.Unknown) engine = EngineAutoSelector(fileName);
				if(engine == Engine.Gdal) return new ChannelLoadHandlerGdal(fileName, ch, dataTypeConvert, autoConvert, a, b);
				if(engine == Engine.AlosCeos) return new ChannelLoadHandlerAlos(fileName, ch, dataTypeConvert, autoConvert, a, b);
				if(engine == Engine.SigmaSar) return new ChannelLoadHandlerSigmasar(fileName, ch, dataTypeConvert, autoConvert, a, b);
				if(engine == Engine.Himawari) return new ChannelLoadHandlerHimawari(fileName, ch, dataTypeConvert, autoConvert, a, b);
				// if engine is Unknown or undefined -> use GDAL
				return new ChannelLoadHandlerGdal(fileName, ch, dataTypeConvert, autoConvert, a, b);
			}

			protected void initConvertParameters(bool autoConvert, float a, float b)
			{
				// Output types are limited to Byte, UInt16 and Int16. An unspecified type keeps
				// Byte or UInt16 from the file, and any other file type, such as Float32, becomes
				// Int16. A requested type outside the three is also forced to Int16.
				if(dataType == DataType.GDT_Unknown)
				{
					dataType = dataTypeOriginal == DataType.GDT_Byte || dataTypeOriginal == DataType.GDT_UInt16 ? dataTypeOriginal : DataType.GDT_Int16;
				}
				else if(dataType != DataType.GDT_Byte && dataType != DataType.GDT_UInt16) dataType = DataType.GDT_Int16;

				// This is the byte size of one output pixel. The GDAL read uses it for pixel and
				// line spacing, so the caller's buffer must hold width × height × this value.
				dataTypeSize = dataType == DataType.GDT_Byte ? 1 : 2;

				// With `autoConvert` set, the caller's `a` and `b` are replaced with a mapping
				// that stretches the full source range onto the target range. Without it, they are
				// used as given.
				if(autoConvert)
				{
					// Byte to UInt16 with a scale of 256 maps 255 to 65280.
					if(dataTypeOriginal == DataType.GDT_Byte && dataType == DataType.GDT_UInt16)
					{
						a = 256;
						b = 0;
					}
					else if(dataTypeOriginal == DataType.GDT_Byte && dataType == DataType.GDT_Int16)
					{
						// Byte to Int16 maps 0 to -32768 and 255 to 65280 - 32768 = 32512.
						a = 256;
						b = -32768;
					}
					else if(dataTypeOriginal == DataType.GDT_UInt16 && dataType == DataType.GDT_Byte)
					{
						a = 1/256.0f;
						b = 0;
					}
					else if(dataTypeOriginal == DataType.GDT_UInt16 && dataType == DataType.GDT_Int16)
					{
						// UInt16 to Int16 shifts the range, so 0 becomes -32768 and 65535 becomes
						// 32767.
						a = 1;
						b = -32768;
					}
					else if(dataTypeOriginal == DataType.GDT_Int16 && dataType == DataType.GDT_Byte)
					{
						// For Int16 to Byte, a scale of 1/256 with offset 128 maps -32768 to 0,
						// 0 to 128 and 32767 to 255.99, which truncates to 255.
						a = 1/256.0f;
						b = 128;
					}
					else if(dataTypeOriginal == DataType.GDT_Int16 && dataType == DataType.GDT_UInt16)
					{
						a = 1;
						// Int16 to UInt16 maps -32768 to 0 and 32767 to 65535.
						b = 32768;
					}
					else
					{
						// Same-type pairs, and pairs with a source outside the three types, fall
						// back to the identity mapping. `conv_enabled` can still be true if the
						// types differ.
						a = 1;
						b = 0;
					}
				}

				// The fields are written only after `dataType` is final, because the comparison
				// with `dataTypeOriginal` depends on the normalized type.
				conv_enabled = a != 1 || b != 0 || dataType != dataTypeOriginal;
				conv_a = a;
				conv_b = b;
			}


			/// <summary>
			/// Chooses the engine from the file name alone. Names starting with "IMG-" that match
			/// one of the four patterns go to the CEOS reader. A 43-character "HS_H…" name with a
			/// "DAT" extension that matches the pattern goes to the Himawari reader. Everything
			/// else goes to GDAL. Any exception returns Unknown.
			/// </summary>
			private static Engine EngineAutoSelector(string fileName)
			{
				string safename = Numeric.GetSafeFileName(fileName);
				string extension = Numeric.GetExtension(fileName);
				try
				{
					// The prefix test runs first so the regular expressions are only evaluated for
					// names that can match.
					if(safename.IndexOf("IMG-") == 0)
					{
						//ALOS Level 1.0 PALSAR
						if(Regex.IsMatch(safename, @"^IMG-ALPSM.\d{9}-O1B2..U.$"))
							return Engine.AlosCeos;
						//ALOS level 1.1 PALSAR
						if(Regex.IsMatch(safename, @"^IMG-0\d-ALAV2A\d{9}-O1B2..U$"))
							return Engine.AlosCeos;
						//ALOS Level 1.5 PALSAR
						if(Regex.IsMatch(safename, @"^IMG-..-ALPSR.\d{9}-.1\.5.U.$"))
							return Engine.AlosCeos;
						//ALOS-2 Level 1.5 PALSAR-2
						if(Regex.IsMatch(safename, @"^IMG-..-ALOS2\d{9}-\d{6}-[A-Z]{4}(1\.5|2\.1).U.$"))
							return Engine.AlosCeos;
					}
					//Himawari Standard Data
					if(safename.Length == 43 && extension == "DAT" && safename.IndexOf("HS_H") == 0 &&
						Regex.IsMatch(safename, @"^HS_H\d\d_\d{8}_\d{4}_B\d\d_[FJR][LP345].._R\d\d_S\d{4}.DAT$"))
							return Engine.Himawari;
					// default engine is GDAL
					return Engine.Gdal;
				}
				catch
				{
					return Engine.Unknown;
				}
			}

			/// <summary>
			/// Reports the channel count. Only GDAL files are opened to count bands. Every other
			/// engine, and Unknown, is assumed to have one channel and returns true without
			/// touching the file.
			/// </summary>
			public static bool GetChannelCountFromFile(out int channelNo, string fileName)
			{
				Engine engine = EngineAutoSelector(fileName);
				if(engine == Engine.Gdal)
				{
					Dataset dataset;
					try
					{
						dataset = Gdal.Open(fileName, Access.GA_ReadOnly);
					}
					catch(Exception exc)
					{
						// Open failures show error C02 if the name looks like a compressed
						// archive, and C00 otherwise, then report 0 channels.
						if(Numeric.IsCompressedFileName(fileName))
						{
							MessageBox.Show(fileName + "\r\nこのファイルを開けません。これは圧縮されているファイルの可能性があります。開く前に圧縮ファイルを解凍してください。(エラーC02)", "エラー", MessageBoxButtons.OK, MessageBoxIcon.Error);
						}
						else
						{
							MessageBox.Show(fileName + "\r\nこのファイルを開けません。ファイルが見つからないか、対応していないファイル形式です。(エラーC00)\r\n対応しているファイル形式は、マニュアルをご覧下さい。\r\nエラーの詳細: \r\n" + exc.Message, "エラー", MessageBoxButtons.OK, MessageBoxIcon.Error);
						}

						channelNo = 0;
						return false;
					}

					// `RasterCount` is read before the dataset is disposed. A file that opens but
					// has no bands falls through to error C01.
					channelNo = dataset.RasterCount;

					dataset.Dispose();

					if(channelNo > 0) return true;

					MessageBox.Show(fileName + "\r\nこのファイルを開けません。ファイルが見つからないか、対応していないファイル形式です。(エラーC01)\r\n対応しているファイル形式は、マニュアルをご覧下さい。\r\nエラーの詳細:\r\nチャンネル数取得不可(EISEI)", "エラー", MessageBoxButtons.OK, MessageBoxIcon.Error);

					return false;
				}
				channelNo = 1;
				return true;
			}

			/// <summary>
			/// Detects container files whose data sits in subdatasets. It returns true with the
			/// SUBDATASETS metadata list only for ".h5", ".hdf" or ".xml" files that GDAL opens
			/// with zero raster bands. The extension compare is case-sensitive.
			/// </summary>
			public static bool CheckAndGetSubsetFromFile(out string[] subsetInfo, string filename)
			{
				string extension = System.IO.Path.GetExtension(filename);
				if(extension == ".h5" || extension == ".hdf" || extension == ".xml")
				{
					try
					{
						Dataset dataset = Gdal.Open(filename, Access.GA_ReadOnly);
						if(dataset.RasterCount == 0)
						{
							subsetInfo = dataset.GetMetadata("SUBDATASETS");
							dataset.Dispose();
							return true; // subset format
						}
					}
					catch
					{
						subsetInfo = null;
						return false; // error
					}
				}
				subsetInfo = null;
				return false; // no subset
			}

			public abstract int TotalChannelCountOfThisFile { get; }
			public abstract void GetPaletteAndClass(out InfoPalette paletteInfo);
			public abstract void UpdateFileInfoFromMetadata(InfoFile fileInfo, int ch);
			public abstract void UpdateChannelEnhanceFromMetadata(ref InfoEnhance enhanceInfo, int ch);
			public abstract void UpdateGeneralDataFromMetaData(InfoFile fileInfo, ref InfoEnhance enhanceInfo, ref InfoMark markInfo);
			/// <summary>
			/// Returns the output type after `initConvertParameters` has normalized it, not the
			/// type the caller requested.
			/// </summary>
			public void GetBasicInformation(out int width, out int height, out DataType dataTypeConvert, out InfoMap mapInfo)
			{
				width = this.width;
				height = this.height;
				dataTypeConvert = this.dataType;
				mapInfo = this.mapInfo;
			}
			public abstract bool GetImage(IntPtr data, int interleave);
			public abstract bool GetPartialImage(IntPtr data, int xstart, int ystart, int xsize, int ysize);
			/// <summary>
			/// Writes `imageSize` pixels of `dataType` into `target`, each computed as `original *
			/// conv_a + conv_b` and clamped to the target range. For example, 300 becomes 255 and
			/// -5 becomes 0 for Byte output, and 12.7 truncates to 12.
			/// </summary>
			protected unsafe void convertFromFloat(IntPtr target, IntPtr original, int imageSize)
			{
				float* orgData = (float*)original;

				if(dataType == DataType.GDT_Byte)
				{
					float temp;
					byte* cvtData = (byte*)target;
					for(int i = 0; i < imageSize; i++)
					{
						temp = orgData[i] * conv_a + conv_b;
						if(temp < 0) cvtData[i] = 0;
						else if(temp > 255) cvtData[i] = 255;
						else cvtData[i] = (byte)(temp);
					}
				}
				else if(dataType == DataType.GDT_UInt16)
				{
					float temp;
					ushort* cvtData = (ushort*)target;
					for(int i = 0; i < imageSize; i++)
					{
						temp = orgData[i] * conv_a + conv_b;
						if(temp < 0) cvtData[i] = 0;
						else if(temp > 65535) cvtData[i] = 65535;
						else cvtData[i] = (ushort)(temp);
					}
				}
				else // Signed
				{
					float temp;
					short* cvtData = (short*)target;
					for(int i = 0; i < imageSize; i++)
					{
						// A cast to short truncates toward zero, so negative results are moved
						// down by one first. For example, -2.5 becomes -3.5 and then casts to -3,
						// and anything below -32768 clamps.
						temp = orgData[i] * conv_a + conv_b; if(temp < 0) temp -= 1;
						if(temp < -32768) cvtData[i] = -32768;
						else if(temp > 32767) cvtData[i] = 32767;
						else cvtData[i] = (short)(temp);
					}
				}
			}
			/// <summary>
			/// Same conversion and clamping as `convertFromFloat`, but it reads one byte per source
			/// pixel.
			/// </summary>
			protected unsafe void convertFromByte(IntPtr target, IntPtr original, int imageSize)
			{
				byte* orgData = (byte*)original;

				if(dataType == DataType.GDT_Byte)
				{
					float temp;
					byte* cvtData = (byte*)target;
					for(int i = 0; i < imageSize; i++)
					{
						temp = orgData[i] * conv_a + conv_b;
						if(temp < 0) cvtData[i] = 0;
						else if(temp > 255) cvtData[i] = 255;
						else cvtData[i] = (byte)(temp);
					}
				}
				else if(dataType == DataType.GDT_UInt16)
				{
					float temp;
					ushort* cvtData = (ushort*)target;
					for(int i = 0; i < imageSize; i++)
					{
						temp = orgData[i] * conv_a + conv_b;
						if(temp < 0) cvtData[i] = 0;
						else if(temp > 65535) cvtData[i] = 65535;
						else cvtData[i] = (ushort)(temp);
					}
				}
				else // Signed
				{
					float temp;
					short* cvtData = (short*)target;
					for(int i = 0; i < imageSize; i++)
					{
						temp = orgData[i] * conv_a + conv_b; if(temp < 0) temp -= 1;
						if(temp < -32768) cvtData[i] = -32768;
						else if(temp > 32767) cvtData[i] = 32767;
						else cvtData[i] = (short)(temp);
					}
				}
			}
			/// <summary>
			/// Same conversion and clamping as `convertFromFloat`, but it reads one UInt16 per
			/// source pixel.
			/// </summary>
			protected unsafe void convertFromUInt16(IntPtr target, IntPtr original, int imageSize)
			{
				ushort* orgData = (ushort*)original;

				if(dataType == DataType.GDT_Byte)
				{
					float temp;
					byte* cvtData = (byte*)target;
					for(int i = 0; i < imageSize; i++)
					{
						temp = orgData[i] * conv_a + conv_b;
						if(temp < 0) cvtData[i] = 0;
						else if(temp > 255) cvtData[i] = 255;
						else cvtData[i] = (byte)(temp);
					}
				}
				else if(dataType == DataType.GDT_UInt16)
				{
					float temp;
					ushort* cvtData = (ushort*)target;
					for(int i = 0; i < imageSize; i++)
					{
						temp = orgData[i] * conv_a + conv_b;
						if(temp < 0) cvtData[i] = 0;
						else if(temp > 65535) cvtData[i] = 65535;
						else cvtData[i] = (ushort)(temp);
					}
				}
				else // Signed
				{
					float temp;
					short* cvtData = (short*)target;
					for(int i = 0; i < imageSize; i++)
					{
						temp = orgData[i] * conv_a + conv_b; if(temp < 0) temp -= 1;
						if(temp < -32768) cvtData[i] = -32768;
						else if(temp > 32767) cvtData[i] = 32767;
						else cvtData[i] = (short)(temp);
					}
				}
			}

			public abstract void Dispose();
		}

		public partial class ChannelLoadHandlerGdal : ChannelLoadHandler
		{
			/// <summary>
			/// The dataset and band stay open for the handler's lifetime, because later metadata
			/// and pixel reads go through them. `Dispose` releases both.
			/// </summary>
			Dataset gdal_dataset = null;
			Band gdal_band = null;
			string gdal_filename;
			/// <summary>
			/// Falls back to 1 when no dataset is open.
			/// </summary>
			public override int TotalChannelCountOfThisFile
			{
				get
				{
					if(gdal_dataset != null) return gdal_dataset.RasterCount;
					return 1;
				}
			}

			/// <summary>
			/// Opens channel `ch` as GDAL band `ch + 1`, because `ch` is zero-based. It throws on
			/// open failure or a missing band. `aIsInverse` is accepted but not read here.
			/// </summary>
			public ChannelLoadHandlerGdal(
				string fileName,
				int ch,
				DataType dataTypeConvert,
				bool autoConvert = false,
				float a = 1.0f,
				float b = 0.0f,
				bool aIsInverse = false
				)
			{
				engine = Engine.Gdal;
				try
				{
					gdal_dataset = Gdal.Open(fileName, Access.GA_ReadOnly);
					gdal_band = gdal_dataset.GetRasterBand(ch + 1);
				}
				catch(Exception exc)
				{
					// Releases whatever was opened before the exception, then rethrows with a
					// handler prefix. The caller gets no object, so it could not dispose it.
					Dispose();
					throw new Exception("ChannelLoadHandlerGdal:" + exc.Message);
				}
				// The size and type fields are read from this band, so a null band has to stop
				// construction here.
				if(gdal_band == null) throw new Exception("ChannelLoadHandlerGdal:cannot read band");

				width = gdal_band.XSize;
				height = gdal_band.YSize;
				gdal_filename = fileName;
				dataTypeOriginal = gdal_band.DataType;
				dataType = dataTypeConvert;
				try
				{
					// If the geotransform or projection cannot be read, map info falls back to a
					// header parse for `HDF5:"…"` paths, and is null otherwise.
					double[] geoTransform = new double[6];
					gdal_dataset.GetGeoTransform(geoTransform);
					mapInfo = new InfoMap(gdal_dataset.GetProjectionRef(), geoTransform);
				}
				catch
				{
					if(fileName.Substring(0, 6) == "HDF5:\"")
					{
						try
						{
							//非標準のoriginal Geotransform が定義されていることがあるので、引用元が直接示されている場合に限って強制的に関連情報を取得する必要がある
							string innerFileName = fileName.Substring(6, fileName.LastIndexOf('"') - 6);
							// The inner path is the text between `HDF5:"` and the last double
							// quote. For `HDF5:"x.h5"://grid` it is `x.h5`.
							System.IO.FileStream fstm = new System.IO.FileStream(innerFileName, System.IO.FileMode.Open, System.IO.FileAccess.Read);
							System.IO.BinaryReader binr = new System.IO.BinaryReader(fstm);
							fstm.Seek(8856, SeekOrigin.Begin);
							byte[] temp = binr.ReadBytes(3);
							// A mercator grid is only built when three ASCII bytes at that fixed
							// offset read "MER". The origin and a reciprocal cell size are then
							// read from the two other fixed offsets.
							if(Encoding.ASCII.GetString(temp) == "MER")
							{
								fstm.Seek(4976, SeekOrigin.Begin);
								float y0 = binr.ReadSingle();
								float x0 = binr.ReadSingle();
								fstm.Seek(5100, SeekOrigin.Begin);
								// The stored float is inverted, so a stored value of 4 gives a
								// cell size of 0.25.
								float cell_size = 1.0f / binr.ReadSingle();
								InfoMap.ProjectionParameter projection = new InfoMap.ProjectionParameter();
								projection.Coordinate = InfoMap.Coordinate.mercator;
								projection.Datum = InfoMap.Datum.wgs84;
								string wkt = projection.ToWktString();
								mapInfo = new InfoMap(wkt, InfoMap.createGeoTransform(wkt, x0, y0, cell_size, cell_size, 0, false));
							}
						}
						catch
						{
							// Any read failure in this fallback leaves the image without map info
							// instead of failing the constructor.
							mapInfo = null;
						}
					} //特別なGDAL拡張処理を行った結果地理情報が取得できなかった場合
					else mapInfo = null;
				}

				// Must run last, after `dataTypeOriginal` and `dataType` are set, because it
				// normalizes the type and decides `conv_enabled` from them.
				initConvertParameters(autoConvert, a, b);
			}



			/// <summary>
			/// Uses the band's color table first. If reading or cloning it throws, it tries the
			/// `EISEIPalette` metadata item, and if that also fails the palette is null.
			/// </summary>
			public override void GetPaletteAndClass(out InfoPalette paletteInfo)
			{
				try
				{
					ColorTable ct = gdal_band.GetColorTable().Clone();
					paletteInfo = new InfoPalette(ct);
				}
				catch
				{
					try
					{
						paletteInfo = new InfoPalette(gdal_band.GetMetadataItem("EISEIPalette", MetadataDomein),"");
					}
					catch
					{
						paletteInfo = null;
					}
				}
			}
			private float readDataFromSentinelMetadataFile(string imageFilename, string key)
			{
				return 0;
			}
			/// <summary>
			/// Returns the numeric value of `key` from the text metadata file next to the image.
			/// </summary>
			private float readDataFromLandsatMetadataFile(string imageFileName, string key)
			{
				// The metadata name is the image name cut at its last 'B' with "MTL.txt" appended,
				// so `…_B4.TIF` becomes `…_MTL.txt`.
				string metaFilename = imageFileName.Substring(0, imageFileName.LastIndexOf('B')) + "MTL.txt";
				// The key is matched with " = " appended, so a line `SUN_ELEVATION = 45.1` yields
				// "45.1", read up to the next newline.
				key += " = ";
				string value = null;
				try
				{
					/* Landsat IMAGE FILE SIECIFICATIONS
					/*Cf. https://landsat.usgs.gov/sites/default/files/documents/LS8_Data_User_Handbook.pdf
					 */
					System.IO.StreamReader sr = new System.IO.StreamReader(metaFilename);
					value = sr.ReadToEnd();
					int start = value.IndexOf(key) + key.Length;
					int end = value.IndexOf('\n', start);
					value = value.Substring(start, end - start);
				}
				catch
				{
					MissingHeaderFile = metaFilename;
				}
				return float.Parse(value);
			}
			/// <summary>
			/// Reads the unit-conversion coefficient for one band from the "sh" header beside the
			/// image. `bandIndex` is zero-based within the header's list.
			/// </summary>
			private float readUccFromAsterAistHeaderFile(string imageFilename, int bandIndex)
			{
				string headerValue = null;
				int headerValuePos = 0;
				// The header base name drops ".tif" and then one or two more characters. Two are
				// dropped when the character six from the end is '1' or the character five from
				// the end is 'n'.
				string baseHeaderFilename = imageFilename.Substring(0, imageFilename.IndexOf(".tif") - (imageFilename[imageFilename.Length - 6] == '1' || imageFilename[imageFilename.Length - 5]=='n' ? 2 : 1));
				string headerFilename = baseHeaderFilename + "sh";
				string headerKey = "UnitConversionCoefficients";

				try
				{
					/*
					 * ASTER L1Aに相当するデータのメタファイルについては、ALOS-CEOS形式で記録されていないため、CEOS形式を使って一般的なHeaderデータを取得し、
					 * さらに詳細情報を得るために HDF のSDSのメタデータにアクセスする。なお、HDF－SDSにアクセスは getMetadataItem から ReadRasterによって強制的に行われる。
					 * 
					 * このデータの形式は、 ASTER Level 1 Precision Terrain Corrected Registered At-SensorRadiance Product (AST_L1T)となる。
					 *	アクセスされる主な値は、
					 *	RadianceConversionFactors: 主に地域ごとに定義される AST_06 のプロダクトから呼び出される可視光・NIR・SWIRの定数
					 *	UnitConversionCoefficients: 主に全世界的に共通の AST_05 のプロダクトから呼び出される可視光・NIR・SWIR・TIRの定数（Ｌ１Ｔについては最後のデータを除いた "2.0" までがプロダクトに収録されている）
					 * 以下がメタデータその他情報の参考 http://www.science.aster.ersdac.or.jp/data_products/Interface_spec/AST_L1T_PGS_Spec_V2.00_i1.pdf
					 */
					headerValue = (new StreamReader(headerFilename)).ReadToEnd();
					// Each pass starts one character after the previous match, so after the loop
					// `headerValuePos` points at occurrence `bandIndex + 1` of the key. Index 0
					// gives the first occurrence.
					for(int i = 0; i <= bandIndex; i++)
					{
						headerValuePos++;
						headerValuePos = headerValue.IndexOf(headerKey, headerValuePos);
					}
					// The value is the 8 characters that start two characters past the key.
					headerValue = headerValue.Substring(headerValuePos + headerKey.Length + 2, 8);
				}
				catch
				{
					MissingHeaderFile = headerFilename;
				}
				return float.Parse(headerValue);
			}
			/// <summary>
			/// Returns the acquisition date as "YYYY/MM/DD" from the "gh" header, or null if the
			/// header cannot be read or parsed.
			/// </summary>
			private string readDateFromAsterAistHeaderFile(string imageFilename)
			{
				string headerValue = null;
				// The header name keeps everything up to and including "l3a." and then appends
				// "gh".
				string headerFilename = imageFilename.Substring(0, imageFilename.IndexOf("l3a.") + 4) + "gh";	//(.tifのひとつ前）
				string headerKey = "CalendarDate";

				try
				{
					/*
					 * ASTER L1Aに相当するデータのメタファイルについては、ALOS-CEOS形式で記録されていないため、CEOS形式を使って一般的なHeaderデータを取得し、
					 * さらに詳細情報を得るために HDF のSDSのメタデータにアクセスする。なお、HDF－SDSにアクセスは getMetadataItem から ReadRasterによって強制的に行われる。
					 * 
					 * このデータの形式は、 ASTER Level 1 Precision Terrain Corrected Registered At-SensorRadiance Product (AST_L1T)となる。
					 *	アクセスされる主な値は、
					 *	RadianceConversionFactors: 主に地域ごとに定義される AST_06 のプロダクトから呼び出される可視光・NIR・SWIRの定数
					 *	UnitConversionCoefficients: 主に全世界的に共通の AST_05 のプロダクトから呼び出される可視光・NIR・SWIR・TIRの定数（Ｌ１Ｔについては最後のデータを除いた "2.0" までがプロダクトに収録されている）
					 * 以下がメタデータその他情報の参考 http://www.science.aster.ersdac.or.jp/data_products/Interface_spec/AST_L1T_PGS_Spec_V2.00_i1.pdf
					 */
					headerValue = (new StreamReader(headerFilename)).ReadToEnd();
					headerValue = headerValue.Substring(headerValue.IndexOf(headerKey) + headerKey.Length + 2, 8);
					// Inserts slashes into the 8-digit value, so YYYYMMDD becomes YYYY/MM/DD.
					headerValue = headerValue.Substring(0, 4) + '/' + headerValue.Substring(4, 2) + '/' + headerValue.Substring(6);	//必要な書式に変換

				}
				catch
				{
					MissingHeaderFile = headerFilename;
					headerValue = null;
				}
				return headerValue;
			}
			/// <summary>
			/// Returns line number `line` (zero-based) of a text file. It gives null if the file is
			/// shorter, because `ReadLine` returns null at end of file.
			/// </summary>
			private string readDataFromPalsarLutFile(string fileName, int line)
			{
				string value = null;
				try
				{
					System.IO.StreamReader sr = new System.IO.StreamReader(fileName);
					for(int i = 0; i <= line; i++)
					{
						value = sr.ReadLine();
					}
				}
				catch
				{
					MissingHeaderFile = fileName;
				}
				return value;
			}
			// ASTERの熱赤外バンド10～14の輝度温度変換係数K1,K2
			private static readonly float[] asterTirK1 = { 3040.136402f, 2482.375199f, 1935.060183f, 866.468575f, 641.326517f };
			/// <summary>
			/// Both tables are indexed by `band - 10`, so bands 10 to 14 map to entries 0 to 4.
			/// </summary>
			private static readonly float[] asterTirK2 = { 1735.337945f, 1666.398761f, 1585.420044f, 1350.069147f, 1271.221673f };
			/// <summary>
			/// Attaches the band description, source data and physical-quantity formula to
			/// `fileInfo`. Files saved by this program restore what was stored in their metadata.
			/// Other files get formulas picked from the product type, with coefficients read from
			/// nearby header files. Any exception in the product branch is swallowed, leaving
			/// whatever was set before it.
			/// </summary>
			public override void UpdateFileInfoFromMetadata(InfoFile fileInfo, int ch)
			{
				// EISEI形式で保存したファイルは、保存時のバンド説明・元データ・物理量を戻す
				if(gdal_dataset.GetMetadataItem("EISEIVersion", MetadataDomein) != null)
				{
					try { fileInfo.SetBandDescription(ch, gdal_band.GetMetadataItem("EISEIBandDescription", MetadataDomein)); }
					catch { }
					try { fileInfo.SetSourceData(ch, gdal_band.GetMetadataItem("EISEISourceData", MetadataDomein)); }
					catch { }
					// The stored formula applies to the stored pixel values, so it is skipped when
					// pixels are rescaled on load.
					try { if(!conv_enabled) fileInfo.LoadQuantDataFromString(ch, gdal_band.GetMetadataItem("EISEIPhysicalQuantity", MetadataDomein)); }
					catch { }
					return;
				}
				// 変換して読み込んだ画素値には、元の物理量の式は使えない
				if(conv_enabled) return;
				try
				{
					// `band` is the product's own band number, used both in metadata keys and to
					// index the coefficient tables.
					int band = fileInfo.GetBand(ch);
					if(fileInfo.IsIntDemOrg(ch))
					{
						fileInfo.SetPhysicalQuant(ch, new InfoFile.物理量情報("標高", "m", InfoFile.FormulaType.線形));
					}
					else if(fileInfo.IsLandsatNonThermalOrg(ch))
					{
						fileInfo.SetPhysicalQuant(ch, new InfoFile.物理量情報("反射率", "%", InfoFile.FormulaType.Landsat反射率,
							readDataFromLandsatMetadataFile(gdal_filename, "REFLECTANCE_MULT_BAND_" + band),
							readDataFromLandsatMetadataFile(gdal_filename, "REFLECTANCE_ADD_BAND_" + band),
							readDataFromLandsatMetadataFile(gdal_filename, "SUN_ELEVATION")));
						fileInfo.SetCloudCoverRatio(ch, readDataFromLandsatMetadataFile(gdal_filename, "CLOUD_COVER"));
					}
					else if(fileInfo.IsTmThermalOrg(ch) || fileInfo.IsEtmplusLoThermalOrg(ch) || fileInfo.IsEtmplusHiThermalOrg(ch) || fileInfo.IsTirsBand10Org(ch) || fileInfo.IsTirsBand11Org(ch))
					{
						// ETM+のバンド6はLo/Hiの2つ(VCID_1, VCID_2)がある。放射率は1とする
						string key = fileInfo.IsEtmplusLoThermalOrg(ch) ? "6_VCID_1" : fileInfo.IsEtmplusHiThermalOrg(ch) ? "6_VCID_2" : band.ToString();
						// TM, TIRS band 10 and TIRS band 11 each have their own formula. Both ETM+
						// thermal channels share one formula and differ only in the key.
						InfoFile.FormulaType formula = fileInfo.IsTmThermalOrg(ch) ? InfoFile.FormulaType.TMバンド6輝度温度 :
							fileInfo.IsTirsBand10Org(ch) ? InfoFile.FormulaType.L8バンド10輝度温度 :
							fileInfo.IsTirsBand11Org(ch) ? InfoFile.FormulaType.L8バンド11輝度温度 : InfoFile.FormulaType.ETMバンド6輝度温度;
						fileInfo.SetPhysicalQuant(ch, new InfoFile.物理量情報("温度", "℃", formula,
							readDataFromLandsatMetadataFile(gdal_filename, "RADIANCE_MULT_BAND_" + key),
							readDataFromLandsatMetadataFile(gdal_filename, "RADIANCE_ADD_BAND_" + key), 1f));
					}
					else if(fileInfo.IsTmThermalGlsOrg(ch) || fileInfo.IsEtmplusLoThermalGlsOrg(ch) || fileInfo.IsEtmplusHiThermalGlsOrg(ch))
					{
						// GLS版のメタデータはLmin,Lmaxで記録されている
						string key = fileInfo.IsTmThermalGlsOrg(ch) ? "6" : fileInfo.IsEtmplusLoThermalGlsOrg(ch) ? "61" : "62";
						// The two coefficients passed here are LMIN and LMAX rather than a gain
						// and offset, so the GLS formula types interpret them differently.
						fileInfo.SetPhysicalQuant(ch, new InfoFile.物理量情報("温度", "℃",
							fileInfo.IsTmThermalGlsOrg(ch) ? InfoFile.FormulaType.TMバンド6輝度温度GLS版 : InfoFile.FormulaType.ETMバンド6輝度温度GLS版,
							readDataFromLandsatMetadataFile(gdal_filename, "LMIN_BAND" + key),
							readDataFromLandsatMetadataFile(gdal_filename, "LMAX_BAND" + key), 1f));
					}
					else if(fileInfo.IsAsterAistVnirOrg(ch) || fileInfo.IsAsterAistSwirOrg(ch) || fileInfo.IsAsterAistTirOrg(ch))
					{
						// The date is appended to the band description when one can be read. A
						// missing date header is recorded in `MissingHeaderFile`.
						string date = readDateFromAsterAistHeaderFile(gdal_filename);
						if(date != null) fileInfo.SetBandDescription(ch, fileInfo.各バンドの説明[ch] + ' ' + date);
						// 放射輝度 = (DN - 1) × UCC。UCCはサブシステム(VNIR, SWIR, TIR)ごとのヘッダにバンド順に並ぶ
						if(fileInfo.IsAsterAistTirOrg(ch))
						{
							// The coefficients `ucc` and `-ucc` express `(DN - 1) × UCC` as `ucc ×
							// DN - ucc`. For example, DN 101 with UCC 0.5 gives 50.
							float ucc = readUccFromAsterAistHeaderFile(gdal_filename, band - 10);
							fileInfo.SetPhysicalQuant(ch, new InfoFile.物理量情報("温度", "℃", InfoFile.FormulaType.ASTER輝度温度, ucc, -ucc, asterTirK1[band - 10], asterTirK2[band - 10], 1f));
						}
						else
						{
							// Bands 1 to 3 map to header positions 0 to 2, and bands 4 and above
							// start again at 0 (band 4 → 0, band 9 → 5).
							float ucc = readUccFromAsterAistHeaderFile(gdal_filename, band - (band <= 3 ? 1 : 4));
							fileInfo.SetPhysicalQuant(ch, new InfoFile.物理量情報("輝度", "W/m2/sr/μm", InfoFile.FormulaType.ASTER放射輝度, ucc, -ucc));
						}
					}
					else if(fileInfo.IsSentinel2Org(ch))
					{
						// L1Cの画素値は反射率の10000倍
						fileInfo.SetPhysicalQuant(ch, new InfoFile.物理量情報("反射率", "%", InfoFile.FormulaType.線形, 0.01f, 0f));
						fileInfo.SetCloudCoverRatio(ch, readDataFromSentinelMetadataFile(gdal_filename, "Cloud_Coverage_Assessment"));
					}
					else if(fileInfo.IsPalsar2GTiffOrg(ch) || fileInfo.IsSarAmplitudeMosaicOrg(ch))
					{
						// 後方散乱係数 = 10log10(DN^2) + CF、CF = -83.0dB
						fileInfo.SetPhysicalQuant(ch, new InfoFile.物理量情報("強度", "dB", InfoFile.FormulaType.対数, 20f, -83f));
					}
				}
				catch
				{
				}
			}
			/// <summary>
			/// Restores per-channel enhancement settings from the `EISEIEnhanceChannel` band
			/// metadata. A missing or unreadable item leaves `enhanceInfo` unchanged.
			/// </summary>
			public override void UpdateChannelEnhanceFromMetadata(ref InfoEnhance enhanceInfo, int ch)
			{
				try
				{
					enhanceInfo.LoadChannelDataFromString(ch, gdal_band.GetMetadataItem("EISEIEnhanceChannel", MetadataDomein));
				}
				catch { }
			}
			/// <summary>
			/// Sets dataset-wide class tables, marks and the version string. Each read has its own
			/// try block, so one missing item does not stop the others.
			/// </summary>
			public override void UpdateGeneralDataFromMetaData(InfoFile fileInfo, ref InfoEnhance enhanceInfo, ref InfoMark markInfo)
			{
				try
				{
					// Single-channel land-cover products get a fixed class table. All other files
					// load class data from the `EISEIEnhanceGeneral` metadata.
					if(fileInfo.Channel == 1 && fileInfo.IsFNFBinarizedOrg(0))
					{
						enhanceInfo.EnableClassMode(new int[] { 0, 1, 2, 3 }, new string[] { "NO DATA", "森林", "非森林", "水域" });
					}
					else if(fileInfo.Channel == 1 && fileInfo.IsFNFFiveLeveledOrg(0))
					{
						enhanceInfo.EnableClassMode(new int[] { 0, 1, 2, 3, 4, 5, 6, 7 }, new string[] { "NO DATA", "水域", "NO DATA", "非森林", ">25%森林", ">50%森林", ">75%森林", "100%森林" });
					}
					else if(fileInfo.Channel == 1 && fileInfo.IsAlosLulcOrg(0))
					{
						enhanceInfo.EnableClassMode(new int[] { 0, 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11 }, new string[] { "未分類", "水域", "都市", "水田", "畑地", "草地", "落葉広葉樹", "落葉針葉樹", "常緑広葉樹", "常緑針葉樹", "裸地", "雪氷" });
					}
					else
					{
						enhanceInfo.LoadClassDataFromString(gdal_dataset.GetMetadataItem("EISEIEnhanceGeneral", MetadataDomein));
					}
				}
				catch { }
				// Mark data is read from the dataset metadata, not the band metadata.
				try { markInfo.LoadClassDataFromString(gdal_dataset.GetMetadataItem("EISEIMark", MetadataDomein)); }
				catch { }
				// This assignment is what makes `IsEISEIFile` true, so that property is only
				// meaningful after this method has run.
				try { EiseiVersionString = gdal_dataset.GetMetadataItem("EISEIVersion", MetadataDomein); }
				catch { }
			}

			/// <summary>
			/// Safe to call more than once, because the flag stops a second release of the band and
			/// dataset.
			/// </summary>
			public override void Dispose()
			{
				if(IsDisposed) return;
				if(gdal_band != null) gdal_band.Dispose();
				if(gdal_dataset != null) gdal_dataset.Dispose();
				IsDisposed = true;
			}


			/// <summary>
			/// Reads the whole band, shrunk by `interleave` in each direction. GDAL resamples the
			/// full extent into the smaller buffer, so width 1000 with interleave 3 gives 333
			/// columns. `data` must hold rWidth × rHeight × `dataTypeSize` bytes.
			/// </summary>
			public override bool GetImage(IntPtr data, int interleave)
			{
				int rWidth = width / interleave;
				int rHeight = height / interleave;
				int size = rWidth * rHeight;

				if(conv_enabled)
				{
					IntPtr workImage;
					try
					{
						// The converting path reads through a temporary float buffer of 4 bytes
						// per output pixel, which `convertFromFloat` then scales into `data`.
						workImage = Marshal.AllocCoTaskMem(size * 4);
					}
					catch
					{
						MessageBox.Show("画像データを読み込めませんでした。このコンピュータで処理できるデータサイズを超えている可能性などがあります。(エラーC03)");
						return false;
					}
					try
					{
						// A line stride of `rWidth * 4` packs the float rows with no padding,
						// which matches the flat indexing in `convertFromFloat`.
						gdal_band.ReadRaster(0, 0, width, height, workImage, rWidth, rHeight, DataType.GDT_Float32, 4, rWidth * 4);
						convertFromFloat(data,workImage,size);
					}
					catch(Exception exc)
					{
						Marshal.FreeCoTaskMem(workImage);
						MessageBox.Show("画像データを読み込めませんでした。このコンピュータで処理できるデータサイズを超えている可能性などがあります。(エラーC04)\r\nエラーの詳細:" + exc.Message);
						return false;
					}
					Marshal.FreeCoTaskMem(workImage);
				}
				else
				{
					try
					{
						// With no conversion, GDAL writes the output type directly into the
						// caller's buffer.
						gdal_band.ReadRaster(0, 0, width, height, data, rWidth, rHeight, this.dataType, this.dataTypeSize, rWidth * this.dataTypeSize);
					}
					catch(Exception exc)
					{
						MessageBox.Show("画像データを読み込めませんでした。このコンピュータで処理できるデータサイズを超えている可能性などがあります。(エラーC05)\r\nエラーの詳細:" + exc.Message);
						return false;
					}
				}
				return true;
			}
			/// <summary>
			/// Reads the window at (`xstart`, `ystart`) with size `xsize` × `ysize` at full
			/// resolution into a tightly packed buffer. Unlike `GetImage`, failures return false
			/// without showing a message.
			/// </summary>
			public override bool GetPartialImage(IntPtr data, int xstart, int ystart, int xsize, int ysize)
			{
				int size = xsize * ysize;

				if(conv_enabled)
				{
					IntPtr workImage;
					try
					{
						workImage = Marshal.AllocCoTaskMem(size * 4);
					}
					catch
					{
						return false;
					}
					try
					{
						gdal_band.ReadRaster(xstart, ystart, xsize, ysize, workImage, xsize, ysize, DataType.GDT_Float32, 4, xsize * 4);
						convertFromFloat(data, workImage, size);
					}
					catch
					{
						Marshal.FreeCoTaskMem(workImage);
						return false;
					}
					Marshal.FreeCoTaskMem(workImage);
				}
				else
				{
					try
					{
						gdal_band.ReadRaster(xstart, ystart, xsize, ysize, data, xsize, ysize, this.dataType, this.dataTypeSize, xsize * this.dataTypeSize);
					}
					catch
					{
						return false;
					}
				}
				return true;
			}
		}

		public partial class ChannelLoadHandlerAlos : ChannelLoadHandler
		{
			/// <summary>
			/// These stream, reader and layout fields are only declared here.
			/// </summary>
			private System.IO.FileStream stm;
			private System.IO.BinaryReader binr;
			private System.IO.FileStream lstm;
			private System.IO.BinaryReader lbinr;
			SensorType sensor;
			private int band;
			private int prefix;
			private int bytePerGroup;
			private int header;
			private int record;
			private int pixels;
			private int lines;

			/// <summary>
			/// Always reports a single channel.
			/// </summary>
			public override int TotalChannelCountOfThisFile { get { return 1; } }
		}

	}
}
