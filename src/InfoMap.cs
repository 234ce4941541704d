/*
 * InfoMap holds a raster's georeferencing: a WKT projection string and a six-coefficient GDAL
 * geotransform, from which MakeMapInfo derives the rest of the state. That state is the forward
 * and inverse OGR transforms to the shared WGS84 latitude/longitude reference, the inverse
 * geotransform, spacing, rotation, origin and a mean earth radius; every constructor ends by
 * calling it. Pixel to lat/lon conversion runs through the geotransform and then a
 * CoordinateTransformation, and GetXY runs the reverse path through geoTransformInv. Distances use
 * the haversine formula on Re, and polygon areas sum signed spherical-triangle excesses.
 * ProjectionParameter turns a preset coordinate/datum choice into WKT for building new maps.
 */
using System;
using OSGeo.OSR;
using OSGeo.GDAL;

namespace Eisei
{
    //---------------------------------------------------------------
    //
    // class InfoMap
    //  지도의 위치 정보 (투영법과 geotransform)
    //
    //  projection 정보: 좌표계, 평면직각좌표계 번호
    //  map 정보: geotransform, 간격, 회전량, 원점
    //
    //---------------------------------------------------------------
    public class InfoMap
    {
        /// <summary>
        /// WKT text that MakeMapInfo parses into a SpatialReference; Dispose sets it to null, and
        /// IsDisposed reads that.
        /// </summary>
        public string Projection { get; private set; }        // 투영법, 좌표계
        /// <summary>
        /// A pixel (x, y) maps to X = [0] + x*[1] + y*[2] and Y = [3] + x*[4] + y*[5]; MakeMapInfo
        /// reads all six entries, so the array must have length 6.
        /// </summary>
        public double[] GeoTransform { get; private set; }    // MapX/Y -> X/Y
        /// <summary>
        /// Computed as the length of the column vector ([1], [4]), so it stays positive under
        /// rotation; [1]=30, [4]=0 gives 30.
        /// </summary>
        public double SpacingX { get; private set; }          // X방향 간격
        public double SpacingY { get; private set; }          // Y방향 간격
        /// <summary>
        /// Taken from the first UNIT attribute and normalised by correctUnitSpelling;
        /// CoarseSpacingInMeters compares it against "meter".
        /// </summary>
        public string Unit { get; private set; }              // 간격 단위
        /// <summary>
        /// Degrees, computed as atan2([4], [1]); zero for a north-up grid.
        /// </summary>
        public double Rotation { get; private set; }          // 회전량
        public double LocationX { get; private set; }          // 원점
        public double LocationY { get; private set; }          // 원점
        /// <summary>
        /// Holds the converted origin corner, or double.MinValue in both fields when the conversion
        /// throws.
        /// </summary>
        public LatLon LocationLatLon { get; private set; }   // 원점 (경위도)
        /// <summary>
        /// Mean of the semi-major and semi-minor axes, used as the sphere radius for distances and
        /// areas.
        /// </summary>
        public double Re { get; private set; }                // 지구 반경

        /// <summary>
        /// Affine inverse of GeoTransform that maps projected X/Y back to fractional pixel
        /// coordinates; built in MakeMapInfo and read only by GetXY.
        /// </summary>
        private double[] geoTransformInv;                   // MapX/Y -> X/Y의 역변환
        /// <summary>
        /// Projection-to-latlon direction; created in MakeMapInfo and released in Dispose.
        /// </summary>
        private CoordinateTransformation transformSrcToLatlon;     // 변환
        /// <summary>
        /// Latlon-to-projection direction, used by GetXY and GetMapCoordinate.
        /// </summary>
        private CoordinateTransformation transformLatlonToSrc;     // 변환
        private double Re2;                 // Re의 제곱 (계산 최적화용)
        /// <summary>
        /// Scratch buffer [x or lon, y or lat] that TransformPoint fills in place; each conversion
        /// method overwrites it, so its contents only mean something right after a call.
        /// </summary>
        private double[] tmp_xy = new double[2];

        //
        // projection 타입
        //
        public enum Coordinate
        {
            // 이 외에도 추가하고 싶으면 InfoMap::ToWktString() 참조할 것
            unknown,
            /// <summary>
            /// ToWktString adds no projection for this value, so the result is the bare geographic
            /// CS.
            /// </summary>
            latlon,
            /// <summary>
            /// Zone 1 to 60 selects a northern zone, 61 to 120 the southern zone numbered Zone-60,
            /// and 0 picks the zone from CenterLatLon.
            /// </summary>
            utm,
            /// <summary>
            /// Zone 0 to 18 indexes the origin tables in ToWktString; any other zone makes it
            /// throw.
            /// </summary>
            japan,
            /// <summary>
            /// Built with origin 0,0, scale 1 and no false easting or northing.
            /// </summary>
            mercator,
            /// <summary>
            /// Built with fixed parameters in ToWktString.
            /// </summary>
            geos,
        }
        /// <summary>
        /// Chooses the ellipsoid in ToWktString; unknown makes it throw.
        /// </summary>
        public enum Datum
        {
            // 이 외에도 추가하고 싶으면 InfoMap::ToWktString() 참조할 것
            unknown,
            wgs84,
            jgd2000,
            tokyo,
        }

