/*
 * Reprojects a GDAL raster to WGS 84 latitude and longitude, cuts it into tiles of at most
 * KmlTileSize pixels, writes each tile as a PNG or JPEG file beside the target, and writes a KML
 * document with one GroundOverlay per tile. MakeKml drives the whole run. StartDocument,
 * GroundOverlay and EndDocument all write through the static writer sw, so they work only between
 * StartDocument and EndDocument, and only one document can be built at a time. Tile bounds come
 * from the warped dataset's geotransform, so each overlay covers exactly its own pixel window.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;

using OSGeo.OSR;
using OSGeo.GDAL;

namespace Eisei
{
	class ExportKml
	{
		/// <summary>
		/// Edge length of a tile in pixels; the read buffer is always this square, whatever the
		/// tile's true size.
		/// </summary>
		public const int KmlTileSize = 1024;
		/// <summary>
		/// Bytes per band in the tile buffer, since every sample is one byte.
		/// </summary>
		public const int KmlTileImageSize = KmlTileSize * KmlTileSize;
		public const int KmlTotalSizeWarningThresh = 4096;

		/// <summary>
		/// True when either side is above 4096 pixels, that is, more than four tiles along that
		/// axis; a 4096 by 100 image gives false.
		/// </summary>
		public static bool LargeSizeWarningIsNeeded (int w, int h ) {
			return w > KmlTotalSizeWarningThresh || h > KmlTotalSizeWarningThresh;
		}

		public static unsafe bool MakeKml ( String targetFile, String sourceFile, String sourceTitle, String sourceDescription = null, bool png = true, bool transparent = true, int interpolation = 1 )
		{
			Dataset sourceDataset = Gdal.Open ( sourceFile, Access.GA_ReadOnly );
			Dataset reprojectedDataset;
			ColorTable colorTable;

			string spatialReference = "GEOGCS[\"WGS 84\",DATUM[\"WGS_1984\",SPHEROID[\"WGS 84\",6378137,298.257223563,AUTHORITY[\"EPSG\",\"7030\"]],AUTHORITY[\"EPSG\",\"6326\"]],PRIMEM[\"Greenwich\",0,AUTHORITY[\"EPSG\",\"8901\"]],UNIT[\"degree\",0.01745329251994328,AUTHORITY[\"EPSG\",\"9122\"]],AUTHORITY[\"EPSG\",\"4326\"]]";
			// Builds a virtual warped dataset in the WGS 84 frame above. Interpolation 0 picks
			// nearest neighbour, 1 bilinear, 2 cubic and any other value cubic spline; 1.0 is the
			// allowed approximation error in pixels.
			reprojectedDataset = Gdal.AutoCreateWarpedVRT ( sourceDataset, sourceDataset.GetProjection(), spatialReference, interpolation == 2 ? ResampleAlg.GRA_Cubic : interpolation == 1 ? ResampleAlg.GRA_Bilinear : interpolation == 0 ? ResampleAlg.GRA_NearestNeighbour : ResampleAlg.GRA_CubicSpline, 1.0 ) ;
			
			Driver driver = Gdal.GetDriverByName("MEM");
			double[] geotransform = new double[6];
			reprojectedDataset.GetGeoTransform ( geotransform );

			// When band 1 has no color table, this chain throws and colorTable stays null, so
			// later steps skip palette handling.
			try {
				colorTable = reprojectedDataset.GetRasterBand(1).GetColorTable().Clone();
			} catch {
				colorTable = null;
			}

			StartDocument(targetFile, sourceTitle, sourceDescription == null ? sourceTitle : sourceDescription );

			// One byte per pixel per band in a full KmlTileSize square, laid out band after band;
			// transparentDest holds one alpha plane. Both are freed after the loop.
			IntPtr dest = Marshal.AllocCoTaskMem ( reprojectedDataset.RasterCount * KmlTileImageSize );
			IntPtr transparentDest = Marshal.AllocCoTaskMem ( KmlTileImageSize );

			//if transparency is ON, we need to create a fourth GDAL alpha band
			transparent = transparent && png && (reprojectedDataset.RasterCount==1||reprojectedDataset.RasterCount==3);

			// if transparency is ON, we need to set the color table entry number 0 (acting as 'no value' entry) fourth band = black transparent
			if ( transparent && colorTable != null ) {
				// With a palette, alpha goes into entry 0 instead of a separate band, so
				// transparent is cleared and no extra band is created or filled.
				OSGeo.GDAL.ColorEntry colorEntry = colorTable.GetColorEntry(0);
				colorEntry.c4 = 0;
				colorTable.SetColorEntry(0, colorEntry);
				transparent = false;
			}

			int grid=0;
			// Tiles run row by row from the top-left. A 2500 by 1500 raster gives widths 1024,
			// 1024, 452 and heights 1024, 476, so grid numbers run from 0 to 5.
			for( int y=0; y < reprojectedDataset.RasterYSize; y+=KmlTileSize ) {
				for ( int x = 0; x < reprojectedDataset.RasterXSize; x += KmlTileSize ) {
					// Stops adding tiles in this row once grid passes 999.
					if ( grid > 999 )
						break;
					int w = Math.Min( KmlTileSize, reprojectedDataset.RasterXSize - x );	// 画像の作業領域のサイズ
					int h = Math.Min( KmlTileSize, reprojectedDataset.RasterYSize - y );	// 最右画像や最上画像は 0 < KmlTileSize より小さくなることがある

					// In-memory tile with one extra band when an alpha band is needed.
					Dataset tileDataset = driver.Create( targetFile + grid.ToString("00"), w, h, reprojectedDataset.RasterCount + (transparent ? 1 : 0), DataType.GDT_Byte, null);
					if ( colorTable != null )
						tileDataset.GetRasterBand ( 1 ).SetColorTable ( colorTable );

					// Reads every band of the w by h window into dest and writes it to the tile;
					// band spacing 0 lets GDAL pack the bands one after another, each
					// KmlTileImageSize bytes long.
					reprojectedDataset.ReadRaster(x, y, w, h, dest, KmlTileSize, KmlTileSize, DataType.GDT_Byte, reprojectedDataset.RasterCount, null, 0, 0, 0);
					tileDataset.WriteRaster(0, 0, w, h, dest, KmlTileSize, KmlTileSize, DataType.GDT_Byte, reprojectedDataset.RasterCount, null, 0, 0, 0);

					if ( transparent ) {
						byte* transparentBuffer = (byte*)transparentDest;
						byte* bufferBytes = (byte*)dest;
						// Alpha is 0 where the single band is 0, or where all three bands are 0
						// (pure black), and 255 elsewhere; green and blue sit KmlTileImageSize and
						// twice that many bytes after red.
						if ( reprojectedDataset.RasterCount == 1 ) {
							for ( int ii = 0; ii < KmlTileImageSize; ii++ )
								transparentBuffer [ii] = (byte)(bufferBytes [ii] == 0 ? 0 : 255);
						} else {
							for ( int ii = 0; ii < KmlTileImageSize; ii++ )
								transparentBuffer [ii] = (byte)(bufferBytes [ii] == 0 && bufferBytes [KmlTileImageSize + ii] == 0 && bufferBytes [KmlTileImageSize * 2 + ii] == 0 ? 0 : 255);
						}
						tileDataset.GetRasterBand ( reprojectedDataset.RasterCount + 1 ).WriteRaster ( 0, 0, w, h, transparentDest, KmlTileSize, KmlTileSize, DataType.GDT_Byte, 0, 0 );
					}

					// PNG and JPEG files are written by copying the finished tile, for example
					// targetFile plus "05.png"; a grid of 100 or more prints three digits.
					Dataset outputDataset = Gdal.GetDriverByName( (png ? "PNG" : "JPEG" )).CreateCopy( targetFile + grid.ToString("00") + (png ? ".png" : ".jpg"), tileDataset, 0, null, null, null);
					outputDataset.FlushCache();
					outputDataset.Dispose();

					tileDataset.FlushCache();
					tileDataset.Dispose();

					// Tile bounds come from the geotransform: with origin latitude 40 and row step
					// -0.01, the tile at y 1024 with h 476 gets north 29.76 and south 25.0. East
					// and west are found the same way from the columns.
					GroundOverlay("" + grid.ToString("00"), 1, 0, Numeric.GetSafeFileName(targetFile) + grid.ToString("00") + (png ? ".png" : ".jpg"), geotransform[3] + y * geotransform[5], geotransform[3] + (y + h) * geotransform[5], geotransform[0] + (x + w) * geotransform[1], geotransform[0] + x * geotransform[1], 0);
					grid++;
				}
			}

			Marshal.FreeCoTaskMem(dest);
			Marshal.FreeCoTaskMem(transparentDest);

			// Closes the KML only after all overlays are written, then releases the GDAL objects.
			EndDocument () ;

			driver.Dispose();
			reprojectedDataset.Dispose();
			sourceDataset.Dispose();

			// The only return is true; failures surface as exceptions.
			return true;
		}

		//stream writer on the target KML file
		private static StreamWriter sw;
		
		/// <summary>
		/// Overwrites the target file and writes the XML header plus the Document name and
		/// description; MakeKml passes the title as the description when none was given.
		/// </summary>
		private static void StartDocument(string file, string name, string desc) {
			sw = new StreamWriter(file, false);
			sw.Write("<?xml version=\"1.0\" encoding=\"UTF-8\"?>\n<kml xmlns=\"http://earth.google.com/kml/2.2\">\n");
			sw.Write(" <Document>\n  <name>" + name + "</name>\n  <open>0</open>\n  <description>" + desc + "</description>\n");

		}

		/// <summary>
		/// Closes the root elements and releases the writer. sw is null afterwards, so
		/// StartDocument must run again before any further writes.
		/// </summary>
		private static void EndDocument() {
			sw.Write(" </Document>\n</kml>");
			sw.Close();
			sw.Dispose();
			sw = null;
		}

		/// <summary>
		/// Opens a Folder element; each call needs a matching EndFolder before EndDocument to keep
		/// the XML well formed.
		/// </summary>
		private static void StartFolder(string name, int visibility) {
			sw.Write( "  <Folder>\n   <name>" + name + "</name>\n   <visibility>" + visibility + "</visibility>\n" );
		}

		private static void EndFolder() {
			sw.Write( "  </Folder>\n" );
		}

		/// <summary>
		/// Writes one overlay; the LatLonBox values use the invariant culture, so the decimal
		/// separator is a dot in any locale.
		/// </summary>
		private static void GroundOverlay( string name, int visibility, int drawOrder, string href, double north, double south, double east, double west, double rotation ) {
			sw.Write(
				"   <GroundOverlay>\n" +
				"    <name>" + name + "</name>\n" +
				"    <visibility>" + visibility + "</visibility>\n" +
				"    <drawOrder>" + drawOrder + "</drawOrder>\n" +
				"    <Icon>\n" +
				"     <href>" + href + "</href>\n" +
				"    </Icon>\n" +
				"    <LatLonBox>\n" +
				"     <north>" + north.ToString(System.Globalization.CultureInfo.InvariantCulture) + "</north>\n" +
				"     <south>" + south.ToString(System.Globalization.CultureInfo.InvariantCulture) + "</south>\n" +
				"     <east>" + east.ToString(System.Globalization.CultureInfo.InvariantCulture) + "</east>\n" +
				"     <west>" + west.ToString(System.Globalization.CultureInfo.InvariantCulture) + "</west>\n" +
				"     <rotation>" + rotation + "</rotation>\n" +
				"    </LatLonBox>\n" +
				"   </GroundOverlay>\n" );
		}

		/// <summary>
		/// Places an image fixed on the screen. overlayXY and screenXY are fractions of the image
		/// and of the screen, size is in pixels, and rotation is pinned at corner 0,0.
		/// </summary>
		private static void ScreenOverlay( string name, int visibility, string href, float overlayX, float overlayY, float screenX, float screenY, float sizeX, float sizeY ) {
			sw.Write(
				"  <ScreenOverlay>\n" +
				"   <name>" + name + "</name>\n" +
				"   <visibility>" + visibility + "</visibility>\n" +
				"   <Icon>\n" +
				"    <href>" + href + "</href>\n" +
				"   </Icon>\n" +
				"<overlayXY x=\"" + overlayX + "\" y=\"" + overlayY + "\" xunits=\"fraction\" yunits=\"fraction\"/>\n" +
				"   <screenXY x=\"" + screenX + "\" y=\"" + screenY + "\" xunits=\"fraction\" yunits=\"fraction\"/>\n" +
				"   <rotationXY x=\"0\" y=\"0\" xunits=\"fraction\" yunits=\"fraction\"/>\n" +
				"   <size x=\"" + sizeX + "\" y=\"" + sizeY + "\" xunits=\"pixels\" yunits=\"pixels\"/>\n" +
				"  </ScreenOverlay>\n" );
		}
	}
}
