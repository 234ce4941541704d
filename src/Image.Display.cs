/*
 * Renders the in-memory raster into a System.Drawing bitmap and answers pixel, location and
 * information queries about it. DrawBitmap maps each bitmap pixel back to an image sample through
 * an offset and scale, then passes it through ViewLUT and, for single-band colour display, through
 * Palette. It reads either the decimated buffers in data or a full-resolution window that it loads
 * into dataFullRes. The window's origin and size are stored in dataFullResX/Y/W/H. GetPixel relies
 * on those fields, so in interleaved mode its full-resolution answers reflect the last DrawBitmap
 * call that used fullResInInterleaveMode. The remaining methods build the text for values,
 * coordinates, titles and the file summary on top of GetPixel, MapInfo and FileInfo.
 */
using System;

using System.IO;

namespace Eisei
{
    public partial class Image
    {
        /// <summary>
        /// Fills every pixel of bmp, one bitmap row at a time. A pixel inside the source data gets
        /// its LUT-mapped value. A pixel outside it gets 0 in the single-byte layout or a grey
        /// checkerboard in the 3-byte layouts. ratio is bitmap pixels per full-resolution image
        /// pixel. X and Y are the image coordinates that land on the bitmap's top-left corner.
        /// </summary>
        public unsafe void DrawBitmap(System.Drawing.Bitmap bmp, int X, int Y, float ratio, bool fullResInInterleaveMode = false, bool paletteToRgb=false)  //Xは左上端の座標(Image座標系)
        {

            int BmpW = bmp.Width;
            int BmpH = bmp.Height;
            float ratio2;  //ImageにおいてBmpの座標系に戻すには、Image.座標/ratio2
            int data_Width;  //読んだ画像（その画素数）
            int data_Height;
            IntPtr[] vals;  //読んだ画像（IntPtr本体）
            // Full-resolution mode reads just the visible window at native resolution. The other
            // mode samples the whole image from its decimated copy, in which each stored pixel
            // stands for interleaveMode original pixels along each axis.
            if (fullResInInterleaveMode)
            {
                // ratio2 is image pixels per bitmap pixel. With ratio = 2 (zoomed in), ratio2 =
                // 0.5, so two bitmap columns share one image column.
                ratio2 = 1.0f / ratio;  //Image座標系を、Bmp座標系に变換するのに必要(Image座標系でratioを掛けると、Bmp座標系になる)
                // Ceiling keeps a partly visible last image column or row inside the window. For
                // example, BmpW = 801 at ratio2 = 0.5 gives 401 columns, where truncation would
                // give 400.
                data_Width = (int)Math.Ceiling(BmpW * ratio2);  //読んだ画像（その画素数）
                data_Height = (int)Math.Ceiling(BmpH * ratio2);
                // Trims the window so it stops at the image's right or bottom edge. This step uses
                // the unclamped X and Y.
                if (data_Width + X > this.Width) data_Width = this.Width - X;
                if (data_Height + Y > this.Height) data_Height = this.Height - Y;
                // A negative offset means the bitmap starts left of or above the image. The part
                // before column or row 0 holds no data, so it is taken off the window. For
                // example, BmpW = 800, ratio2 = 0.5 and X = -100 give 400 - 100 = 300 columns,
                // read from column 0.
                if (X < 0) data_Width += X;
                if (Y < 0) data_Height += Y;

                //範囲を記録
                if (dataFullResW != data_Width || dataFullResH != data_Height)  //スピードアップ
                {
                    //確保しなおす
                    for (int ich = 0; ich < ((this.Channel == 1 && !paletteToRgb) ? 1 : 3); ich++)
                    {
                        // Reallocation happens only when the window size changes. A window of the
                        // same size at a new position reuses the buffers, and they are refilled
                        // below in any case. Each buffer holds data_Width * data_Height samples of
                        // DataTypeSize bytes, packed row by row.
                        System.Runtime.InteropServices.Marshal.FreeCoTaskMem(dataFullRes[ich]);  //メモリの開放
                        dataFullRes[ich] = System.Runtime.InteropServices.Marshal.AllocCoTaskMem(data_Width * data_Height * DataTypeSize);
                    }
                }
                // The data is re-read on every call, even when the buffers were kept, because the
                // window may have moved.
                for (int ich = 0; ich < ((this.Channel == 1 && !paletteToRgb) ? 1 : 3); ich++)
                {
                    this.getPartialImage(ich, dataFullRes[ich], X < 0 ? 0 : X, Y < 0 ? 0 : Y, data_Width, data_Height);
                }
                // Records the window in image coordinates. getXYFullRes and GetPixel later use
                // this to decide whether a position can be read at full resolution.
                this.dataFullResX = X < 0 ? 0 : X;
                this.dataFullResY = Y < 0 ? 0 : Y;
                this.dataFullResW = data_Width;
                this.dataFullResH = data_Height;
                // The window now starts at image column 0 when X was negative, so X becomes either
                // 0 or the remaining negative offset. A negative X makes the first bitmap columns
                // map to ImgX < 0, which the loops below draw as background.
                X = X < 0 ? X : 0;  //一応こうしておく
                Y = Y < 0 ? Y : 0;
                // In both modes vals[ch] points at a row-major buffer whose row length is
                // data_Width samples.
                vals = dataFullRes;
            }
            else
            {
                // With interleaveMode = 4 and ratio = 0.25, ratio2 = 1. Each bitmap pixel then
                // takes one decimated sample, which covers 4×4 original pixels.
                ratio2 = 1.0f / (ratio * interleaveMode);  //Image座標系を、Bmp座標系に变換するのに必要(Image座標系でratioを掛けると、Bmp座標系になる)
                // Integer division matches the decimated buffer's dimensions. For example, Width =
                // 1002 and interleaveMode = 4 give 250 columns.
                data_Width = Width / interleaveMode;  //読んだ画像（その画素数）
                data_Height = Height / interleaveMode;
                // Converts the offset into decimated coordinates so that it matches ratio2 and the
                // buffer indices.
                X /= interleaveMode;
                Y /= interleaveMode;
                vals = data;
            }

            // hW is the number of samples per source row and is used to find the start of row
            // ImgY. It is unrelated to the bitmap's Stride.
            int hW = data_Width;  //Stride（これ大事）... でもバグる。。。ってことでData_Widthにした。

            // The whole bitmap is locked for writing in its own pixel format. The loops write 1
            // byte per pixel in the monochrome non-palette branch and 3 bytes (B, G, R) per pixel
            // in the other branches, so the bitmap's format must match the branch that gets
            // chosen.
            System.Drawing.Imaging.BitmapData bmpData = bmp.LockBits(new System.Drawing.Rectangle(0, 0, BmpW, BmpH), System.Drawing.Imaging.ImageLockMode.WriteOnly, bmp.PixelFormat);
            byte* bmpPtr = (byte*)bmpData.Scan0;
            //画無し地帯は市松模様らしい

            if (this.DataType == OSGeo.GDAL.DataType.GDT_Byte)
            {
                // Single-band grey output writes one byte per pixel with the value ViewLUT[0,
                // sample]. Anything outside the data, above, below, left or right, is written as
                // 0.
                if (this.Channel == 1 && !paletteToRgb)
                {
                    //白黒エンハンス&非カラーパレット化(8bpp色)
                    byte* ptr = (byte*)vals[0];

                    // For each bitmap row, ib3 is the byte offset of that row in the locked buffer
                    // and ImgY is the source row it samples.
                    for (int BmpY = 0; BmpY < BmpH; BmpY++)
                    {
                        int ib3 = BmpY * bmpData.Stride;
                        // Nearest-neighbour mapping. For example, with ratio2 = 0.5 and Y = 10,
                        // bitmap row 3 gives floor(1.5 + 10) = 11. Floor rather than truncation
                        // keeps negative results negative, so they reach the ImgY < 0 branch.
                        int ImgY = (int)Math.Floor(BmpY * ratio2 + Y);
                        if (ImgY < 0)
                        {
                            for (int BmpX = 0; BmpX < BmpW; BmpX++)
                            {
                                bmpPtr[ib3 + BmpX] = 0;
                            }
                        }
                        else if (ImgY < data_Height)
                        {
                            //cik:imgPtr用データ位置
                            int cik = ImgY * hW;
                            for (int BmpX = 0; BmpX < BmpW; BmpX++)
                            {
                                int ImgX = (int)Math.Floor(BmpX * ratio2 + X);
                                if (ImgX < 0)
                                {
                                    bmpPtr[ib3 + BmpX] = 0;
                                }
                                else if (ImgX < data_Width)
                                {
                                    // The 8-bit sample indexes ViewLUT row 0 directly, which turns
                                    // raw DN into the displayed byte.
                                    bmpPtr[ib3 + BmpX] = ViewLUT[0, ptr[ImgX + cik]];
                                }
                                else
                                {
                                    bmpPtr[ib3 + BmpX] = 0;
                                }
                            }
                        }
                        else
                        {
                            for (int BmpX = 0; BmpX < BmpW; BmpX++)
                            {
                                bmpPtr[ib3 + BmpX] = 0;
                            }
                        }
                    }
                }
                else if (this.Channel == 1)
                {
                    //白黒エンハンス(8bpp色)ｶﾗｰ表示
                    byte col;
                    // Single-band palette output turns the LUT result into an index into
                    // Palette.Colors and writes its B, G and R components, so each bitmap pixel
                    // takes 3 bytes.
                    byte* ptr = (byte*)vals[0];

                    for (int BmpY = 0; BmpY < BmpH; BmpY++)
                    {
                        int ib3 = BmpY * bmpData.Stride;
                        int ImgY = (int)Math.Floor(BmpY * ratio2 + Y);
                        if (ImgY < 0)
                        {
                            int ib3D = 0;
                            for (int BmpX = 0; BmpX < BmpW; BmpX++)
                            {
                                // Background checkerboard in 8×8-pixel tiles. For example, BmpX =
                                // 3, BmpY = 3 gives 0 - 0 = 0, which is 128. BmpX = 8, BmpY = 0
                                // gives 0 - 1, which is 96. Tiles alternate along both axes.
                                col = (byte)(((BmpY / 8 % 2 - BmpX / 8 % 2 == 0) ? 128 : 96));
                                bmpPtr[ib3 + ib3D] = col;
                                bmpPtr[ib3 + ib3D + 1] = col;
                                bmpPtr[ib3 + ib3D + 2] = col;
                                ib3D += 3;
                            }
                        }
                        else if (ImgY < data_Height)
                        {
                            //cik:imgPtr用データ位置
                            int cik = ImgY * hW;
                            int ib3D = 0;
                            for (int BmpX = 0; BmpX < BmpW; BmpX++)
                            {
                                int ImgX = (int)Math.Floor(BmpX * ratio2 + X);
                                if (ImgX < 0)
                                {
                                    col = (byte)(((BmpY / 8 % 2 - BmpX / 8 % 2 == 0) ? 128 : 96));
                                    bmpPtr[ib3 + ib3D] = col;
                                    bmpPtr[ib3 + ib3D + 1] = col;
                                    bmpPtr[ib3 + ib3D + 2] = col;
                                }
                                else if (ImgX < data_Width)
                                {
                                    col = ViewLUT[0, ptr[ImgX + cik]];
                                    // The 24-bit buffer stores each pixel in blue, green, red
                                    // order, so B goes first.
                                    bmpPtr[ib3 + ib3D] = Palette.Colors[col].B;
                                    bmpPtr[ib3 + ib3D + 1] = Palette.Colors[col].G;
                                    bmpPtr[ib3 + ib3D + 2] = Palette.Colors[col].R;
                                }
                                else
                                {
                                    col = (byte)(((BmpY / 8 % 2 - BmpX / 8 % 2 == 0) ? 128 : 96));
                                    bmpPtr[ib3 + ib3D] = col;
                                    bmpPtr[ib3 + ib3D + 1] = col;
                                    bmpPtr[ib3 + ib3D + 2] = col;
                                }
                                ib3D += 3;
                            }
                        }
                        else
                        {
                            int ib3D = 0;
                            for (int BmpX = 0; BmpX < BmpW; BmpX++)
                            {
                                col = (byte)(((BmpY / 8 % 2 - BmpX / 8 % 2 == 0) ? 128 : 96));
                                bmpPtr[ib3 + ib3D] = col;
                                bmpPtr[ib3 + ib3D + 1] = col;
                                bmpPtr[ib3 + ib3D + 2] = col;
                                ib3D += 3;
                            }
                        }
                    }
                }
                else
                {
                    //カラー(24bpp)
                    byte col;
                    // Three-band output reads one buffer per band. Band 0 passes through ViewLUT
                    // row 0 into the red byte, band 1 through row 1 into green, and band 2 through
                    // row 2 into blue.
                    byte* ptr1 = (byte*)vals[0];
                    byte* ptr2 = (byte*)vals[1];
                    byte* ptr3 = (byte*)vals[2];

                    for (int BmpY = 0; BmpY < BmpH; BmpY++)
                    {
                        int ib3 = BmpY * bmpData.Stride;
                        int ImgY = (int)Math.Floor(BmpY * ratio2 + Y);
                        if (ImgY < 0)
                        {
                            int ib3D = 0;
                            for (int BmpX = 0; BmpX < BmpW; BmpX++)
                            {
                                col = (byte)(((BmpY / 8 % 2 - BmpX / 8 % 2 == 0) ? 128 : 96));
                                bmpPtr[ib3 + ib3D] = col;
                                bmpPtr[ib3 + ib3D + 1] = col;
                                bmpPtr[ib3 + ib3D + 2] = col;
                                ib3D += 3;
                            }
                        }
                        else if (ImgY < data_Height)
                        {
                            //cik:imgPtr用データ位置
                            int cik = ImgY * hW;
                            int ib3D = 0;
                            for (int BmpX = 0; BmpX < BmpW; BmpX++)
                            {
                                int ImgX = (int)Math.Floor(BmpX * ratio2 + X);
                                if (ImgX < 0)
                                {
                                    col = (byte)(((BmpY / 8 % 2 - BmpX / 8 % 2 == 0) ? 128 : 96));
                                    bmpPtr[ib3 + ib3D] = col;
                                    bmpPtr[ib3 + ib3D + 1] = col;
                                    bmpPtr[ib3 + ib3D + 2] = col;
                                }
                                else if (ImgX < data_Width)
                                {
                                    // Written in B, G, R byte order, so the third band and LUT row
                                    // 2 go first.
                                    bmpPtr[ib3 + ib3D] = ViewLUT[2, ptr3[ImgX + cik]];
                                    bmpPtr[ib3 + ib3D + 1] = ViewLUT[1, ptr2[ImgX + cik]];
                                    bmpPtr[ib3 + ib3D + 2] = ViewLUT[0, ptr1[ImgX + cik]];
                                }
                                else
                                {
                                    col = (byte)(((BmpY / 8 % 2 - BmpX / 8 % 2 == 0) ? 128 : 96));
                                    bmpPtr[ib3 + ib3D] = col;
                                    bmpPtr[ib3 + ib3D + 1] = col;
                                    bmpPtr[ib3 + ib3D + 2] = col;
                                }
                                ib3D += 3;
                            }
                        }
                        else
                        {
                            int ib3D = 0;
                            for (int BmpX = 0; BmpX < BmpW; BmpX++)
                            {
                                col = (byte)(((BmpY / 8 % 2 - BmpX / 8 % 2 == 0) ? 128 : 96));
                                bmpPtr[ib3 + ib3D] = col;
                                bmpPtr[ib3 + ib3D + 1] = col;
                                bmpPtr[ib3 + ib3D + 2] = col;
                                ib3D += 3;
                            }
                        }
                    }
                }
            }
            else if (this.DataType == OSGeo.GDAL.DataType.GDT_UInt16)
            {
                //以下、OSGeo.GDAL.DataType.GDT_UInt16
                if (this.Channel == 1 && !paletteToRgb)
                {
                    //白黒エンハンス&非カラーパレット化(8bpp色)
                    ushort* ptr = (ushort*)vals[0];

                    // This is the unsigned 16-bit case, with the same three layouts as the 8-bit
                    // case. Samples range from 0 to 65535 and index ViewLUT directly, so each LUT
                    // row must have at least 65536 entries.
                    for (int BmpY = 0; BmpY < BmpH; BmpY++)
                    {
                        int ib3 = BmpY * bmpData.Stride;
                        int ImgY = (int)Math.Floor(BmpY * ratio2 + Y);
                        if (ImgY < 0)
                        {
                            for (int BmpX = 0; BmpX < BmpW; BmpX++)
                            {
                                bmpPtr[ib3 + BmpX] = 0;
                            }
                        }
                        else if (ImgY < data_Height)
                        {
                            //cik:imgPtr用データ位置
                            int cik = ImgY * hW;
                            for (int BmpX = 0; BmpX < BmpW; BmpX++)
                            {
                                int ImgX = (int)Math.Floor(BmpX * ratio2 + X);
                                if (ImgX < 0)
                                {
                                    bmpPtr[ib3 + BmpX] = 0;
                                }
                                else if (ImgX < data_Width)
                                {
                                    // The 16-bit sample is reduced to a display byte through the
                                    // LUT, with no bit shifting.
                                    bmpPtr[ib3 + BmpX] = ViewLUT[0, ptr[ImgX + cik]];
                                }
                                else
                                {
                                    bmpPtr[ib3 + BmpX] = 0;
                                }
                            }
                        }
                        else
                        {
                            for (int BmpX = 0; BmpX < BmpW; BmpX++)
                            {
                                bmpPtr[ib3 + BmpX] = 0;
                            }
                        }
                    }
                }
                else if (this.Channel == 1)
                {
                    //白黒エンハンス(8bpp色)ｶﾗｰ表示
                    byte col;
                    // The same palette path as the 8-bit case. The LUT result (a byte) picks the
                    // palette entry.
                    ushort* ptr = (ushort*)vals[0];

                    for (int BmpY = 0; BmpY < BmpH; BmpY++)
                    {
                        int ib3 = BmpY * bmpData.Stride;
                        int ImgY = (int)Math.Floor(BmpY * ratio2 + Y);
                        if (ImgY < 0)
                        {
                            int ib3D = 0;
                            for (int BmpX = 0; BmpX < BmpW; BmpX++)
                            {
                                col = (byte)(((BmpY / 8 % 2 - BmpX / 8 % 2 == 0) ? 128 : 96));
                                bmpPtr[ib3 + ib3D] = col;
                                bmpPtr[ib3 + ib3D + 1] = col;
                                bmpPtr[ib3 + ib3D + 2] = col;
                                ib3D += 3;
                            }
                        }
                        else if (ImgY < data_Height)
                        {
                            //cik:imgPtr用データ位置
                            int cik = ImgY * hW;
                            int ib3D = 0;
                            for (int BmpX = 0; BmpX < BmpW; BmpX++)
                            {
                                int ImgX = (int)Math.Floor(BmpX * ratio2 + X);
                                if (ImgX < 0)
                                {
                                    col = (byte)(((BmpY / 8 % 2 - BmpX / 8 % 2 == 0) ? 128 : 96));
                                    bmpPtr[ib3 + ib3D] = col;
                                    bmpPtr[ib3 + ib3D + 1] = col;
                                    bmpPtr[ib3 + ib3D + 2] = col;
                                }
                                else if (ImgX < data_Width)
                                {
                                    // ViewLUT turns the 16-bit DN into a palette index from 0 to
                                    // 255.
                                    col = ViewLUT[0, ptr[ImgX + cik]];
                                    bmpPtr[ib3 + ib3D] = Palette.Colors[col].B;
                                    bmpPtr[ib3 + ib3D + 1] = Palette.Colors[col].G;
                                    bmpPtr[ib3 + ib3D + 2] = Palette.Colors[col].R;
                                }
                                else
                                {
                                    col = (byte)(((BmpY / 8 % 2 - BmpX / 8 % 2 == 0) ? 128 : 96));
                                    bmpPtr[ib3 + ib3D] = col;
                                    bmpPtr[ib3 + ib3D + 1] = col;
                                    bmpPtr[ib3 + ib3D + 2] = col;
                                }
                                ib3D += 3;
                            }
                        }
                        else
                        {
                            int ib3D = 0;
                            for (int BmpX = 0; BmpX < BmpW; BmpX++)
                            {
                                col = (byte)(((BmpY / 8 % 2 - BmpX / 8 % 2 == 0) ? 128 : 96));
                                bmpPtr[ib3 + ib3D] = col;
                                bmpPtr[ib3 + ib3D + 1] = col;
                                bmpPtr[ib3 + ib3D + 2] = col;
                                ib3D += 3;
                            }
                        }
                    }
                }
                else
                {
                    //カラー(24bpp)
                    byte col;
                    // Three-band unsigned 16-bit output. Each band goes through its own LUT row,
                    // and the bytes are written as B, G, R.
                    ushort* ptr1 = (ushort*)vals[0];
                    ushort* ptr2 = (ushort*)vals[1];
                    ushort* ptr3 = (ushort*)vals[2];

                    for (int BmpY = 0; BmpY < BmpH; BmpY++)
                    {
                        int ib3 = BmpY * bmpData.Stride;
                        int ImgY = (int)Math.Floor(BmpY * ratio2 + Y);
                        if (ImgY < 0)
                        {
                            int ib3D = 0;
                            for (int BmpX = 0; BmpX < BmpW; BmpX++)
                            {
                                col = (byte)(((BmpY / 8 % 2 - BmpX / 8 % 2 == 0) ? 128 : 96));
                                bmpPtr[ib3 + ib3D] = col;
                                bmpPtr[ib3 + ib3D + 1] = col;
                                bmpPtr[ib3 + ib3D + 2] = col;
                                ib3D += 3;
                            }
                        }
                        else if (ImgY < data_Height)
                        {
                            //cik:imgPtr用データ位置
                            int cik = ImgY * hW;
                            int ib3D = 0;
                            for (int BmpX = 0; BmpX < BmpW; BmpX++)
                            {
                                int ImgX = (int)Math.Floor(BmpX * ratio2 + X);
                                if (ImgX < 0)
                                {
                                    col = (byte)(((BmpY / 8 % 2 - BmpX / 8 % 2 == 0) ? 128 : 96));
                                    bmpPtr[ib3 + ib3D] = col;
                                    bmpPtr[ib3 + ib3D + 1] = col;
                                    bmpPtr[ib3 + ib3D + 2] = col;
                                }
                                else if (ImgX < data_Width)
                                {
                                    // The B, G, R order matches the 8-bit three-band branch.
                                    bmpPtr[ib3 + ib3D] = ViewLUT[2, ptr3[ImgX + cik]];
                                    bmpPtr[ib3 + ib3D + 1] = ViewLUT[1, ptr2[ImgX + cik]];
                                    bmpPtr[ib3 + ib3D + 2] = ViewLUT[0, ptr1[ImgX + cik]];
                                }
                                else
                                {
                                    col = (byte)(((BmpY / 8 % 2 - BmpX / 8 % 2 == 0) ? 128 : 96));
                                    bmpPtr[ib3 + ib3D] = col;
                                    bmpPtr[ib3 + ib3D + 1] = col;
                                    bmpPtr[ib3 + ib3D + 2] = col;
                                }
                                ib3D += 3;
                            }
                        }
                        else
                        {
                            int ib3D = 0;
                            for (int BmpX = 0; BmpX < BmpW; BmpX++)
                            {
                                col = (byte)(((BmpY / 8 % 2 - BmpX / 8 % 2 == 0) ? 128 : 96));
                                bmpPtr[ib3 + ib3D] = col;
                                bmpPtr[ib3 + ib3D + 1] = col;
                                bmpPtr[ib3 + ib3D + 2] = col;
                                ib3D += 3;
                            }
                        }
                    }
                }
            }
            else
            {
                //OSGeo.GDAL.DataType.GDT_Int16
                if (this.Channel == 1 && !paletteToRgb)
                {
                    //白黒エンハンス&非カラーパレット化(8bpp色)
                    short* ptr = (short*)vals[0];

                    // Every data type other than Byte and UInt16 is read as signed 16-bit samples.
                    // LUT indices are shifted by 32768 so that negative values become valid
                    // indices.
                    for (int BmpY = 0; BmpY < BmpH; BmpY++)
                    {
                        int ib3 = BmpY * bmpData.Stride;
                        int ImgY = (int)Math.Floor(BmpY * ratio2 + Y);
                        if (ImgY < 0)
                        {
                            for (int BmpX = 0; BmpX < BmpW; BmpX++)
                            {
                                bmpPtr[ib3 + BmpX] = 0;
                            }
                        }
                        else if (ImgY < data_Height)
                        {
                            //cik:imgPtr用データ位置
                            int cik = ImgY * hW;
                            for (int BmpX = 0; BmpX < BmpW; BmpX++)
                            {
                                int ImgX = (int)Math.Floor(BmpX * ratio2 + X);
                                if (ImgX < 0)
                                {
                                    bmpPtr[ib3 + BmpX] = 0;
                                }
                                else if (ImgX < data_Width)
                                {
                                    // The offset maps -32768 to index 0, 0 to 32768 and 32767 to
                                    // 65535.
                                    bmpPtr[ib3 + BmpX] = ViewLUT[0, 32768 + ptr[ImgX + cik]];
                                }
                                else
                                {
                                    bmpPtr[ib3 + BmpX] = 0;
                                }
                            }
                        }
                        else
                        {
                            for (int BmpX = 0; BmpX < BmpW; BmpX++)
                            {
                                bmpPtr[ib3 + BmpX] = 0;
                            }
                        }
                    }
                }
                else if (this.Channel == 1)
                {
                    //白黒エンハンス(8bpp色)ｶﾗｰ表示
                    byte col;
                    short* ptr = (short*)vals[0];

                    for (int BmpY = 0; BmpY < BmpH; BmpY++)
                    {
                        int ib3 = BmpY * bmpData.Stride;
                        int ImgY = (int)Math.Floor(BmpY * ratio2 + Y);
                        if (ImgY < 0)
                        {
                            int ib3D = 0;
                            for (int BmpX = 0; BmpX < BmpW; BmpX++)
                            {
                                col = (byte)(((BmpY / 8 % 2 - BmpX / 8 % 2 == 0) ? 128 : 96));
                                bmpPtr[ib3 + ib3D] = col;
                                bmpPtr[ib3 + ib3D + 1] = col;
                                bmpPtr[ib3 + ib3D + 2] = col;
                                ib3D += 3;
                            }
                        }
                        else if (ImgY < data_Height)
                        {
                            //cik:imgPtr用データ位置
                            int cik = ImgY * hW;
                            int ib3D = 0;
                            for (int BmpX = 0; BmpX < BmpW; BmpX++)
                            {
                                int ImgX = (int)Math.Floor(BmpX * ratio2 + X);
                                if (ImgX < 0)
                                {
                                    col = (byte)(((BmpY / 8 % 2 - BmpX / 8 % 2 == 0) ? 128 : 96));
                                    bmpPtr[ib3 + ib3D] = col;
                                    bmpPtr[ib3 + ib3D + 1] = col;
                                    bmpPtr[ib3 + ib3D + 2] = col;
                                }
                                else if (ImgX < data_Width)
                                {
                                    // The palette index comes from the offset LUT lookup, in the
                                    // same way as the unsigned branches.
                                    col = ViewLUT[0, 32768 + ptr[ImgX + cik]];
                                    bmpPtr[ib3 + ib3D] = Palette.Colors[col].B;
                                    bmpPtr[ib3 + ib3D + 1] = Palette.Colors[col].G;
                                    bmpPtr[ib3 + ib3D + 2] = Palette.Colors[col].R;
                                }
                                else
                                {
                                    col = (byte)(((BmpY / 8 % 2 - BmpX / 8 % 2 == 0) ? 128 : 96));
                                    bmpPtr[ib3 + ib3D] = col;
                                    bmpPtr[ib3 + ib3D + 1] = col;
                                    bmpPtr[ib3 + ib3D + 2] = col;
                                }
                                ib3D += 3;
                            }
                        }
                        else
                        {
                            int ib3D = 0;
                            for (int BmpX = 0; BmpX < BmpW; BmpX++)
                            {
                                col = (byte)(((BmpY / 8 % 2 - BmpX / 8 % 2 == 0) ? 128 : 96));
                                bmpPtr[ib3 + ib3D] = col;
                                bmpPtr[ib3 + ib3D + 1] = col;
                                bmpPtr[ib3 + ib3D + 2] = col;
                                ib3D += 3;
                            }
                        }
                    }
                }
                else
                {
                    //カラー(24bpp)
                    byte col;
                    short* ptr1 = (short*)vals[0];
                    short* ptr2 = (short*)vals[1];
                    short* ptr3 = (short*)vals[2];

                    for (int BmpY = 0; BmpY < BmpH; BmpY++)
                    {
                        int ib3 = BmpY * bmpData.Stride;
                        int ImgY = (int)Math.Floor(BmpY * ratio2 + Y);
                        if (ImgY < 0)
                        {
                            int ib3D = 0;
                            for (int BmpX = 0; BmpX < BmpW; BmpX++)
                            {
                                col = (byte)(((BmpY / 8 % 2 - BmpX / 8 % 2 == 0) ? 128 : 96));
                                bmpPtr[ib3 + ib3D] = col;
                                bmpPtr[ib3 + ib3D + 1] = col;
                                bmpPtr[ib3 + ib3D + 2] = col;
                                ib3D += 3;
                            }
                        }
                        else if (ImgY < data_Height)
                        {
                            //cik:imgPtr用データ位置
                            int cik = ImgY * hW;
                            int ib3D = 0;
                            for (int BmpX = 0; BmpX < BmpW; BmpX++)
                            {
                                int ImgX = (int)Math.Floor(BmpX * ratio2 + X);
                                if (ImgX < 0)
                                {
                                    col = (byte)(((BmpY / 8 % 2 - BmpX / 8 % 2 == 0) ? 128 : 96));
                                    bmpPtr[ib3 + ib3D] = col;
                                    bmpPtr[ib3 + ib3D + 1] = col;
                                    bmpPtr[ib3 + ib3D + 2] = col;
                                }
                                else if (ImgX < data_Width)
                                {
                                    // Each band's signed sample is offset by 32768 before its LUT
                                    // lookup.
                                    bmpPtr[ib3 + ib3D] = ViewLUT[2, 32768 + ptr3[ImgX + cik]];
                                    bmpPtr[ib3 + ib3D + 1] = ViewLUT[1, 32768 + ptr2[ImgX + cik]];
                                    bmpPtr[ib3 + ib3D + 2] = ViewLUT[0, 32768 + ptr1[ImgX + cik]];
                                }
                                else
                                {
                                    col = (byte)(((BmpY / 8 % 2 - BmpX / 8 % 2 == 0) ? 128 : 96));
                                    bmpPtr[ib3 + ib3D] = col;
                                    bmpPtr[ib3 + ib3D + 1] = col;
                                    bmpPtr[ib3 + ib3D + 2] = col;
                                }
                                ib3D += 3;
                            }
                        }
                        else
                        {
                            int ib3D = 0;
                            for (int BmpX = 0; BmpX < BmpW; BmpX++)
                            {
                                col = (byte)(((BmpY / 8 % 2 - BmpX / 8 % 2 == 0) ? 128 : 96));
                                bmpPtr[ib3 + ib3D] = col;
                                bmpPtr[ib3 + ib3D + 1] = col;
                                bmpPtr[ib3 + ib3D + 2] = col;
                                ib3D += 3;
                            }
                        }
                    }
                }
            }
            // Releases the lock so the bitmap can be drawn.
            bmp.UnlockBits(bmpData);
            bmpData = null;  //なぜか毎回必要。
        }