        //
        // projection 파라메터
        //
        public class ProjectionParameter
        {
            /// <summary>
            /// Display label; ToString returns it, so string conversion shows this text.
            /// </summary>
            public string Name;
            public Coordinate Coordinate;
            public Datum Datum;
            /// <summary>
            /// Its meaning depends on Coordinate; see the enum values above.
            /// </summary>
            public int Zone;            // 필요 없는 것은 0이나 null로 초기화할 것
            /// <summary>
            /// Read only for utm with Zone 0; it must be non-null in that case.
            /// </summary>
            public LatLon CenterLatLon;

            public override string ToString()
            {
                return Name;
            }

            /// <summary>
            /// First sets the geographic CS from Datum, then adds a projection from Coordinate,
            /// then exports WKT. Unsupported combinations fall through to the last else and throw,
            /// e.g. utm with Zone 121 or japan with Zone 19.
            /// </summary>
            public string ToWktString()
            {
                if (Coordinate == Coordinate.unknown || Datum == Datum.unknown)
                    throw new Exception("ProjectionParameter: Coordinate and Datum are required");

                // Starts empty and is filled by the SetGeogCS and projection calls below.
                SpatialReference sr = new SpatialReference(null);
                // Each call passes the semi-major axis, the inverse flattening, the Greenwich
                // prime meridian and the degree unit expressed in radians.
                if (Datum == Datum.wgs84)
                    sr.SetGeogCS("WGS 84", "WGS_1984", "WGS 84",
                                 6378137, 298.257223563,
                                 "Greenwich", 0, "degree", 0.0174532925199433);
                else if (Datum == Datum.jgd2000)
                    sr.SetGeogCS("JGD2000", "Japanese_Geodetic_Datum_2000", "GRS 1980",
                                 6378137, 298.2572221010002,
                                 "Greenwich", 0, "degree", 0.0174532925199433);
                else if (Datum == Datum.tokyo)
                    sr.SetGeogCS("Tokyo", "Tokyo", "Bessel 1841",
                                 6377397.155, 299.15281280,
                                 "Greenwich", 0, "degree", 0.0174532925199433);
                else
                    throw new Exception("ProjectionParameter: Invalid datum");

                // The second SetUTM argument is the north flag, so Zone 61 becomes SetUTM(1, 0), a
                // southern zone.
                if (Coordinate == Coordinate.utm && Zone >= 1 && Zone <= 60)
                    sr.SetUTM(Zone, 1);
                else if (Coordinate == Coordinate.utm && Zone >= 61 && Zone <= 120)
                    sr.SetUTM(Zone - 60, 0);
                else if (Coordinate == Coordinate.utm && Zone == 0)
                {
                    // Automatic zone choice needs a centre point.
                    if (CenterLatLon == null)
                        throw new Exception("ProjectionParameter: CenterLatLon not specified");
                    int zone;
                    bool north;
                    // Example: lat 35.6, lon 139.7 gives zone 54, north.
                    autoZone(CenterLatLon.Lat, CenterLatLon.Lon, out zone, out north);
                    sr.SetUTM(zone, north ? 1 : 0);
                }
                else if (Coordinate == Coordinate.japan && Zone >= 0 && Zone <= 18)
                {
                    // Two parallel 19-entry tables indexed by Zone, giving the origin latitude and
                    // longitude for the transverse Mercator set below.
                    double[] Lat = new double[] {
                        33.0, 33.0, 36.0, 33.0, 36.0, 36.0, 36.0,
                        36.0, 36.0, 40.0, 44.0, 44.0, 44.0, 26.0,
                        26.0, 26.0, 26.0, 20.0, 26.0 };
                    double[] Lon = new double[] {
                        129.50, 131.00, 132.16666666666667,
                        133.50, 134.33333333333333, 136.00, 137.16666666666667,
                        138.50, 139.83333333333333, 140.83333333333333,
                        140.25, 142.25, 144.25, 142.00, 127.50, 124.00,
                        131.00, 136.00, 154.00 };
                    // Arguments are origin latitude, origin longitude, scale 0.9999, then zero
                    // false easting and northing.
                    sr.SetTM(Lat[Zone], Lon[Zone], 0.9999, 0.0, 0.0);
                }
                else if (Coordinate == Coordinate.latlon)
                {
                    // do nothing
                }
                else if (Coordinate == Coordinate.mercator)
                    sr.SetMercator(0.0, 0.0, 1.0, 0.0, 0.0);

                else if (Coordinate == Coordinate.geos)
                    sr.SetGEOS(140.7, 35785863, 0, 0);
                else
                    throw new Exception("ProjectionParameter: Invalid Coordinate");
                // The WKT is exported before Dispose releases the native SpatialReference.
                string wkt;
                sr.ExportToWkt(out wkt);
                sr.Dispose();
                return wkt;
            }

