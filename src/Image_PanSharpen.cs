/*
 * Produces derived images through temporary files. PanSharpen auto-levels the first three bands of
 * a colour image and the first band of this panchromatic image and saves each stretched copy. It
 * then reprojects the colour copy onto this image and writes three output bands, in which each
 * pixel keeps the colour's hue and saturation and takes the pan sample as its HSV value. ToRelief
 * saves and reloads a copy of this image and passes it to ToRelief_for3D. rgbToHsv and hsvToRgb
 * are the 0..255 colour conversions that pansharpen_core applies per pixel.
 */
using System;
using System.Windows.Forms;

namespace Eisei
{
    public partial class Image
    {
        /// <summary>
        /// パンシャープン
        /// </summary>
        /// <param name="outputFileName">出力ファイル名</param>
        /// <param name="colorOrg">カラー画像</param>
        /// <param name="coregistration">バンド間と他の画像の位置あわせを行うかどうか</param>
        public bool PanSharpen(string outputFileName, Image colorOrg, bool coregistration)
        {
            // At least three channels are needed because bands 0, 1 and 2 are read as red, green
            // and blue in pansharpen_core.
            if (colorOrg.Channel < 3)
                return false;

            int min, max;

            //Color画像のMVC画像をPAN画像と同じように変形する
            Histogram colorHist = new Histogram();
            // One Histogram is reused: each Load replaces its contents with one band, and the min
            // and max from AutoLevel are turned by GetActualValue into the range stored for that
            // band.
            InfoEnhance colorEnhance = new InfoEnhance(colorOrg.DataType);
            colorHist.Load(colorOrg.data[0], colorOrg.ImageSizeInterleaved,
                colorOrg.DataTypeInCType, true, true);
            colorHist.AutoLevel(out min, out max, Histogram.AutoLevelParameter.StandardParam, 0, 0, 0);
            colorEnhance.SetValue(0, colorHist.GetActualValue(min), colorHist.GetActualValue(max));
            colorHist.Load(colorOrg.data[1], colorOrg.ImageSizeInterleaved,
                colorOrg.DataTypeInCType, true, true);
            colorHist.AutoLevel(out min, out max, Histogram.AutoLevelParameter.StandardParam, 0, 0, 0);
            colorEnhance.SetValue(1, colorHist.GetActualValue(min), colorHist.GetActualValue(max));
            colorHist.Load(colorOrg.data[2], colorOrg.ImageSizeInterleaved,
                colorOrg.DataTypeInCType, true, true);
            colorHist.AutoLevel(out min, out max, Histogram.AutoLevelParameter.StandardParam, 0, 0, 0);
            colorEnhance.SetValue(2, colorHist.GetActualValue(min), colorHist.GetActualValue(max));
            // The stretch is loaded into colorOrg's ViewLUT before the temporary copy is saved.
            colorEnhance.LoadLUT(colorOrg.ViewLUT);
            string colorImageFileName = TemporaryFile.GetNewTemporaryFileName();
            colorOrg.SaveImage(colorImageFileName, 0, true);

            // Restores colorOrg's view LUT from its own Enhance settings after the save.
            colorOrg.Enhance.LoadLUT(colorOrg.ViewLUT);

            // Color画像Load
            Image colorOrgDec = new Image();
            // The saved copy is loaded as a separate Image, so reprojection does not alter
            // colorOrg.
            if (!colorOrgDec.Load(colorImageFileName, true))
            {
                colorOrgDec.Dispose();
                return false;
            }

            string newColorImageFileName = TemporaryFile.GetNewTemporaryFileName();
            // The copy is resampled to this image into a second temporary file; coregistration
            // chooses whether band-to-band and cross-image alignment is also attempted.
            if (!colorOrgDec.ReprojectAndCoregister(newColorImageFileName, this, 2, coregistration))
            {
                MessageBox.Show("画像のサイズが小さいなどの問題で、位置合わせができませんでした。" +
                    "位置合わせをせずにパンシャープン処理をすれば成功する場合があります。", "",
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                colorOrgDec.Dispose();
                return false;
            }
            // The first temporary copy is no longer needed once the reprojected file exists.
            colorOrgDec.Dispose();
            TemporaryFile.RemoveIfTmpFile(colorImageFileName);

            // From here colorOrgDec is the reprojected copy, and its bands are read below with
            // this image's Width and Height.
            colorOrgDec = new Image();
            if (!colorOrgDec.Load(newColorImageFileName, true))
            {
                colorOrgDec.Dispose();
                return false;
            }

            // PAN画像元ファイル作成
            InfoEnhance panEnhance = new InfoEnhance(DataType);
            colorHist.Load(data[0], ImageSizeInterleaved, DataTypeInCType, true, true);
            colorHist.AutoLevel(out min, out max, Histogram.AutoLevelParameter.StandardParam, 0, 0, 0);
            panEnhance.SetValue(0, colorHist.GetActualValue(min), colorHist.GetActualValue(max));
            panEnhance.LoadLUT(ViewLUT);
            string panImageFileName = TemporaryFile.GetNewTemporaryFileName();
            SaveImage(panImageFileName, 0, true);

            // enhance(LUT)を元に戻す
            Enhance.LoadLUT(ViewLUT);

            // PAN画像Load
            Image panImage = new Image();
            if (!panImage.Load(panImageFileName, true))
            {
                colorOrgDec.Dispose();
                panImage.Dispose();
                return false;
            }

            // 出力先作成
            saveHandler = new FileSaveHandler(panImage.DataType, 3, Width, Height, null,
                new InfoFile(colorOrgDec.FileInfo, ""), new InfoEnhance(panImage.DataType), MapInfo, null, null,
                outputFileName, 0, false);
            // The output has three bands of panImage's type, band info from the colour copy and
            // map info from this image; a disposed handler means it could not be created.
            if (saveHandler.IsDisposed)
            {
                colorOrgDec.Dispose();
                panImage.Dispose();
                return false;
            }

            // パンシャープン処理を行います
            IntPtr[] tgt = new IntPtr[3];
            // Both branches pass one pan pointer and three colour pointers and get three output
            // bands; interleaved images are read in non-overlapping strips of blockSize rows, the
            // last one shorter, since each pixel is computed on its own.
            if (!Interleaved)
            {
                for (int i = 0; i < 3; i++)
                    tgt[i] = System.Runtime.InteropServices.Marshal.AllocCoTaskMem(Width * Height * panImage.DataTypeSize);

                pansharpen_core(panImage.data[0], colorOrgDec.data, tgt, Width, Height);

                for (int i = 0; i < 3; i++)
                {
                    saveHandler.WriteImage(i, 0, 0, Width, Height, tgt[i], 0);
                    System.Runtime.InteropServices.Marshal.FreeCoTaskMem(tgt[i]);
                }
            }
            else
            {
                // メモリ不足を防ぐため、画像を小さくして処理していきます
                IntPtr[] tmpColor = new IntPtr[3];
                IntPtr tmpPan;
                int blockSize = (int)Math.Ceiling((double)Height / processBlockNumber);
                tmpPan = System.Runtime.InteropServices.Marshal.AllocCoTaskMem(Width * blockSize * panImage.DataTypeSize);
                for (int i = 0; i < 3; i++)
                {
                    tmpColor[i] = System.Runtime.InteropServices.Marshal.AllocCoTaskMem(Width * blockSize * colorOrgDec.DataTypeSize);
                    tgt[i] = System.Runtime.InteropServices.Marshal.AllocCoTaskMem(Width * blockSize * panImage.DataTypeSize);
                }
                for (int y = 0; y < Height; y += blockSize)
                {
                    int tmpHeight = blockSize + y > Height ? Height - y : blockSize;
                    panImage.getPartialImage(0, tmpPan, 0, y, Width, tmpHeight);
                    for (int i = 0; i < 3; i++)
                        colorOrgDec.getPartialImage(i, tmpColor[i], 0, y, Width, tmpHeight);
                    pansharpen_core(tmpPan, tmpColor, tgt, Width, tmpHeight);
                    for (int i = 0; i < 3; i++)
                        saveHandler.WriteImage(i, 0, y, Width, tmpHeight, tgt[i], 0);
                }
                System.Runtime.InteropServices.Marshal.FreeCoTaskMem(tmpPan);
                for (int i = 0; i < 3; i++)
                {
                    System.Runtime.InteropServices.Marshal.FreeCoTaskMem(tgt[i]);
                    System.Runtime.InteropServices.Marshal.FreeCoTaskMem(tmpColor[i]);
                }
            }

            // Closes the output, then releases the loaded copies and removes the reprojected
            // temporary file.
            saveHandler.CloseAndDispose();
            colorOrgDec.Dispose();
            TemporaryFile.RemoveIfTmpFile(newColorImageFileName);
            panImage.Dispose();
            return true;
        }


        /// <summary>
        /// Reads every buffer as bytes, whatever the images' data types. For each pixel it keeps
        /// the colour's hue and saturation and replaces its value with the pan sample. E.g. colour
        /// (200, 100, 50) gives H 20, S 191 and V 200, and rebuilding with pan 120 yields (120, 60,
        /// 30).
        /// </summary>
        unsafe private void pansharpen_core(IntPtr pan, IntPtr[] color, IntPtr[] tgt, int width, int height)
        {
            int num = width * height;
            byte* colorR = (byte*)color[0];
            byte* colorG = (byte*)color[1];
            byte* colorB = (byte*)color[2];
            int colorH, colorS, colorV, r, g, b;
            byte* pan_ptr = (byte*)pan;
            byte* r_ptr = (byte*)tgt[0];
            byte* g_ptr = (byte*)tgt[1];
            byte* b_ptr = (byte*)tgt[2];
            for (int i = 0; i < num; i++)
            {
                rgbToHsv(colorR[i], colorG[i], colorB[i], out colorH, out colorS, out colorV);
                hsvToRgb(colorH, colorS, pan_ptr[i], out r, out g, out b);
                r_ptr[i] = (byte)r;
                g_ptr[i] = (byte)g;
                b_ptr[i] = (byte)b;
            }
        }



        /// <summary>
        ///  画像を起伏画像に変換する
        /// </summary>
        /// <param name="outputFileName">出力ファイル名</param>
        public bool ToRelief(string outputFileName)
        {
            // Saves a temporary copy of this image and reloads it for the relief conversion.
            string n = TemporaryFile.GetNewTemporaryFileName();
            SaveImage(n, 2, true);

            Image fileTonaiDec = new Image();
            if (!fileTonaiDec.Load(n, true))
            {
                fileTonaiDec.Dispose();
                return false;
            }
            // The reloaded copy gets a new InfoMap built from this image's map info, and is then
            // passed to ToRelief_for3D together with this image and the map's
            // CoarseSpacingInMeters.
            fileTonaiDec.MapInfo = new InfoMap(MapInfo, 0, 0, 0, 0, false);

            if (!fileTonaiDec.ToRelief_for3D(outputFileName, null, this, null, MapInfo.CoarseSpacingInMeters, 75))
            {
                fileTonaiDec.Dispose();
                return false;
            }
            fileTonaiDec.Dispose();
            TemporaryFile.RemoveIfTmpFile(n);
            return true;
        }



        /// <summary>
        /// Hue is in degrees from 0 to 359, saturation is scaled to 0..255, and value is the
        /// largest component; a grey pixel, where max equals min, gets hue 0, and black gets
        /// saturation 0.
        /// </summary>
        private void rgbToHsv(int r, int g, int b, out int h, out int s, out int v)
        {
            float max = Math.Max((float)r, Math.Max((float)g, (float)b));
            float min = Math.Min((float)r, Math.Min((float)g, (float)b));

            // In the red-maximum case, adding 360 before the modulo wraps negative hues: r 200, g
            // 50, b 100 gives -20 + 360 = 340.
            if (max == min)
                h = 0;
            else if (max == r)
                h = (int)((60 * (g - b) / (max - min) + 360) % 360);
            else if (max == g)
                h = (int)(60 * (b - r) / (max - min) + 120);
            else if (max == b)
                h = (int)(60 * (r - g) / (max - min) + 240);
            else
                h = 0;


            if (max == 0)
                s = 0;
            else
                s = (int)(255f * ((max - min) / max));

            v = (int)max;
        }


        /// <summary>
        /// Rebuilds RGB from hue in degrees and saturation in 0..255. H is the 60-degree sector and
        /// f is the position within it. p, q and t are v reduced by the saturation and rounded to
        /// the nearest integer, and each sector assigns v and two of them to red, green and blue.
        /// </summary>
        private void hsvToRgb(int h, int s, int v, out int r, out int g, out int b)
        {
            float f;
            int H = (int)(Math.Floor((double)((float)h / 60))) % 6;
            f = (float)((float)h / 60) - (float)(Math.Floor((double)((float)h / 60)));
            int p = (int)Math.Round((double)(v * (1f - (float)s / 255f)));
            int q = (int)Math.Round((double)(v * (1f - (float)s / 255f * f)));
            int t = (int)Math.Round((double)(v * (1f - (float)s / 255f * (1f - f))));

            // An h from rgbToHsv lies in 0..359, so H is 0..5; any other sector, such as from a
            // negative h, falls to the default and gives black.
            switch (H)
            {
                case 0:
                    r = v;
                    g = t;
                    b = p;
                    break;
                case 1:
                    r = q;
                    g = v;
                    b = p;
                    break;
                case 2:
                    r = p;
                    g = v;
                    b = t;
                    break;
                case 3:
                    r = p;
                    g = q;
                    b = v;
                    break;
                case 4:
                    r = t;
                    g = p;
                    b = v;
                    break;
                case 5:
                    r = v;
                    g = p;
                    b = q;
                    break;
                default:
                    r = g = b = 0;
                    break;
            }
        }

    }
}
