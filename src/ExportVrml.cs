/*
 * Writes a VRML 2.0 scene holding one textured ElevationGrid. The caller must call StartDocument,
 * then write the grid's height values through OutputStrings, then EndDocument, then Dispose.
 * StartDocument leaves the height list open; EndDocument closes it, adds a JPEG texture made from
 * a source image and closes the file.
 */
using System.IO;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;

namespace Eisei {
	class ExportVrml {
		public ExportVrml ( string targetFile ) {
			sw = new StreamWriter ( targetFile, false );
			targetFileName = targetFile;
		}

		public void Dispose ( ) {
			sw.Dispose ( );
			sw = null;
		}

		/// <summary>
		/// Scales the grid so its full width is about 10 units. Width 500 at resolution 30 gives an
		/// xscale of 10/15000, a depth zsize of 8 and a translation of -5, 0, -4, which centres the
		/// grid. The vertical factor is xscale times demEmphasize. forPdfConvert turns the grid 90
		/// degrees about x and moves the viewpoint and the light.
		/// </summary>
		public void StartDocument ( int sourceDemWidth, int sourceDemHeight, double sourceDemResolution, double demEmphasize, bool forPdfConvert = false ) {
			double xsize = 10;	// 全体が大体一定寸法になるようにする
		  double xtarget = sourceDemWidth * sourceDemResolution;  // 全体が大体一定寸法になるようにする
			double xscale = ( xsize / xtarget );
			double zscale = xscale * demEmphasize;
			double zsize = sourceDemHeight * sourceDemResolution * xscale;

			sw.Write(
				"#VRML V2.0 utf8\r\n" +
				"NavigationInfo {\r\n" +
				"\ttype \"EXAMINE\"\r\n" +
				"}\r\n" +
				"Viewpoint {\r\n" +
				" position " + ( forPdfConvert ? "0 -10 5" : "0 5 10" ) + "\r\n" +
				" orientation " + ( forPdfConvert ? "-1 0 0 0.5" : "-1 0 0 0.5" ) + "\r\n" +
				"}\r\n" +
				"DirectionalLight {\r\n  direction " + ( forPdfConvert ? "1 1 -2" : "1 -2 -1" ) + "\r\n  color 1 1 1\r\n  intensity 0.1\r\n  ambientIntensity 0.5\r\n}\r\n" +
				"Transform { \r\n" +
				"scale " + xscale.ToString ( CultureInfo.InvariantCulture ) + " " + zscale.ToString ( CultureInfo.InvariantCulture ) + " " + xscale.ToString ( CultureInfo.InvariantCulture ) + "\r\n" +
				"translation " + (-xsize/2).ToString ( CultureInfo.InvariantCulture ) + " 0 " + (-zsize/2).ToString ( CultureInfo.InvariantCulture ) + "\r\n" +
				"rotation " + ( forPdfConvert ? "1 0 0 1.57079632679" : "0 0 0 0" ) + "\r\n" +
				"children Shape {\r\n" +
				"geometry ElevationGrid {\r\n" +
				"creaseAngle 3.14159265359\r\n" +
				"xDimension " + sourceDemWidth + "\r\n" +
				"zDimension " + sourceDemHeight + "\r\n" +
				"xSpacing " + sourceDemResolution.ToString ( CultureInfo.InvariantCulture ) + "\r\n" +
				"zSpacing " + sourceDemResolution.ToString ( CultureInfo.InvariantCulture ) + "\r\n" +
				"height [\r\n" );
		}

		/// <summary>
		/// The texture is saved beside the target as the target name plus _tex.jpg, and the url
		/// holds only its file name, so both files must stay together.
		/// </summary>
		public void EndDocument( string sourceImageFile ) {
			Image image = new Image ( );
			image.Load ( sourceImageFile, false, OSGeo.GDAL.DataType.GDT_Unknown, Image.ChannelLoadHandler.Engine.Unknown );
			textureFileName = targetFileName + "_tex.jpg";	// タイトルをVRML形式の決まりを満たす＝アルファベット等にしないとロードできない
			image.SaveImage ( textureFileName, 2, true ); // 南北を逆さにしておく
			image.Dispose ( );

			// Reading the bytes into memory before decoding lets img.Save overwrite the same path;
			// Rotate180FlipX is the same as a vertical flip.
			System.Drawing.Image img = System.Drawing.Image.FromStream ( new MemoryStream ( File.ReadAllBytes ( textureFileName ) ) );
			img.RotateFlip ( RotateFlipType.Rotate180FlipX );	// 変型。反転し且つ回転
			img.Save ( textureFileName, ImageFormat.Jpeg );	// 上書き保存。VRMLが内部で回転しているため、同じテクスチャ画像を使うと南北ともに現実世界と回転逆さに
			img.Dispose ( );

			sw.Write (
			"]\r\n" +
			"solid FALSE\r\n" +
			"}\r\n" +
			"appearance Appearance {\r\n" +
			"material Material {}\r\n" +
			"texture ImageTexture {\r\n" +
			"url \"" + Path.GetFileName( textureFileName ) + "\"\r\n" +
			"repeatS FALSE\r\n" +
			"repeatT FALSE\r\n" +
			"}\r\n" +
			"}\r\n" +
			"}\r\n" +
			"}\r\n" +
			"\r\n" );

			// Closes the file but leaves sw set; Dispose must still be called.
			sw.Close ( );
		}

		public void OutputStrings ( string str ) {
			sw.Write ( str );
		}

		StreamWriter sw;
		string targetFileName, textureFileName;
	}
}