            /// <summary>
            /// Uses 6-degree bands counted from -180: lon 139.7 gives floor(319.7/6)+1 = 54. The
            /// listed latitude and longitude ranges override the band number with the exceptional
            /// zones 32, 31, 33, 35 and 37.
            /// </summary>
            private void autoZone(double lat, double lon, out int zone, out bool north)
            {
                // [ref] https://en.wikipedia.org/wiki/Universal_Transverse_Mercator_coordinate_system

                zone = (int)Math.Floor((lon + 180) / 6) + 1;
                if (lat >= 56 && lat < 64 && lon >= 3 && lon < 12)
                    zone = 32;
                else if (lat >= 72 && lat < 84)
                {
                    if (lon >= 0 && lon < 9)
                        zone = 31;
                    else if (lon >= 9 && lon < 21)
                        zone = 33;
                    else if (lon >= 21 && lon < 33)
                        zone = 35;
                    else if (lon >= 33 && lon < 42)
                        zone = 37;
                }
                // The equator (lat 0) counts as north.
                north = lat >= 0;
            }
        }
        /// <summary>
        /// Preset list. No entry sets Zone, so the utm presets pick their zone from CenterLatLon
        /// and the japan presets use table index 0 until Zone is set. The entries are shared static
        /// objects, so changing a field affects every user.
        /// </summary>
        public readonly static ProjectionParameter[] Projections
            = {
                new ProjectionParameter {
                    Name = "緯度経度/WGS84",
                    Coordinate = Coordinate.latlon,
                    Datum = Datum.wgs84,
                },
                new ProjectionParameter {
                    Name = "緯度経度/JGD2000",
                    Coordinate = Coordinate.latlon,
                    Datum = Datum.jgd2000,
                },
                new ProjectionParameter {
                    Name = "緯度経度/Tokyo Bessel",
                    Coordinate = Coordinate.latlon,
                    Datum = Datum.tokyo,
                },
                new ProjectionParameter {
                    Name = "UTM/WGS84",
                    Coordinate = Coordinate.utm,
                    Datum = Datum.wgs84,
                },
                new ProjectionParameter {
                    Name = "UTM/JGD2000",
                    Coordinate = Coordinate.utm,
                    Datum = Datum.jgd2000,
                },
                 new ProjectionParameter {
                    Name = "平面直角座標系/JGD2000",
                    Coordinate = Coordinate.japan,
                    Datum = Datum.jgd2000,
                },
                new ProjectionParameter {
                    Name = "平面直角座標系/Tokyo Bessel",
                    Coordinate = Coordinate.japan,
                    Datum = Datum.tokyo,
                },
                new ProjectionParameter {
                    Name = "メルカトル図法/WGS84",
                    Coordinate = Coordinate.mercator,
                    Datum = Datum.wgs84,
                }
            };
        /// <summary>
        /// The same object as Projections[0], the WGS84 lat/lon preset.
        /// </summary>
        public readonly static ProjectionParameter ProjectionBasicLatLon = Projections[0];

        /// <summary>
        /// Shared lat/lon reference that is the target or source of every transform in this class;
        /// Dispose never releases it.
        /// </summary>
        private readonly static SpatialReference latlon = new SpatialReference(
            "GEOGCS[\"WGS 84\",DATUM[\"WGS_1984\",SPHEROID[\"WGS 84\",6378137,298.257223563,AUTHORITY[\"EPSG\",7030]],TOWGS84[0,0,0,0,0,0,0],AUTHORITY[\"EPSG\",6326]],PRIMEM[\"Greenwich\",0,AUTHORITY[\"EPSG\",8901]],UNIT[\"DMSH\",0.0174532925199433,AUTHORITY[\"EPSG\",9108]],AXIS[\"Lat\",NORTH],AXIS[\"Long\",EAST],AUTHORITY[\"EPSG\",4326]]");


        //
        // constructor/destructor
        //
        public InfoMap(string projection, double[] geoTransform)
        {
            if (projection == null && projection == "")
                throw new Exception("MapInfo: WKT string invalid");
            // Exactly six coefficients are needed; the array is cloned so later changes by the
            // caller do not alter this map.
            if (geoTransform == null || geoTransform.Length != 6)
                throw new Exception("MapInfo: geoTransform invalid");

            this.Projection = projection;
            this.GeoTransform = (double[])geoTransform.Clone();
            // Must run after Projection and GeoTransform are both assigned, because it reads them.
            MakeMapInfo();
        }