        /// <summary>
        /// Returns the raw DN of channel ch at full-resolution image coordinates (X, Y), widened to
        /// int, so signed 16-bit values keep their sign. There is no bounds check: callers such as
        /// GetValueString check the range first.
        /// </summary>
        public unsafe int GetPixel(int ch, int X, int Y)
        {
            // Without interleaving, data[ch] holds the full image row-major, and the byte offset
            // is (Y * Width + X) times the sample size (1 or 2).
            if (!this.Interleaved)
            {
                if (this.DataType == OSGeo.GDAL.DataType.GDT_Byte)
                {
                    return *(byte*)(this.data[ch] + (Y * Width + X));
                }
                else if (this.DataType == OSGeo.GDAL.DataType.GDT_UInt16)  //符号無しの16bit整数型（0→0, 65535→65535)
                {
                    return *(ushort*)(this.data[ch] + (Y * Width + X) * 2);
                }
                else
                {
                    return *(short*)(this.data[ch] + (Y * Width + X) * 2);
                }
            }
            else
            {
                // When the point lies inside the last full-resolution window, getXYFullRes turns X
                // and Y into window-relative coordinates, and the exact value is read from
                // dataFullRes.
                if (this.getXYFullRes(ref X, ref Y))
                {
                    //1:1
                    if (this.DataType == OSGeo.GDAL.DataType.GDT_Byte)
                    {
                        // The window buffer's row length is dataFullResW, not the image width.
                        return *(byte*)(this.dataFullRes[ch] + Y * dataFullResW + X);
                    }
                    else if (this.DataType == OSGeo.GDAL.DataType.GDT_UInt16)  //符号無しの16bit整数型（0→0, 65535→65535)
                    {
                        return *(ushort*)(this.dataFullRes[ch] + ((Y * dataFullResW + X) * 2));
                    }
                    else
                    {
                        return *(short*)(this.dataFullRes[ch] + ((Y * dataFullResW + X) * 2));
                    }
                }
                else
                {
                    //縮小表示
                    X /= interleaveMode;
                    // Outside the window the decimated copy is used, so the value belongs to the
                    // interleaveMode × interleaveMode block that contains the point.
                    Y /= interleaveMode;
                    int TmpIL_W = Width / interleaveMode;
                    int TmpIL_H = Height / interleaveMode;
                    // Integer division can reach past the decimated buffer's last column or row
                    // when Width or Height is not a multiple of interleaveMode. For example, Width
                    // = 1002, interleaveMode = 4 and X = 1001 give 250, which is clamped to 249.
                    if (X >= TmpIL_W) X = TmpIL_W - 1;
                    if (Y >= TmpIL_H) Y = TmpIL_H - 1;
                    if (this.DataType == OSGeo.GDAL.DataType.GDT_Byte)
                    {
                        // Row length here is the decimated width TmpIL_W.
                        return *(byte*)(this.data[ch] + Y * TmpIL_W + X);
                    }
                    else if (this.DataType == OSGeo.GDAL.DataType.GDT_UInt16)  //符号無しの16bit整数型（0→0, 65535→65535)
                    {
                        return *(ushort*)(this.data[ch] + ((Y * TmpIL_W + X) * 2));
                    }
                    else
                    {
                        return *(short*)(this.data[ch] + ((Y * TmpIL_W + X) * 2));
                    }
                }
            }
        }