        /// <summary>
        /// Finds the geotransform and size that GDAL's automatic warp would give a refWidth x
        /// refHeight raster georeferenced like reference once reprojected to projection. The sizes
        /// come back through outWidth and outHeight.
        /// </summary>
        public InfoMap(string projection, InfoMap reference,
                       int refWidth, int refHeight, out int outWidth, out int outHeight)
        {
            if (projection == null && projection == "")
                throw new Exception("MapInfo: WKT string invalid");
            this.Projection = projection;

            string tmp = TemporaryFile.GetNewTemporaryFileName();
            try
            {
                // Takes the first registered GDAL driver to hold a dataset that carries only
                // georeferencing.
                Driver memDriver = Gdal.GetDriver(0);
                // One band with no pixel data written; only its projection and geotransform matter
                // to the warp.
                Dataset memDataset = memDriver.Create(tmp, refWidth, refHeight, 1, DataType.GDT_Unknown, null);
                memDataset.SetProjection(reference.Projection);
                memDataset.SetGeoTransform(reference.GeoTransform);
                // Only the output grid is read from the VRT; the resampling choice has no effect
                // on it, and 1.0 is the allowed approximation error.
                Dataset vrt = Gdal.AutoCreateWarpedVRT(memDataset, reference.Projection, this.Projection,
                                                       ResampleAlg.GRA_Average, 1.0);
                this.GeoTransform = new double[6];
                vrt.GetGeoTransform(this.GeoTransform);
                outWidth = vrt.RasterXSize;
                outHeight = vrt.RasterYSize;
                vrt.Dispose();
                memDataset.Dispose();
                memDriver.Dispose();
            }
            catch (Exception ex)
            {
                // Any GDAL failure is rethrown with an "InfoMap:" prefix, and the out sizes are
                // then never returned.
                throw new Exception("InfoMap:" + ex.Message);
            }
            finally
            {
                // Runs on success and on failure, so the temporary name is always cleaned up.
                TemporaryFile.RemoveIfTmpFile(tmp);
            }

            // Placed outside the try, so its exceptions are not prefixed.
            MakeMapInfo();
        }

        // Only for factory method
        public InfoMap(InfoMap src, int originX = 0, int originY = 0,
                       double spacingX = 0, double spacingY = 0, bool factor = false)
        {
            if (this.Projection == null && this.Projection == "")
                throw new Exception("InfoMap: WKT string cannot be copied");

            // Copies the source WKT and a clone of its coefficients, so changes here never reach
            // src.
            this.Projection = src.Projection;

            this.GeoTransform = (double[])src.GeoTransform.Clone();
            // Moves the origin to the map coordinate of src pixel (originX, originY): [0]=1000,
            // [1]=30, [2]=0 with originX=10 gives 1300. The shift uses the old spacing, so offsets
            // are in src pixels.
            GeoTransform[0] += originX * GeoTransform[1] + originY * GeoTransform[2];
            GeoTransform[3] += originX * GeoTransform[4] + originY * GeoTransform[5];
            // Rescaling happens only when both spacings are positive. When factor is false they
            // are absolute sizes turned into ratios (src 30, new 60 gives 2); when true they are
            // used directly as multipliers.
            if (spacingX > 0.0 && spacingY > 0.0)
            {
                if (!factor)
                {
                    spacingX /= src.SpacingX;
                    spacingY /= src.SpacingY;
                }
                // The column coefficients [1] and [4] are scaled by X and the row coefficients [2]
                // and [5] by Y, so the rotation is kept.
                GeoTransform[1] *= spacingX;
                GeoTransform[4] *= spacingX;
                GeoTransform[2] *= spacingY;
                GeoTransform[5] *= spacingY;
            }

            MakeMapInfo();
        }

        /// <summary>
        /// The finalizer calls the same cleanup as the public Dispose.
        /// </summary>
        ~InfoMap()
        {
            Dispose();
        }

        /// <summary>
        /// Releases both native transforms and nulls Projection and GeoTransform; conversion
        /// methods read GeoTransform, so they cannot be used afterwards.
        /// </summary>
        public void Dispose()
        {
            if (transformSrcToLatlon != null)
                transformSrcToLatlon.Dispose();
            if (transformLatlonToSrc != null)
                transformLatlonToSrc.Dispose();

            this.Projection = null;
            this.GeoTransform = null;
        }

        /// <summary>
        /// True only when both fields are null, which Dispose sets together.
        /// </summary>
        public bool IsDisposed
        {
            get
            {
                return this.Projection == null &&
                       this.GeoTransform == null;
            }
        }

        /// <summary>
        /// Builds coefficients from an origin, a resolution and a rotation in degrees. With rot 0
        /// the result is [locX, resX, 0, locY, 0, -resY], a north-up grid whose Y falls downward.
        /// centerOfPixel moves the origin by half a resolution: locX 100, resX 10 gives 95.
        /// </summary>
        public static double[] createGeoTransform(
            double locX, double locY, double resX, double resY,
            double rot, bool centerOfPixel = false)
        {
            // return geotransform
            double[] GeoTransform = new double[6];
            if (centerOfPixel)
            {
                GeoTransform[0] = locX - (double)resX / 2.0;
                GeoTransform[3] = locY - (double)resY / 2.0;
            }
            else
            {
                GeoTransform[0] = locX;
                GeoTransform[3] = locY;
            }
            double cos = Math.Cos(Numeric.DegreeToRadian(rot));
            double sin = Math.Sin(Numeric.DegreeToRadian(rot));
            GeoTransform[1] = resX * cos;
            // With rot 90, cos is 0 and sin is 1, so [1]=0, [4]=-resX, [2]=-resY and [5]=0.
            GeoTransform[2] = -resY * sin;
            GeoTransform[4] = -resX * sin;
            GeoTransform[5] = -resY * cos;
            return GeoTransform;
        }

        /// <summary>
        /// Converts the lat/lon origin into projection coordinates, then delegates to the overload
        /// above.
        /// </summary>
        public static double[] createGeoTransform(
            string projection, double lat, double lon,
            double resX, double resY, double rot,
            bool centerOfPixel = false)
        {
            SpatialReference sr = new SpatialReference(projection);
            CoordinateTransformation transformSrcToLatlon
                = new CoordinateTransformation(latlon, new SpatialReference(projection));
            double[] tmp_xy = new double[2];
            // Coordinates are passed in (lon, lat) order, as x and y, the same order every
            // TransformPoint call in this class uses.
            transformSrcToLatlon.TransformPoint(tmp_xy, lon, lat, 0);
            return createGeoTransform(tmp_xy[0], tmp_xy[1], resX, resY, rot, centerOfPixel);
        }

        /// <summary>
        /// Recomputes all derived state from Projection and GeoTransform, and each constructor
        /// calls it last.
        /// </summary>
        public void MakeMapInfo()
        {
            // make projection transform table
            SpatialReference spatref = new SpatialReference(Projection);
            // Both directions are built once here, so per-point conversions only call
            // TransformPoint.
            transformSrcToLatlon = new CoordinateTransformation(spatref, latlon);
            transformLatlonToSrc = new CoordinateTransformation(latlon, spatref);

            // make the unit of spatial reference
            // spatref.GetAttrValue("PROJCS|UNIT")という関数の仕様が変わったのでこちらに変更
            Unit = correctUnitSpelling(spatref.GetAttrValue("UNIT", 0));

            // For WGS84 this gives (6378137 + 6356752.3)/2, about 6367445; Re2 is cached because
            // GetAreaOfPolygon multiplies by it.
            Re = (spatref.GetSemiMajor() + spatref.GetSemiMinor()) / 2.0;
            Re2 = Re * Re;
            spatref.Dispose();

            // make geo transform inverse
            double divisor = 1 / (GeoTransform[2] * GeoTransform[4] - GeoTransform[1] * GeoTransform[5]);

            // divisor is the negated reciprocal of the determinant [1][5]-[2][4], which gives the
            // usual 2x2 inverse. North-up 30-unit pixels at (1000, 5000) give divisor 1/900,
            // inv[1]=1/30, inv[5]=-1/30, inv[0]=-33.33 and inv[3]=166.67, so (1000, 5000) maps
            // back to pixel (0, 0). A zero determinant makes divisor infinite.
            geoTransformInv = new double[6];
            geoTransformInv[0]
                = (GeoTransform[0] * GeoTransform[5] - GeoTransform[2] * GeoTransform[3]) * divisor;
            geoTransformInv[1] = -GeoTransform[5] * divisor;
            geoTransformInv[2] = GeoTransform[2] * divisor;
            geoTransformInv[3]
                = (GeoTransform[1] * GeoTransform[3] - GeoTransform[0] * GeoTransform[4]) * divisor;
            geoTransformInv[4] = GeoTransform[4] * divisor;
            geoTransformInv[5] = -GeoTransform[1] * divisor;

            // make the spacing information
            SpacingX = Numeric.Norm(GeoTransform[1], GeoTransform[4]);
            // Length of the row vector ([2], [5]); [5]=-30 gives 30.
            SpacingY = Numeric.Norm(GeoTransform[2], GeoTransform[5]);
            // [1]=0 with [4]=-30 gives -90 degrees.
            Rotation = Numeric.RadianToDegree(Math.Atan2(GeoTransform[4], GeoTransform[1]));

            // make the start point information
            LocationX = tmp_xy[0] = GeoTransform[0];
            LocationY = tmp_xy[1] = GeoTransform[3];
            // If the origin cannot be converted, both values become double.MinValue instead of
            // throwing.
            try
            {
                transformSrcToLatlon.TransformPoint(tmp_xy);
            }
            catch
            {
                tmp_xy[0] = tmp_xy[1] = double.MinValue;
            }
            // LatLon takes (lat, lon), so index 1 goes first.
            LocationLatLon = new LatLon(tmp_xy[1], tmp_xy[0]);
        }