        /// <summary>
        /// Tests (X, Y) against the half-open rectangle of the last full-resolution window. On a
        /// hit it rewrites X and Y as offsets from the window origin and returns true. On a miss it
        /// leaves them unchanged.
        /// </summary>
        private bool getXYFullRes(ref int X, ref int Y)
        {
            if (X >= this.dataFullResX && X < this.dataFullResX + this.dataFullResW && Y >= this.dataFullResY && Y < this.dataFullResY + this.dataFullResH)
            {
                X = X - this.dataFullResX;
                Y = Y - this.dataFullResY;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Produces the two coordinate strings shown to the user. With map information they are
        /// latitude and longitude. Without it they are either placeholder labels or the raw pixel
        /// coordinates.
        /// </summary>
        public void GetLocationString(int X_c, int Y_c, out string strX, out string strY, bool showDMS, bool showNoMapInfo = false)
        {
            if (this.MapInfo != null)
            {
                // GetLatLonInString writes latitude first and longitude second, so the outputs are
                // passed as strY and then strX.
                MapInfo.GetLatLon(X_c, Y_c).GetLatLonInString(out strY, out strX, showDMS);
            }
            else
            {
                // The labels read longitude and latitude with "no location information". They are
                // used only when the caller asks for them. Otherwise plain "X=" and "Y=" pixel
                // coordinates are shown.
                if (showNoMapInfo)
                {
                    strX = "経度:(位置情報なし)";
                    strY = "緯度:(位置情報なし)";
                }
                else
                {
                    strX = "X=" + X_c;
                    strY = "Y=" + Y_c;
                }
            }
        }

        /// <summary>
        /// A convenience overload that calls the full version and discards the display colour and
        /// the saturation flag.
        /// </summary>
        public void GetValueString(int X_c, int Y_c, bool quantMode, out string valueString)
        {
            bool satFlag;
            System.Drawing.Color color;
            this.GetValueString(X_c, Y_c, quantMode, out valueString, out color, out satFlag);
        }

        /// <summary>
        /// Builds the text for the value under image position (X_c, Y_c) and returns the colour
        /// that pixel is displayed with. satFlag is set when any read channel sits at the extreme
        /// of its data type.
        /// </summary>
        public void GetValueString(int X_c, int Y_c, bool quantMode, out string valueString, out System.Drawing.Color color, out bool satFlag)
        {
            satFlag = false;
            // A position outside the image gives an empty string and the system control colour,
            // and the flag stays false.
            if (X_c < 0 || Y_c < 0 || X_c >= this.Width || Y_c >= this.Height)
            {
                valueString = "";
                color = System.Drawing.SystemColors.Control;
                return;
            }
            int color_r;
            // In class mode, channel 0's value is mapped through ViewLUT (offset by MinDNOffset)
            // to a class index. The text shows that class's description plus the physical value.
            // Saturation is not checked in this mode.
            if (Enhance.IsClassMode)
            {
                //クラス分類モード...最大輝度値を表示
                color_r = this.GetPixel(0, X_c, Y_c);
                valueString = Enhance.GetClassDescription(this.ViewLUT[0, this.MinDNOffset + color_r]) + " (" + this.FileInfo.GetPhysicalValueFromDnAsString(0, color_r, quantMode, true, true) + ")";
                color = this.Palette.Colors[this.ViewLUT[0, this.MinDNOffset + color_r]];
                return;
            }

            if (Channel == 1)
            {
                color_r = this.GetPixel(0, X_c, Y_c);
                valueString = this.FileInfo.GetPhysicalValueFromDnAsString(0, color_r, quantMode, true, true);
                // Slope is added only for an elevation band with quantMode on and map information
                // present. Because the saturation check below is an else-if, it is skipped
                // whenever this condition holds.
                if (this.FileInfo.IsElevation(0) && quantMode && this.MapInfo != null)
                {
                    // Central differences need neighbours on both sides, so slope is computed only
                    // away from the image border.
                    if (X_c > 0 && Y_c > 0 && X_c < this.Width - 2 && Y_c < this.Height - 2)
                    {
                        float d2x = this.MapInfo.CoarseSpacingInMeters;
                        // Central difference over two pixels, using CoarseSpacingInMeters as the
                        // spacing. For example, if the right and left neighbours differ by 20 and
                        // the spacing is 10 m, then tanx = 20 / 20 = 1.
                        float tanx = (this.GetPixel(0, X_c + 1, Y_c) - this.GetPixel(0, X_c - 1, Y_c)) / (2.0f * d2x);  //単位はDN/m
                        float tany = (this.GetPixel(0, X_c, Y_c + 1) - this.GetPixel(0, X_c, Y_c - 1)) / (2.0f * d2x);
                        // Slope angle is atan of the gradient magnitude. With tanx = 1 and tany =
                        // 0 this is atan(1) = 45 degrees, shown to one decimal place.
                        float slopeDeg = (float)Numeric.RadianToDegree(Math.Abs(Math.Atan(Math.Sqrt(tanx * tanx + tany * tany))));
                        valueString += " 傾斜" + slopeDeg.ToString("F1") + "度";
                    }
                }
                else if ((this.DataType == OSGeo.GDAL.DataType.GDT_Byte && color_r == 0) || (this.DataType == OSGeo.GDAL.DataType.GDT_UInt16 && color_r == 0) || ((this.DataType == OSGeo.GDAL.DataType.GDT_Int16 && color_r == -32768) || ((this.DataType == OSGeo.GDAL.DataType.GDT_Byte && color_r == 255) || (this.DataType == OSGeo.GDAL.DataType.GDT_UInt16 && color_r == 65535) || (this.DataType == OSGeo.GDAL.DataType.GDT_Int16 && color_r == 32767))))
                {
                    // The value equals its type's minimum or maximum (0 or 255, 0 or 65535, -32768
                    // or 32767), so it is marked as possibly saturated.
                    valueString += "(!)";
                    satFlag = true;
                }
                try
                {
                    // Any exception from the LUT or palette lookup, for example an index outside
                    // the table, falls back to black instead of propagating.
                    color = this.Palette.Colors[this.ViewLUT[0, MinDNOffset + color_r]];
                }
                catch
                {
                    color = System.Drawing.Color.Black;
                }
            }
            else
            {
                // c holds the first three channels' DNs for the colour swatch. Entries for
                // channels that don't exist stay 0.
                int[] c = new int[3];
                valueString = "";
                for (int ich = 0; ich < this.Channel; ich++)  //単数も複数も可
                {
                    // Channels 0 to 2 get R, G and B prefixes. Later channels get no prefix or
                    // separator, and their values are appended directly.
                    valueString += (ich == 0 ? "R " : (ich == 1 ? ", G " : (ich == 2 ? ", B " : "")));
                    color_r = this.GetPixel(ich, X_c, Y_c);
                    // Only the first three channels fit in c. Further channels still add text and
                    // may set satFlag.
                    if (ich < 3) c[ich] = color_r;
                    valueString += this.FileInfo.GetPhysicalValueFromDnAsString(ich, color_r, quantMode, false, true);
                    if ((this.DataType == OSGeo.GDAL.DataType.GDT_Byte && color_r == 0) || (this.DataType == OSGeo.GDAL.DataType.GDT_UInt16 && color_r == 0) || ((this.DataType == OSGeo.GDAL.DataType.GDT_Int16 && color_r == -32768) || ((this.DataType == OSGeo.GDAL.DataType.GDT_Byte && color_r == 255) || (this.DataType == OSGeo.GDAL.DataType.GDT_UInt16 && color_r == 65535) || (this.DataType == OSGeo.GDAL.DataType.GDT_Int16 && color_r == 32767))))
                    {
                        valueString += "!";
                        satFlag = true;
                    }
                }
                // The swatch reproduces the on-screen colour by sending each stored DN through its
                // own LUT row, with MinDNOffset added as the index shift.
                color = System.Drawing.Color.FromArgb(this.ViewLUT[0, MinDNOffset + c[0]], this.ViewLUT[1, MinDNOffset + c[1]], this.ViewLUT[2, MinDNOffset + c[2]]);
            }
        }

        /// <summary>
        /// Builds the multi-line summary shown to the user. It covers the file and band
        /// descriptions, saved, working and source files, unsaved state, data type, channel count
        /// and size. It then adds map details when MapInfo exists, the load engine for each
        /// channel, the colour mode, memory-saving settings and the version recorded in the first
        /// channel's loader.
        /// </summary>
        public string GetInformation()
        {
            // Sections are a heading line followed by content, separated by blank lines
            // (\r\n\r\n). LastSavedFile is null-checked before joining, and "なし（未保存）" (none,
            // unsaved) is shown in its place.
            string d = "ファイル情報:\r\n" + this.GetGeneralTitle() + "\r\n\r\nバンド情報:\r\n" + getInformation_stringJoin(FileInfo.各バンドの説明) +
                       "\r\n\r\n最後に保存したファイル:\r\n" + (this.LastSavedFile == null ? "なし（未保存）" : getInformation_stringJoin(this.LastSavedFile)) +
                       "\r\n\r\n現在の作業用ファイル:\r\n" + getInformation_stringJoin(this.CurrentFile) + "\r\n\r\n元データのファイル:\r\n" + getInformation_stringJoin(FileInfo.元データ) +
                       "\r\n\r\n変更有り（要保存）:\r\n" + (this.Changed ? "はい" : "いいえ") + "\r\n\r\n画像種類:\r\n" +
                       (this.DataType == OSGeo.GDAL.DataType.GDT_Byte ? "8bit " : (this.DataType == OSGeo.GDAL.DataType.GDT_UInt16 ? "符号無し16bit " : "符号あり16bit ")) + "\r\n\r\nチャンネル数:\r\n" + this.Channel +
                       "\r\n\r\n画像のサイズ:\r\nX = " + this.Width + ", Y = " + this.Height;
            // GeoTransform[0] and [3] are printed as the image origin. All six coefficients are
            // also printed in two rows as the projection matrix.
            if (this.MapInfo != null)
            {
                d += "\r\n\r\n地図座標系情報(Wkt):\r\n" + this.MapInfo.Projection + "\r\n\r\n単位:\r\n" + this.MapInfo.Unit + "\r\n\r\n画像の座標:\r\nX = " + this.MapInfo.GeoTransform[0].ToString("0.######") + ", Y = " + this.MapInfo.GeoTransform[3].ToString("0.######") +
                     "\r\n\r\n画像のピクセルスペーシング:\r\nX = " + this.MapInfo.SpacingX + ", Y = " + this.MapInfo.SpacingY + "\r\n\r\n画像のピクセルスペーシング（メートルに換算した代表値）:\r\n" + this.MapInfo.CoarseSpacingInMeters
                    + "\r\n\r\n回転角:\r\n" + this.MapInfo.Rotation.ToString() + "degrees\r\n\r\n投影行列:\r\n" + this.MapInfo.GeoTransform[0] + " " + this.MapInfo.GeoTransform[1] + " " + this.MapInfo.GeoTransform[2] + "\r\n" + this.MapInfo.GeoTransform[3] + " " + this.MapInfo.GeoTransform[4] + " " +
                     this.MapInfo.GeoTransform[5] + "\r\n\r\n距離・面積計算の基準となる半径（球を仮定）:\r\n" + this.MapInfo.Re + "m";
            }
            d += "\r\n\r\nファイル読み込みエンジン:";
            // One line per channel, naming the loader engine in loadHandler[ich].
            for (int ich = 0; ich < this.Channel; ich++)
            {
                d += "\r\nch#" + ich + ": " + this.loadHandler[ich].EngineByString;
            }
            // When interleaving is on, the text also gives the block count used for processing and
            // the display decimation factor.
            d += "\r\n\r\nカラーモード:\r\n" + (this.Channel == 1 ? "白黒/カラーパレット" : "RGBカラー") + "\r\n\r\nメモリ節約モード(自動制御):\r\n" +
                      (!this.Interleaved ? "OFF" : "ON (画像処理時の分割数:" + this.processBlockNumber + " 高縮尺時の表示間引き数:" + this.interleaveMode + ")");

            // Only loadHandler[0] is used for the version line.
            d += "\r\n\r\nこのファイルが作成されたEISEIのバージョン:\r\n" + this.loadHandler[0].EiseiVersionString;
            return d;
        }

        /// <summary>
        /// Formats a list of per-band strings. A single entry is returned as is, two entries are
        /// numbered 0 and 1, and three or more entries are labelled R, G, B followed by 1-based
        /// numbers.
        /// </summary>
        string getInformation_stringJoin(string[] s)
        {
            // An empty array gives an empty string.
            if (s.Length == 0) return "";
            if (s.Length == 1) return s[0];
            // Two entries are numbered from 0, unlike the 1-based numbering used after B for
            // longer lists.
            if (s.Length == 2) return "0 " + s[0] + "\r\n1 " + s[1];
            {
                // With four entries the result is "R a", "G b", "B c", "4 d" on separate lines.
                // The loop starts at index 3 and prints i + 1.
                string e = "R " + s[0] + "\r\nG " + s[1] + "\r\nB " + s[2];  //0, 1, 2...No.1, 2, 3...
                for (int i = 3; i < s.Length; i++)
                {
                    e += "\r\n" + (i + 1) + " " + s[i];
                }
                return e;
            }
        }

        /// <summary>
        /// Returns the title line: the file description, then the working file's name in
        /// parentheses when there is exactly one and it is not a temporary file, then "[未保存]"
        /// (unsaved) when there are changes.
        /// </summary>
        public String GetGeneralTitle()
        {
            // With several working files no single name is meaningful, so only the description and
            // the unsaved marker are returned.
            if (CurrentFile.Length == 1)
            {
                return FileInfo.FileDescription + (TemporaryFile.IsTmpFile(CurrentFile[0]) ? "" : " (" + Numeric.GetSafeFileName(CurrentFile[0]) + ")") + (Changed ? "[未保存]" : "");
            }
            else
            {
                return FileInfo.FileDescription + (Changed ? "[未保存]" : "");
            }
        }

        /// <summary>
        /// Returns band ch's description plus a file name. The name is the single working file when
        /// there is one, otherwise the file at index ch. The temporary-file test always checks
        /// CurrentFile[0].
        /// </summary>
        public String GetChannelTitle(int ch)
        {
            //全てのバンドの代表ファイル名は、CurrentFile[0]
            return FileInfo.各バンドの説明[ch] + (TemporaryFile.IsTmpFile(CurrentFile[0]) ? "" : " (" + Numeric.GetSafeFileName(CurrentFile.Length == 1 ? CurrentFile[0] : CurrentFile[ch]) + ")");
        }
    }
}