        /// <summary>
        /// Compares the six coefficients for exact equality; by default the WKT is ignored, so the
        /// same grid in different projections counts as equal. A null target gives false.
        /// </summary>
        public bool EqualsTo(InfoMap target, bool omitCheckWktString = true)
        {
            if (target == null) return false;

            if (!omitCheckWktString && target.Projection != Projection)
                return false;

            if (target.GeoTransform[0] != GeoTransform[0]) return false;
            if (target.GeoTransform[1] != GeoTransform[1]) return false;
            if (target.GeoTransform[2] != GeoTransform[2]) return false;
            if (target.GeoTransform[3] != GeoTransform[3]) return false;
            if (target.GeoTransform[4] != GeoTransform[4]) return false;
            return (target.GeoTransform[5] == GeoTransform[5]);
        }

        /// <summary>
        /// Folds the spellings listed below to lower-case "meter" and "degree"; any other value is
        /// returned unchanged.
        /// </summary>
        private string correctUnitSpelling(string unit)
        {
            // 単位の表記ゆれの修正
            switch (unit)
            {
                case "metre":
                case "Metre":
                case "Meter":
                    return "meter";
                case "Degree":
                    return "degree";
                default:
                    return unit;
            }
        }

        // ------------
        // for projection transform
        //
        public bool GetLatLon(int x, int y, out double lat, out double lon)
        {
            // The 0.5 offsets sample the pixel centre: x=0 with [0]=1000 and [1]=30 gives 1015.
            tmp_xy[0] = GeoTransform[0] + (0.5 + x) * GeoTransform[1] 
                                        + (0.5 + y) * GeoTransform[2];
            tmp_xy[1] = GeoTransform[3] + (0.5 + x) * GeoTransform[4] 
                                        + (0.5 + y) * GeoTransform[5];

            // A failed conversion returns false with lat and lon set to 0.
            try
            {
                transformSrcToLatlon.TransformPoint(tmp_xy);
            }
            catch
            {
                lat = 0.0;
                lon = 0.0;
                return false;
            }
            lat = tmp_xy[1];
            lon = tmp_xy[0];
            return true;

        }

        /// <summary>
        /// Same centre-of-pixel conversion, but a failure is reported as LatLon(false) instead of
        /// false.
        /// </summary>
        public LatLon GetLatLon(int x, int y)
        {
            tmp_xy[0] = GeoTransform[0] + (0.5 + x) * GeoTransform[1]
                                        + (0.5 + y) * GeoTransform[2];
            tmp_xy[1] = GeoTransform[3] + (0.5 + x) * GeoTransform[4]
                                        + (0.5 + y) * GeoTransform[5];
            try
            {
                transformSrcToLatlon.TransformPoint(tmp_xy);
            }
            catch
            {
                return new LatLon(false);
            }
            return new LatLon(tmp_xy[1], tmp_xy[0]);
        }

        /// <summary>
        /// Takes the minimum and maximum over the centres of the four corner pixels only. A corner
        /// that fails to convert adds 0 to both the lat and lon comparisons.
        /// </summary>
        public void GetBoundingLatLon(int x0, int y0, int x1, int y1, out double LatMin,
                                       out double LonMin, out double LatMax, out double LonMax)
        {
            // (x0, y0) is top-left. (x1, y1) is bottom-right.
            double lat00, lon00, lat10, lon10, lat11, lon11, lat01, lon01;
            GetLatLon(x0, y0, out lat00, out lon00);
            GetLatLon(x1, y0, out lat10, out lon10);
            GetLatLon(x1, y1, out lat11, out lon11);
            GetLatLon(x0, y1, out lat01, out lon01);
            LatMin = Math.Min(Math.Min(lat00, lat10), Math.Min(lat11, lat01));
            LatMax = Math.Max(Math.Max(lat00, lat10), Math.Max(lat11, lat01));
            LonMin = Math.Min(Math.Min(lon00, lon10), Math.Min(lon11, lon01));
            LonMax = Math.Max(Math.Max(lon00, lon10), Math.Max(lon11, lon01));
        }

        /// <summary>
        /// Returns projected map coordinates, not pixel indices; on failure it returns false with
        /// zeros.
        /// </summary>
        public bool GetMapCoordinate(LatLon latlon, out double x, out double y)
        {
            tmp_xy[0] = latlon.Lon;
            tmp_xy[1] = latlon.Lat;
            try
            {
                transformLatlonToSrc.TransformPoint(tmp_xy);
            }
            catch
            {
                x = 0.0;
                y = 0.0;
                return false;
            }
            x = tmp_xy[0]; y = tmp_xy[1];
            return true;
        }

        /// <summary>
        /// For non-metre units this is the geometric mean of the ground distances across one pixel
        /// in x and in y, measured at the top-left pixel. Metre spacings 30 and 20 give sqrt(600),
        /// about 24.49.
        /// </summary>
        public float CoarseSpacingInMeters
        {
            get
            {
                if (Unit != "meter")
                    return (float)Math.Sqrt(getDistanceFromXY(0, 0, 1, 0) * getDistanceFromXY(0, 0, 0, 1));
                else if (SpacingX == SpacingY)
                    return (float)SpacingX;
                else
                    return (float)Math.Sqrt(SpacingX * SpacingY);
            }
        }

        /// <summary>
        /// Converts lat/lon to projected X/Y and then through geoTransformInv to pixel indices;
        /// returns false with zeros if the projection step throws.
        /// </summary>
        public bool GetXY(double lat, double lon, out int x, out int y)
        {


            tmp_xy[0] = lon;
            tmp_xy[1] = lat;
            try
            {
                transformLatlonToSrc.TransformPoint(tmp_xy);
            }
            catch
            {
                x = 0;
                y = 0;
                return false;
            }
            // The inverse transform yields fractional pixel coordinates; they are floored, so a
            // point inside pixel 3 gives 3 and a point inside pixel -1 gives -1.
            x = (int)Math.Floor(geoTransformInv[0] + tmp_xy[0] * geoTransformInv[1] + tmp_xy[1] * geoTransformInv[2]);
            y = (int)Math.Floor(geoTransformInv[3] + tmp_xy[0] * geoTransformInv[4] + tmp_xy[1] * geoTransformInv[5]);
            return true;

        }
        /// <summary>
        /// Unpacks the LatLon into the (lat, lon) overload.
        /// </summary>
        public bool GetXY(LatLon latlon, out int x, out int y)
        {
            return GetXY(latlon.Lat, latlon.Lon, out x, out y);
        }

        // ------------
        // mapinfo manipulator
        //
        public bool GetExtentFrom(InfoMap targetMapInfo, int targetWidth, int targetHeight,
                                  out int XMin, out int YMin, out int XMax, out int YMax)
        {
            // Maps the target's pixels (0,0), (W,0), (0,H) and (W,H) through lat/lon into this
            // map's pixel grid and returns their bounding box. Pixel W and H centres lie half a
            // pixel past the target's edge. The result is always true.
            int tmp_x0, tmp_y0, tmp_x1, tmp_y1, tmp_x2, tmp_y2, tmp_x3, tmp_y3;
            GetXY(targetMapInfo.GetLatLon(0, 0), out tmp_x0, out tmp_y0);
            GetXY(targetMapInfo.GetLatLon(targetWidth, 0), out tmp_x1, out tmp_y1);
            GetXY(targetMapInfo.GetLatLon(0, targetHeight), out tmp_x2, out tmp_y2);
            GetXY(targetMapInfo.GetLatLon(targetWidth, targetHeight), out tmp_x3, out tmp_y3);
            XMin = Math.Min(Math.Min(tmp_x0, tmp_x1), Math.Min(tmp_x2, tmp_x3));
            YMin = Math.Min(Math.Min(tmp_y0, tmp_y1), Math.Min(tmp_y2, tmp_y3));
            XMax = Math.Max(Math.Max(tmp_x0, tmp_x1), Math.Max(tmp_x2, tmp_x3));
            YMax = Math.Max(Math.Max(tmp_y0, tmp_y1), Math.Max(tmp_y2, tmp_y3));
            return true;
        }

        /// <summary>
        /// Haversine central angle between two pixel centres, times Re: points 1 degree apart in
        /// latitude give about 0.017453 rad times 6367445, about 111.1 km.
        /// </summary>
        double getDistanceFromXY(int x1, int y1, int x2, int y2)
        {

            double lat1, lon1;
            double lat2, lon2;
            GetLatLon(x1, y1, out lat1, out lon1);
            GetLatLon(x2, y2, out lat2, out lon2);
            lat1 = Numeric.DegreeToRadian(lat1);
            lon1 = Numeric.DegreeToRadian(lon1);
            lat2 = Numeric.DegreeToRadian(lat2);
            lon2 = Numeric.DegreeToRadian(lon2);

            double tmp1 = Math.Sin((lat2 - lat1) / 2);
            double tmp2 = Math.Sin((lon2 - lon1) / 2);
            double tmp = tmp1 * tmp1 + Math.Cos(lat1) * Math.Cos(lat2) * tmp2 * tmp2;
            double c = 2 * Math.Atan2(Math.Sqrt(tmp), Math.Sqrt(1 - tmp));
            return Re * c;
        }

        /// <summary>
        /// Sums the haversine lengths of consecutive marked points; with stub, it adds a final
        /// segment to (stubX, stubY). Fewer than two points, counting the stub, gives 0.
        /// </summary>
        public double GetLengthOfPass(Mark mark, bool stub = false, int stubX = -1, int stubY = -1)
        {
            if (mark.Size + (stub ? 1 : 0) < 2)
                return 0.0;

            double distance_com = 0.0;
            int i;
            for (i = 0; i < mark.Size - 1; i++)
                distance_com += getDistanceFromXY(
                    mark.X[i], mark.Y[i], mark.X[i + 1], mark.Y[i + 1]);
            // After the loop i is Size-1, the last mark, so the stub segment starts there; with
            // one mark and a stub the loop does not run and i stays 0.
            if (stub)
                distance_com += getDistanceFromXY(mark.X[i], mark.Y[i], stubX, stubY);
            return distance_com;
        }


        /// <summary>
        /// When stub is set, the stub point is used as the last vertex after the marked points.
        /// </summary>
        public double GetAreaOfPolygon(Mark mark, bool stub = false, int stubX = -1, int stubY = -1)
        {
            // Splits the polygon into a fan of triangles (v0, v[i-1], v[i]), adds each spherical
            // excess with an orientation sign, and scales the absolute sum by Re squared. At least
            // three vertices, counting the stub, are needed.
            if (mark.Size + (stub ? 1 : 0) < 3)
                return 0.0;

            double area = 0;
            double lat0, lon0, lat1, lon1, lat, lon;
            GetLatLon(mark.X[0], mark.Y[0], out lat0, out lon0);
            lat0 = Numeric.DegreeToRadian(lat0);
            lon0 = Numeric.DegreeToRadian(lon0);
            GetLatLon(mark.X[1], mark.Y[1], out lat1, out lon1);
            lat1 = Numeric.DegreeToRadian(lat1);
            lon1 = Numeric.DegreeToRadian(lon1);

            for (int i = 2; i < mark.Size + (stub ? 1 : 0); i++)
            {
                // Indices at or beyond Size take the stub point as the last vertex.
                GetLatLon(i < mark.Size ? mark.X[i] : stubX, i < mark.Size ? mark.Y[i] : stubY, out lat, out lon);
                lat = Numeric.DegreeToRadian(lat);
                lon = Numeric.DegreeToRadian(lon);
                // c, a and b are the central angles of the sides v1-v, v-v0 and v0-v1, each
                // computed by the haversine formula.
                double tmp1 = Math.Sin((lat - lat1) / 2);
                double tmp2 = Math.Sin((lon - lon1) / 2);
                double tmp = tmp1 * tmp1 + Math.Cos(lat1) * Math.Cos(lat) * tmp2 * tmp2;
                double c = 2 * Math.Atan2(Math.Sqrt(tmp), Math.Sqrt(1 - tmp));
                tmp1 = Math.Sin((lat0 - lat) / 2);
                tmp2 = Math.Sin((lon0 - lon) / 2);
                tmp = tmp1 * tmp1 + Math.Cos(lat) * Math.Cos(lat0) * tmp2 * tmp2;
                double a = 2 * Math.Atan2(Math.Sqrt(tmp), Math.Sqrt(1 - tmp));
                tmp1 = Math.Sin((lat1 - lat0) / 2);
                tmp2 = Math.Sin((lon1 - lon0) / 2);
                tmp = tmp1 * tmp1 + Math.Cos(lat0) * Math.Cos(lat1) * tmp2 * tmp2;
                double b = 2 * Math.Atan2(Math.Sqrt(tmp), Math.Sqrt(1 - tmp));
                // s is the semiperimeter used by L'Huilier's formula, tan(E/4) = sqrt(tan(s/2)
                // tan((s-a)/2) tan((s-b)/2) tan((s-c)/2)).
                double s = (a + b + c) / 2;
                double e = 4 * Math.Atan(Math.Sqrt(Math.Tan(s / 2) * Math.Tan((s - a) / 2) *
                                                   Math.Tan((s - b) / 2) * Math.Tan((s - c) / 2)));
                // Sign of the planar cross product of (v1-v0) and (v-v0) in lon/lat radians:
                // counter-clockwise triangles add, clockwise ones subtract and collinear ones
                // count 0. This lets concave fans cancel their overlap.
                int d = Math.Sign((lon1 - lon0) * (lat - lat0) - (lon - lon0) * (lat1 - lat0));
                area += d * e;
                // The current vertex becomes the middle vertex of the next fan triangle.
                lat1 = lat;
                lon1 = lon;
            }
            // Excess in steradians times Re squared gives area in squared radius units: 1e-6 sr
            // with Re 6367445 is about 40.5 km².
            return Math.Abs(area) * Re2;
        }

    }
}
