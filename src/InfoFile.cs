using System;
using System.Linq;
using System.ComponentModel;
using System.Text.RegularExpressions;
using System.IO;

namespace Eisei
{
  /// <summary>
  /// Per-channel metadata for an opened image: band text, detected sensor and band, source name,
  /// conversion formula, cloud cover and suggested stretch. Every array has exactly `channel`
  /// entries, indexed by channel.
  /// </summary>
  public class InfoFile
  {
    #region static variables
    /// <summary>
    /// Indexed by (int)SensorType: row order must match the SensorType enum exactly, with entry 0
    /// the sensor name and entry n the name of band n. Alos2CeosPalsar2 and Alos2Palsar2 each need
    /// their own row, so the PALSAR-2 row appears twice.
    /// </summary>
    static readonly string[][] description;
    // センサ名と各バンド名をリストアップ
    #endregion
    #region constructors
    public InfoFile( int channel )
    {
      // A cloud cover of -1 and enhance limits of -1 mean "not known"; RecommendedEnhance relies
      // on the negative enhance values to report no recommendation.
      this.channel = channel;
      bandDescription = new string[channel];
      fileType = new SensorType[channel];
      bandNumber = new int[channel];
      sourceData = new string[channel];
      quants = new 物理量情報[channel];
      cloudCover = new float[channel];
      enhanceMin = new int[channel];
      enhanceMax = new int[channel];
      for ( int i = 0; i < channel; i++ )
      {
        quants[i] = default(物理量情報);
        cloudCover[i] = -1f;
        enhanceMin[i] = enhanceMax[i] = -1;
      }
    }
    public InfoFile( int channel,
                     string[] bandDescription,
                     string[] sourceData,
                     物理量情報[] quants,
                     float[] cloudCover = null )
      : this( channel )
    {
      // this.bandDescription was just allocated with `channel` entries, so only quants actually
      // constrains the count here. The bandDescription and sourceData arguments must still hold at
      // least `channel` items or the copy loop throws.
      if ( this.bandDescription.Length != channel || quants.Length != channel )
        throw new Exception( "チャンネル数に一貫性がないためファイル情報を初期化できません。(NX00)" );
      for ( int ch = 0; ch < channel; ch++ )
      {
        this.bandDescription[ch] = bandDescription[ch];
        fileType[ch] = SensorType.File;
        bandNumber[ch] = 0;
        // A null sourceData or cloudCover array is allowed and gives "" or -1 for every channel.
        this.sourceData[ch] = ( sourceData == null ? "" : sourceData[ch] );
        this.quants[ch] = quants[ch];
        this.cloudCover[ch] = ( cloudCover == null ? -1f : cloudCover[ch] );
      }
    }
    /// <summary>
    /// The prefix goes before every band description. The enhance limits are not copied and stay
    /// -1, so the copy has no recommended stretch.
    /// </summary>
    public InfoFile( InfoFile init, string addString = "" ) : this( init.channel )
    {
      for ( int ch = 0; ch < channel; ch++ )
      {
        bandDescription[ch] = addString + init.bandDescription[ch];
        fileType[ch] = init.fileType[ch];
        bandNumber[ch] = init.bandNumber[ch];
        sourceData[ch] = init.sourceData[ch];
        // The copy constructor produces a separate 物理量情報, so editing the copy's formula does not
        // change the source.
        quants[ch] = new 物理量情報( init.quants[ch] );
        cloudCover[ch] = init.cloudCover[ch];
      }
    }
    #endregion
    #region private variables
    private static string[] formulaStrings;
    private int channel;
    private SensorType[] fileType;
    private int[] bandNumber;
    private string[] bandDescription;
    private string[] sourceData;
    private 物理量情報[] quants;
    private float[] cloudCover;
    private int[] enhanceMin;
    private int[] enhanceMax;
    #endregion
    #region accessing properties
    [Browsable( false )]
    public int Channel { get { return channel; } }
    public string[] 各バンドの説明 { get { return bandDescription; } }
    [Browsable( false )]
    public string[] 元データ { get { return sourceData; } }
    [Browsable( false )]
    public string FileDescription
    {
      get
      {
        // With one channel the description is returned unchanged. With several, the common prefix
        // and suffix appear once and only the differing middles are joined by commas.
        if ( channel == 1 )
          return bandDescription[0];
        int firstDiff;
        // The merge is attempted only when every description has the same length. Otherwise the
        // descriptions are joined with spaces.
        for ( firstDiff = 1; firstDiff < channel; firstDiff++ )
          if ( bandDescription[firstDiff].Length != bandDescription[0].Length )
            break;
        if ( firstDiff == channel )
        {
          int len = bandDescription[0].Length, start, end, i;
          // 各バンド説明文が共通する先頭部分
          for ( start = 0; start < len; start++ )
          {
            for ( i = 1; i < channel; i++ )
            {
              if ( bandDescription[i][start] != bandDescription[0][start] )
                break;
            }
            if ( i != channel )
              break;
          }
          // 各バンド説明文の共通する末尾
          for ( end = len; end > start; end-- )
          {
            for ( i = 1; i < channel; i++ )
            {
              if ( bandDescription[i][end - 1] != bandDescription[0][end - 1] )
                break;
            }
            if ( i != channel )
              break;
          }
          // Example: "ランドサットTM バンド1 1990/01/01" and the same text with "バンド2" give "ランドサットTM
          // バンド1,2 1990/01/01".
          string ret = bandDescription[0].Substring( 0, start );
          // When every description is identical, start reaches len and no middle part is added,
          // leaving one copy of the text.
          if ( start < len && end - start > 0 )
            for ( i = 0; i < channel; i++ )
            {
              if ( i != 0 ) ret += ',';
              ret += bandDescription[i].Substring( start, end - start );
            }
          ret += bandDescription[0].Substring( end, len - end );
          return ret;
        }
        else
          return string.Join( " ", bandDescription );
      }
    }

    // 物理量などの表示に関する項目
    public 物理量情報[] 物理量の設定 { get { return quants; } }
    [Browsable( false )]
    public float[] 雲量 { get { return cloudCover; } }

    [Browsable( false )]
    public int[] EnhanceMin { get { return enhanceMin; } }
    [Browsable( false )]
    public int[] EnhanceMax { get { return enhanceMax; } }
    #endregion
    #region setting methods
    /// <summary>
    /// ファイル名からセンサ・バンドを判別し、チャンネルの情報を設定する。wholeFileがtrueなら、
    /// 1つのファイルの全チャンネルに同じ情報を設定する
    /// </summary>
    public void InitFileInfoFromFileName( int ch, string fileName, bool wholeFile )
    {
      SensorType type;
      int number;
      string date, desc, src;
      setSensorInfoFromFile( fileName, out type, out number, out date, out desc, out src );
      for ( int i = ( wholeFile ? 0 : ch ); i < ( wholeFile ? channel : ch + 1 ); i++ )
      {
        fileType[i] = type;
        bandNumber[i] = number;
        bandDescription[i] = desc;
        sourceData[i] = src;
      }
    }
    public void SetBandDescription( int ch, string desc )
    {
      if ( desc == null )
        throw new Exception( "バンド情報が見つかりませんでした。(NX01)" );
      bandDescription[ch] = desc;
    }
    public void SetSourceData( int ch, string src )
    {
      if ( src == null )
        throw new Exception( "元データ情報が見つかりませんでした。(NX15)" );
      sourceData[ch] = src;
    }
    public void SetPhysicalQuant( int ch, 物理量情報 quant )
    {
      quants[ch] = quant;
    }
    public void SetCloudCoverRatio( int ch, float cloudCover )
    {
      this.cloudCover[ch] = cloudCover;
    }
    public void SetRecommendedEnhanceParameter( int ch, int enhanceMin, int enhanceMax )
    {
      this.enhanceMin[ch] = enhanceMin;
      this.enhanceMax[ch] = enhanceMax;
    }
    #endregion
    #region getting public methods
    public bool QuantEnabled( int ch )
    {
      return quants[ch].Enabled;
    }
    public bool RecommendedEnhance( int ch )
    {
      // A usable recommendation needs min ≥ 0, max ≥ 1 and max > min. The -1 defaults always fail
      // this.
      return enhanceMin[ch] >= 0 && enhanceMax[ch] >= 1 && enhanceMax[ch] > enhanceMin[ch];
    }
    public int GetBand( int ch )
    {
      return bandNumber[ch];
    }
    /// <summary>
    /// The DEM types plus ASTER-AIST band 15 (the "DEM" entry of its description row) count as
    /// integer elevation.
    /// </summary>
    public bool IsIntDemOrg( int ch )
    {
      return fileType[ch] == SensorType.AsterGdem
          || fileType[ch] == SensorType.Aw3d30
          || fileType[ch] == SensorType.GlsDEM
          || fileType[ch] == SensorType.Etopo1
          || ( fileType[ch] == SensorType.AsterAist && bandNumber[ch] == 15 );
    }
    public bool IsTmThermalOrg( int ch ) { return fileType[ch] == SensorType.LTm && bandNumber[ch] == 6; }
    public bool IsTmThermalGlsOrg( int ch ) { return fileType[ch] == SensorType.LTmGls && bandNumber[ch] == 6; }
    public bool IsEtmplusLoThermalOrg( int ch ) { return fileType[ch] == SensorType.LEtmplus && bandNumber[ch] == 6; }
    public bool IsEtmplusLoThermalGlsOrg( int ch ) { return fileType[ch] == SensorType.LEtmplusGls && bandNumber[ch] == 6; }
    public bool IsEtmplusHiThermalOrg( int ch ) { return fileType[ch] == SensorType.LEtmplus && bandNumber[ch] == 9; }
    public bool IsEtmplusHiThermalGlsOrg( int ch ) { return fileType[ch] == SensorType.LEtmplusGls && bandNumber[ch] == 9; }
    public bool IsTirsBand10Org( int ch ) { return fileType[ch] == SensorType.LOliTirs && bandNumber[ch] == 10; }
    public bool IsTirsBand11Org( int ch ) { return fileType[ch] == SensorType.LOliTirs && bandNumber[ch] == 11; }
    public bool IsLandsatNonThermalOrg( int ch )
    {
      return ( fileType[ch] == SensorType.LOliTirs && bandNumber[ch] != 10 && bandNumber[ch] != 11 )
          || ( fileType[ch] == SensorType.LEtmplus && bandNumber[ch] != 6 && bandNumber[ch] != 9 )
          || ( fileType[ch] == SensorType.LTm && bandNumber[ch] != 6 )
          || ( fileType[ch] == SensorType.LMss );
    }
    public bool IsPalsar2GTiffOrg( int ch ) { return fileType[ch] == SensorType.Alos2Palsar2; }
    public bool IsAlos2CircOrg( int ch ) { return fileType[ch] == SensorType.Alos2Circ; }
    /// <summary>
    /// In the 25 m and 100 m mosaic rows, band 1 is the forest layer and bands 2-3 are HH/HV, so
    /// only bands above 1 are amplitude.
    /// </summary>
    public bool IsSarAmplitudeMosaicOrg( int ch ) { return ( fileType[ch] == SensorType.PalsarMosaic25m || fileType[ch] == SensorType.Palsar2Mosaic25m || fileType[ch] == SensorType.PalsarMosaic100m ) && bandNumber[ch] > 1; }
    public bool IsGosatCaiOrg( int ch ) { return fileType[ch] == SensorType.GosatCai; }
    public bool IsFNFBinarizedOrg( int ch ) { return ( fileType[ch] == SensorType.PalsarMosaic25m || fileType[ch] == SensorType.Palsar2Mosaic25m ) && bandNumber[ch] == 1; }
    public bool IsFNFFiveLeveledOrg( int ch ) { return fileType[ch] == SensorType.PalsarMosaic100m && bandNumber[ch] == 1; }
    public bool IsAlosLulcOrg( int ch ) { return fileType[ch] == SensorType.AlosLulc; }
    public bool IsAsterAistVnirOrg( int ch ) { return fileType[ch] == SensorType.AsterAist && bandNumber[ch] <= 3; }
    public bool IsAsterAistSwirOrg( int ch ) { return fileType[ch] == SensorType.AsterAist && bandNumber[ch] >= 4 && bandNumber[ch] <= 9; }
    public bool IsAsterAistTirOrg( int ch ) { return fileType[ch] == SensorType.AsterAist && bandNumber[ch] >= 10 && bandNumber[ch] <= 14; }
    public bool IsSentinel2Org( int ch ) { return fileType[ch] == SensorType.Sentinel2; }
    //
    // 物理量関連
    //
    public bool IsNonLinear( int ch )
    {
      return ( quants[ch].式の種類 == FormulaType.AHI輝度温度 ||
        quants[ch].式の種類 == FormulaType.CIRC輝度温度 ||
        quants[ch].式の種類 == FormulaType.ETMバンド6輝度温度 ||
        quants[ch].式の種類 == FormulaType.ETMバンド6輝度温度GLS版 ||
        quants[ch].式の種類 == FormulaType.L8バンド10輝度温度 ||
        quants[ch].式の種類 == FormulaType.L8バンド11輝度温度 ||
        quants[ch].式の種類 == FormulaType.TMバンド6輝度温度 ||
        quants[ch].式の種類 == FormulaType.TMバンド6輝度温度GLS版 ||
        quants[ch].式の種類 == FormulaType.ASTER輝度温度 ||
        quants[ch].式の種類 == FormulaType.対数 ||
        quants[ch].式の種類 == FormulaType.取得日 );
    }
    /// <summary>
    /// These tests compare the user-editable quantity name text, not the formula type, so renaming
    /// the quantity changes the result.
    /// </summary>
    public bool IsElevation( int ch ) { return quants[ch].物理量 == "標高"; }
    public bool IsThermal( int ch ) { return quants[ch].物理量 == "温度"; }
    public bool IsRadianceOrReflectance( int ch )
    {
      return quants[ch].物理量 == "輝度" || quants[ch].物理量 == "反射率";
    }
    public string GetPhysicalValueFromDnAsString( int ch, int DN, bool quantMode = true,
                                                  bool name = true, bool unit = true )
    {
      // A disabled formula, or quantMode false, falls through to showing the raw pixel value.
      if ( quants[ch].Enabled )
      {
        if ( quantMode )
        {
          string ret = ( name ? quants[ch].物理量 + ' ' : "" );
          float value;
          // The date formula does not use GetPhysicalQuantFromDN: a, b and c are year, month and
          // day, and DN is a day offset. With a=2000, b=1, c=1 and DN=31 the result is
          // "2000/02/01". Zero or out-of-range a, b or c makes the DateTime constructor throw. The
          // unit is not appended in this case.
          if ( quants[ch].式の種類 == FormulaType.取得日 )
          {
            DateTime originalDate
              = new DateTime( (int)quants[ch].a, (int)quants[ch].b, (int)quants[ch].c );
            DateTime DNasDate = originalDate.AddDays( DN );
            ret += DNasDate.Year.ToString( "D4" ) + '/' + DNasDate.Month.ToString( "D2" ) + '/' + DNasDate.Day.ToString( "D2" );
          }
          else
          {
            value = GetPhysicalQuantFromDN( ch, DN, true );
            // float.MinValue is the "no data" marker returned for DN 0 and for a zero sun
            // elevation.
            if ( value == float.MinValue )
            {
              ret += " ----- ";
            }
            else
            {
              // Magnitudes above 1 get two decimals and smaller values get three, so 0.0345 shows
              // as "0.035" and 12.345 as "12.35".
              ret += value > 1.0f || value < -1.0f ? value.ToString( "F2" ) : value.ToString( "F3" );
            }
            ret += ( unit ? quants[ch].単位 : "" );
          }
          return ret;
        }
      }
      return ( name ? "画素値 " : "" ) + DN.ToString();
    }

    /// <summary>
    /// Converts DN with the channel's formula. With ignoreZero, DN 0 returns float.MinValue for
    /// every formula except linear, date and the default. Temperatures come out in °C, and a
    /// radiance of 0 or below returns -273.15.
    /// </summary>
    public float GetPhysicalQuantFromDN( int ch, int DN, bool ignoreZero = true )
    {
      switch ( quants[ch].式の種類 )
      {
        case FormulaType.線形:
          return quants[ch].a * DN + quants[ch].b;
        case FormulaType.対数:
          // With ignoreZero false, DN 0 passes Log10(0) = -∞ into the result.
          return ( ignoreZero && DN == 0 ) ? float.MinValue : (float)( quants[ch].a * Math.Log10( DN ) + quants[ch].b );
        case FormulaType.Landsat放射輝度:
          return ( ignoreZero && DN == 0 ) ? float.MinValue : (float)( quants[ch].a * DN + quants[ch].b );
        case FormulaType.Landsat反射率:
          // A sun elevation (c) of 0 returns no data even with ignoreZero false, because the
          // division by its sine would be by zero. Dividing by sin(elevation) and multiplying by
          // 100 gives percent: a·DN+b = 0.25 at 30° gives 50.
          return ( ignoreZero && DN == 0 || quants[ch].c == 0f ) ? float.MinValue
                 : (float)( 100.0 * ( quants[ch].a * DN + quants[ch].b ) / Math.Sin( Numeric.DegreeToRadian( quants[ch].c ) ) );
        case FormulaType.TMバンド6輝度温度: // ((1,260.56/ln(607.76/L+1))-273.15)
          if ( ignoreZero && DN == 0 ) return float.MinValue;
          else
          {
            float L = quants[ch].a * DN + quants[ch].b;
            // Inverse Planck form K2 / ln(K1·ε/L + 1) − 273.15, with c the emissivity. An
            // emissivity of 0 makes the log argument 1 and the division infinite.
            return L > 0f ? (float)( 1260.56 / Math.Log( 607.76 * quants[ch].c / L + 1 ) - 273.15 ) : -273.15f;
          }
        case FormulaType.TMバンド6輝度温度GLS版: // ((1,260.56/ln(607.76/L+1))-273.15)
          if ( ignoreZero && DN == 0 ) return float.MinValue;
          else
          {
            // The GLS variant interpolates between Lmin (a) and Lmax (b) over DN 1..255: DN 1
            // gives Lmin and DN 255 gives Lmax, with 254 steps between them.
            float L = quants[ch].a + ( DN - 1 ) * ( quants[ch].b - quants[ch].a ) / 254f;
            return L > 0f ? (float)( 1260.56 / Math.Log( 607.76 * quants[ch].c / L + 1 ) - 273.15 ) : -273.15f;
          }
        case FormulaType.ETMバンド6輝度温度: // ((1,282.71/ln(666.09/L+1))-273.15)
          if ( ignoreZero && DN == 0 ) return float.MinValue;
          else
          {
            float L = quants[ch].a * DN + quants[ch].b;
            return L > 0f ? (float)( 1282.71 / Math.Log( 666.09 * quants[ch].c / L + 1 ) - 273.15 ) : -273.15f;
          }
        case FormulaType.ETMバンド6輝度温度GLS版: // ((1,282.71/ln(666.09/L+1))-273.15)
          if ( ignoreZero && DN == 0 ) return float.MinValue;
          else
          {
            float L = quants[ch].a + ( DN - 1 ) * ( quants[ch].b - quants[ch].a ) / 254f;
            return L > 0f ? (float)( 1282.71 / Math.Log( 666.09 * quants[ch].c / L + 1 ) - 273.15 ) : -273.15f;
          }
        case FormulaType.L8バンド10輝度温度: // ((1321.08/ln(774.89/L+1))-273.15)
          if ( ignoreZero && DN == 0 ) return float.MinValue;
          else
          {
            float L = quants[ch].a * DN + quants[ch].b;
            return L > 0f ? (float)( 1321.08 / Math.Log( 774.89 * quants[ch].c / L + 1 ) - 273.15 ) : -273.15f;
          }
        case FormulaType.L8バンド11輝度温度: // ((1201.14/ln(480.89/L+1))-273.15)
          if ( ignoreZero && DN == 0 ) return float.MinValue;
          else
          {
            float L = quants[ch].a * DN + quants[ch].b;
            return L > 0f ? (float)( 1201.14 / Math.Log( 480.89 * quants[ch].c / L + 1 ) - 273.15 ) : -273.15f;
          }
        case FormulaType.CIRC輝度温度:
          if ( ignoreZero && DN == 0 ) return float.MinValue;
          else
          {
            float L = quants[ch].a * DN + quants[ch].b;
            // Same inverse Planck form, with the constants written as single-precision literals.
            return L > 0f ? (float)( 1438.77697753906250 / Math.Log( 1191.04284667968750f * quants[ch].c / L + 1 ) - 273.15 ) : -273.15f;
          }
        case FormulaType.AHI反射率:
          // c is the reflectance factor for the radiance and the result is in percent.
          return ( ignoreZero && DN == 0 ) ? float.MinValue : ( quants[ch].a * DN + quants[ch].b ) * quants[ch].c * 100f;
        case FormulaType.AHI輝度温度:
          if ( ignoreZero && DN == 0 ) return float.MinValue;
          else
          {
            float L = quants[ch].a * DN + quants[ch].b;
            // c holds the centre wavelength in micrometres and is converted to metres. For
            // example, 10.4 becomes 1.04e-5 m.
            double lambda = quants[ch].c / 1.0e6f;
            double c2 = 0.0143877696 / lambda;
            double c1 = 1.191042870000000E-16 / Math.Pow( lambda, 5.0 );
            // L is per micrometre while c1 is per metre, so c1 is divided by 1e6 to match. e and d
            // then apply a linear correction (scale and offset) to the brightness temperature
            // before the conversion to °C.
            return L > 0f ? (float)( quants[ch].e * c2 / Math.Log( c1 / L / 1e6 + 1 ) + quants[ch].d - 273.15 ) : -273.15f;
          }
        case FormulaType.ASTER放射輝度:
          return ( ignoreZero && DN == 0 ) ? float.MinValue : (float)( quants[ch].a * DN + quants[ch].b );
        case FormulaType.ASTER輝度温度:
          if ( ignoreZero && DN == 0 ) return float.MinValue;
          else
          {
            float L = quants[ch].a * DN + quants[ch].b;
            // Here K1 is c and K2 is d, both entered by the user, with e the emissivity.
            return L > 0f ? (float)( quants[ch].d / Math.Log( quants[ch].c * quants[ch].e / L + 1 ) - 273.15 ) : -273.15f;
          }
        case FormulaType.取得日:
          return DN;
        default:
          return DN;
      }
    }

    public bool SaveQuantDataIsNeeded( int ch )
    {
      return quants[ch].Enabled;
    }

    public string SaveQuantDataToString( int ch )
    {
      return quants[ch].SaveString;
    }

    public void LoadQuantDataFromString( int ch, string data )
    {
      // An empty or null string is rejected here. A malformed non-empty string is still accepted
      // by the 物理量情報 parser.
      if ( data == null || data == "" )
        throw new Exception( "物理量データが見つかりませんでした。(NX02)" );
      quants[ch] = new 物理量情報( data );
    }
    #endregion

    #region static methods
    static InfoFile()
    {
      // The last row, "画像ファイル", belongs to SensorType.File, the fallback for unrecognised names,
      // so it has no band entries and band stays 0 for it.
      description = new string[][] {
                new string[]{ "だいちPRISM", "直下視N", "直下視W", "後方視", "前方視" },
                new string[]{ "だいちAVNIR-2", "バンド1", "バンド2", "バンド3", "バンド4" },
                new string[]{ "だいちPALSAR", "HH偏波", "HV偏波", "VH偏波", "VV偏波" },
                new string[]{ "だいち2号PALSAR-2", "HH偏波", "HV偏波", "VH偏波", "VV偏波",
                                           "CH偏波", "CV偏波", "LH偏波", "LV偏波" },
                new string[]{ "だいち2号PALSAR-2", "HH偏波", "HV偏波", "VH偏波", "VV偏波",
                                           "CH偏波", "CV偏波", "LH偏波", "LV偏波" },
                new string[]{ "いぶき CAI", "バンド1", "バンド2", "バンド3", "バンド4", "標高データ" },
                new string[]{ "ランドサット8号", "バンド1", "バンド2", "バンド3", "バンド4", "バンド5",
                                           "バンド6", "バンド7", "バンド8", "バンド9", "バンド10", "バンド11" },
                new string[]{ "ランドサットETM+", "バンド1", "バンド2", "バンド3", "バンド4", "バンド5",
                                           "バンド6Lo", "バンド7", "バンド8", "バンド6Hi" },
                new string[]{ "ランドサットETM+(GLS)", "バンド1", "バンド2", "バンド3", "バンド4", "バンド5",
                                           "バンド6Lo", "バンド7", "バンド8", "バンド6Hi" },
                new string[]{ "ランドサットTM", "バンド1", "バンド2", "バンド3", "バンド4", "バンド5",
                                           "バンド6", "バンド7" },
                new string[]{ "ランドサットTM(GLS)", "バンド1", "バンド2", "バンド3", "バンド4", "バンド5",
                                           "バンド6", "バンド7" },
                new string[]{ "ランドサットMSS", "バンド1", "バンド2", "バンド3", "バンド4", "バンド5",
                                           "バンド6", "バンド7" },
                new string[]{ "ランドサットMSS(GLS)", "バンド1", "バンド2", "バンド3", "バンド4" },
                new string[]{ "PALSARモザイク", "森林", "HH偏波", "HV偏波" },
                new string[]{ "PALSAR-2モザイク", "森林", "HH偏波", "HV偏波" },
                new string[]{ "PALSAR-2モザイク(低解像度)", "森林", "HH偏波", "HV偏波" },
                new string[]{ "だいち2号CIRC" },
                new string[]{ "EO-1 ALI", "バンド1", "バンド2", "バンド3", "バンド4", "バンド5",
                                           "バンド6", "バンド7", "バンド8", "バンド9", "バンド10" },
                new string[]{ "AW3D30", "平均値", "中央値" },
                new string[]{ "ALOS土地被覆図", "10m", "50m", "100m", "250m", "500m" },
                new string[]{ "ASTER GDEM" },
                new string[]{ "GLSDEM" },
                new string[]{ "ETOPO1", "Ice", "Bedrock" },
                new string[]{ "ひまわり8号", "バンド1", "バンド2", "バンド3", "バンド4", "バンド5", "バンド6",
                                           "バンド7", "バンド8", "バンド9", "バンド10", "バンド11", "バンド12",
                                           "バンド13", "バンド14", "バンド15", "バンド16" },
                new string[]{ "Sigma-SAR", "16bit amplitude", "8bit amplitude", "8bit phase" },
                new string[]{ "ASTER-VA", "バンド1", "バンド2", "バンド3N", "バンド4", "バンド5", "バンド6", "バンド7",
                                           "バンド8", "バンド9", "バンド10", "バンド11", "バンド12", "バンド13",
                                           "バンド14", "DEM" },
                new string[]{ "Sentinel-2", "バンド1", "バンド2", "バンド3", "バンド4", "バンド5", "バンド6", "バンド7",
                                           "バンド8", "バンド9", "バンド10", "バンド11", "バンド12", "バンド8b" },
                new string[]{ "画像ファイル" },
            };
      // Indexed by (int)FormulaType through 物理量情報.式の説明, so adding, removing or reordering a
      // FormulaType member needs the matching string at the same position here.
      formulaStrings = new string[] {
                    " --- ",
                    "Y = a X + b",
                    "Y = a logX + b",
                    "係数aにRADIANCE_MULT、bにRADIANCE_ADDを入力して下さい",
                    "係数aにREFLECTANCE_MULT、bにREFLECTANCE_ADD, cにSUN_ELEVATIONを入力して下さい",
                    "係数aにRADIANCE_MULT、bにRADIANCE_ADD、cに放射率を入力して下さい",
                    "係数aにLmin、bにLmax、cに放射率を入力して下さい",
                    "係数aにRADIANCE_MULT、bにRADIANCE_ADD、cに放射率を入力して下さい",
                    "係数aにLmin、bにLmax、cに放射率を入力して下さい",
                    "係数aにRADIANCE_MULT、bにRADIANCE_ADD、cに放射率を入力して下さい",
                    "係数aにRADIANCE_MULT、bにRADIANCE_ADD、cに放射率を入力して下さい",
                    "係数aに輝度変換係数B(1次)、bに輝度変換係数C(0次)、cに放射率を入れてください",
                    "係数aに輝度変換係数(1次)、bに輝度変換係数(0次)、cに反射率への変換係数(1次)を入れてください",
                    "係数aに輝度変換係数(1次)、bに輝度変換係数(0次)、cに中心波長、dに温度変換係数(0次)、eに温度変換係数(1次)を入れてください",
                    "係数aに輝度変換係数(1次)、bに輝度変換係数(0次)を入れてください",
                    "係数aに輝度変換係数(1次)、bに輝度変換係数(0次)を入れてください、cに輝度温度変換係数K1、dに輝度温度変換係数K2、eに放射率を入れてください",
                    // 日にち
                    "係数a,b,cに基準となる年,月,日を入れてください",
                  };
    }
    /// <summary>
    /// ファイル名からセンサと各バンド名を返す（新規センサ追加に使用）
    /// </summary>
    /// <param name="fileName"></param>
    /// <param name="sensor"></param>
    /// <param name="band"></param>
    /// <param name="date"></param>
    /// <param name="bandDesc"></param>
    static private bool setSensorInfoFromFile( string fileName, out SensorType sensor, out int band, out string date, out string bandDesc, out string sourceData )
    {
      string name = Numeric.GetSafeFileName( fileName );
      string ext = Numeric.GetExtension( fileName );
      sourceData = name;
      sensor = SensorType.File;
      band = 0;
      date = null;
      // Only the ALOS CEOS branches and the Himawari branch clear this flag, so a true result does
      // not mean the sensor stayed File.
      bool notFound = true;
      // A name too short for a Substring or index throws, and the empty catch ends matching with
      // whatever sensor, band and date were already assigned.
      try
      {
        if ( name.Substring( 0, 4 ) == "IMG-" )
        {
          // だいちPRISM
          if ( Regex.IsMatch( name, @"^IMG-ALPSM.\d{9}-O1B2..U.$" ) )
          {
            sensor = SensorType.AlosCeosPrism;
            band = name[9] == 'W' ? 2 : name[9] == 'N' ? 1 : name[9] == 'F' ? 4 : name[9] == 'B' ? 3 : -1;
            date = alosOrbitToYymmdd( name.Substring( 10, 9 ) );
            notFound = false;
          }
          // だいちAVNIR-2
          else if ( Regex.IsMatch( name, @"^IMG-0\d-ALAV2A\d{9}-O1B2..U$" ) )
          {
            sensor = SensorType.AlosCeosAvnir2;
            band = ( name[5] >= '1' && name[5] <= '4' ) ? name[5] - '0' : -1;
            date = alosOrbitToYymmdd( name.Substring( 13, 9 ) );
            notFound = false;
          }
          // だいちPALSAR
          else if ( Regex.IsMatch( name, @"^IMG-..-ALPSR.\d{9}-.1\.5.U.$" ) )
          {
            sensor = SensorType.AlosCeosPalsar;
            string hh = name.Substring( 4, 2 );
            band = hh == "HH" ? 1 : hh == "HV" ? 2 : hh == "VH" ? 3 : hh == "VV" ? 4 : -1;
            date = alosOrbitToYymmdd( name.Substring( 13, 9 ) );
            notFound = false;
          }
          // だいち2号PALSAR-2
          else if ( Regex.IsMatch( name, @"^IMG-..-ALOS2\d{9}-\d{6}-[A-Z]{4}(1\.5|2\.1).U.$" ) )
          {
            sensor = SensorType.Alos2CeosPalsar2;
            string hh = name.Substring( 4, 2 );
            band = hh == "HH" ? 1 : hh == "HV" ? 2 : hh == "VH" ? 3 : hh == "VV" ? 4 :
                  hh == "CH" ? 5 : hh == "CV" ? 6 : hh == "LH" ? 7 : hh == "LV" ? 8 : -1;
            date = "20" + splitYYMMDD( name.Substring( 22, 6 ) );
            notFound = false;
          }
          else if ( Regex.IsMatch( name, @"^IMG-..-ALOS2\d{9}-\d{6}-[A-Z]{4}(1\.5|2\.1)GU.\.tif$" ) )
          {
            sensor = SensorType.Alos2Palsar2;
            string hh = name.Substring( 4, 2 );
            band = hh == "HH" ? 1 : hh == "HV" ? 2 : hh == "VH" ? 3 : hh == "VV" ? 4 :
                  hh == "CH" ? 5 : hh == "CV" ? 6 : hh == "LH" ? 7 : hh == "LV" ? 8 : -1;
            date = "20" + splitYYMMDD( name.Substring( 22, 6 ) );
          }
        }
        // ひまわり8号
        else if ( name.Length == 43 && ext == "DAT" && name.Substring( 0, 4 ) == "HS_H" )
        {
          if ( Regex.IsMatch( name, @"^HS_H\d\d_\d{8}_\d{4}_B\d\d_[FJR][LP345].._R\d\d_S\d{4}.DAT$" ) )
          {
            sensor = SensorType.Ahi;
            // Two-digit band from positions 22-23: "B03" gives 3 and "B13" gives 13. A tens digit
            // other than 0 or 1 gives -1.
            band = name[23] - '0';
            if ( name[22] == '1' ) band += 10;
            else if ( name[22] != '0' ) band = -1;
            date = splitYYYYMMDD( name.Substring( 7, 8 ) ) + ' ' + splitHHMM( name.Substring( 16, 4 ) );
            if ( name[25] == 'J' && name[26] == 'P' ||
                  name[25] == 'R' && name[26] == '3' )
            {
              // Keeps "YYYY/MM/DD HH:M" and replaces the last minute digit with the sub-slot
              // offset: "2015/07/07 02:10" with slot '2' becomes "2015/07/07 02:12:30". Any other
              // slot digit gives "X:XX".
              date = date.Substring( 0, 15 ) + ( name[28] == '1' ? "0:00" : name[28] == '2' ? "2:30" :
                                                 name[28] == '3' ? "5:00" : name[28] == '4' ? "7:30" : "X:XX" );
            }
            notFound = false;
          }
        }
        // いぶきCAI
        else if ( fileName.Substring( 0, 5 ) == "HDF5:" )
        {
          if ( Regex.IsMatch( fileName, @"GOSATTCAI\d{18}0_1BTRBPV\d{4}0\.h5" ) )
          {
            sensor = SensorType.GosatCai;
            // The HDF5 subdataset path ends in "dem" for the elevation layer (band 5). Otherwise
            // the band digit sits six characters from the end.
            if ( fileName.Substring( fileName.Length - 3, 3 ) == "dem" )
              band = 5;
            else
            {
              char s = fileName[fileName.Length - 6];
              band = ( s >= '1' && s <= '4' ) ? s - '0' : -1;
            }
            date = splitYYYYMMDD( fileName.Substring( fileName.IndexOf( "GOSATTCAI" ) + 9, 8 ) );
          }
        }
        // 2017/11 追加 ランドサットGLS
        // ETM+
        else if ( name.Length >= 24 && ext == "tif" && name[0] == 'p' && name[4] == 'r' )
        {
          if ( Regex.IsMatch( name, @"^p\d{3}r\d{3}_7[a-z][kpt]\d{8}_z\d\d_\d\d\.tif$" ) )
          {
            sensor = SensorType.LEtmplusGls;
            band = ( name[25] >= '1' && name[25] <= '7' ) ? name[25] - '0' : -1;
            // A '2' after the band digit marks the high-gain thermal file, which is stored as band
            // 9 ("バンド6Hi").
            if ( name[26] == '2' ) band = 9;
            date = splitYYYYMMDD( name.Substring( 12, 8 ) );
          }
          else if ( Regex.IsMatch( name, @"^p\d{3}r\d{3}_[45][a-z]t\d{8}_z\d\d_\d\d\.tif$" ) )
          {
            sensor = SensorType.LTmGls;
            band = ( name[25] >= '1' && name[25] <= '7' ) ? name[25] - '0' : -1;
            if ( name[26] == '2' ) band = 9;
            date = splitYYYYMMDD( name.Substring( 12, 8 ) );
          }
          else if ( Regex.IsMatch( name, @"^p\d{3}r\d{3}_[1-5][a-z]m\d{8}_z\d\d_\d\d\.tif$" ) )
          {
            sensor = SensorType.LMssGls;
            band = ( name[25] >= '1' && name[25] <= '4' ) ? name[25] - '0' : -1;
            date = splitYYYYMMDD( name.Substring( 12, 8 ) );
          }
          else if ( Regex.IsMatch( name, @"^p\d{3}r\d{3}_7[kpt]\d{8}_z\d\d_nn\d\d\.tif$" ) )
          {
            sensor = SensorType.LEtmplusGls;
            band = ( name[26] >= '1' && name[26] <= '8' ) ? name[26] - '0' : -1;
            if ( name[27] == '2' ) band = 9;
            date = splitYYYYMMDD( name.Substring( 11, 8 ) );
          }
          else if ( Regex.IsMatch( name, @"^p\d{3}r\d{2}_[45]t\d{8}_nn\d\.tif$" ) )
          {
            sensor = SensorType.LTmGls;
            band = ( name[21] >= '1' && name[21] <= '7' ) ? name[21] - '0' : -1;
            date = splitYYYYMMDD( name.Substring( 10, 8 ) );
          }
          else if ( Regex.IsMatch( name, @"^p\d{3}r\d{2}_[45]t\d{6}_nn\d\.tif$" ) )
          {
            sensor = SensorType.LTmGls;
            band = ( name[19] >= '1' && name[19] <= '7' ) ? name[19] - '0' : -1;
            // Six-digit dates in this naming get the century "19" prefixed. The MSS six-digit case
            // below gets none, so its year stays two digits.
            date = "19" + splitYYMMDD( name.Substring( 10, 6 ) );
          }
          else if ( Regex.IsMatch( name, @"^p\d{3}r\d{2}_[1-5]m\d{8}_\d\d\.tif$" ) )
          {
            sensor = SensorType.LMssGls;
            band = ( name[20] >= '1' && name[20] <= '4' ) ? name[20] - '0' : -1;
            date = splitYYYYMMDD( name.Substring( 10, 8 ) );
          }
          else if ( Regex.IsMatch( name, @"^p\d{3}r\d{2}_[1-5]m\d{6}_\d\d\.tif$" ) )
          {
            sensor = SensorType.LMssGls;
            band = ( name[18] >= '1' && name[18] <= '4' ) ? name[18] - '0' : -1;
            date = splitYYMMDD( name.Substring( 10, 6 ) );
          }
        }
        else if ( name.Length >= 25 && name[0] == 'L' && ext == "TIF" )
        {
          // GLSのファイル名ではこう読む (1984-1990 TM と 1999～2013 ETM+（MergedGLS2005は除く）)
          if ( Regex.IsMatch( name, @"^L7\d{7}_\d{11}_B\d\d.TIF$" ) )
          {
            sensor = SensorType.LEtmplusGls;
            band = ( name[23] >= '1' && name[23] <= '8' ) ? name[23] - '0' : -1;
            if ( name[24] == '2' ) band = 9;
            date = splitYYYYMMDD( name.Substring( 13, 8 ) );
          }
          else if ( Regex.IsMatch( name, @"^L[45]\d{6}_\d{11}_B\d\d.TIF$" ) )
          {
            sensor = SensorType.LTmGls;
            band = ( name[22] >= '1' && name[22] <= '7' ) ? name[22] - '0' : -1;
            date = splitYYYYMMDD( name.Substring( 12, 8 ) );
          }
          // USGSからダウンロードするファイル名。
          else if ( Regex.IsMatch( name, @"^L[COT]8\d{13}[A-Z]{3}\d\d_B\d\d?.TIF$" ) )
          {
            sensor = SensorType.LOliTirs;
            // A '.' at position 24 means a one-digit band (1-9). Otherwise "10" or "11" is read
            // from the two digits, and anything else gives -1.
            if ( name[24] == '.' )
            {
              band = ( name[23] >= '1' && name[23] <= '9' ) ? name[23] - '0' : -1;
            }
            else if ( name[23] == '1' )
            {
              band = ( name[24] >= '0' && name[24] <= '1' ) ? 10 + name[24] - '0' : -1;
            }
            else
              band = -1;
            date = doyToYymmdd( name.Substring( 9, 7 ) );
          }
          else if ( Regex.IsMatch( name, @"^LE7\d{13}[A-Z]{3}\d\d_B\d(_VCID_\d)?.TIF$" ) )
          {
            sensor = SensorType.LEtmplus;
            band = ( name[23] >= '1' && name[23] <= '8' ) ? name[23] - '0' : -1;
            // Only band 6 with "_VCID_2" becomes band 9. The VCID_1 file stays band 6 (low gain).
            if ( band == 6 && name[30] == '2' ) band = 9;
            date = doyToYymmdd( name.Substring( 9, 7 ) );
          }
          else if ( Regex.IsMatch( name, @"^LT[45]\d{13}[A-Z]{3}\d\d_B\d.TIF$" ) )
          {
            sensor = SensorType.LTm;
            band = ( name[23] >= '1' && name[23] <= '7' ) ? name[23] - '0' : -1;
            date = doyToYymmdd( name.Substring( 9, 7 ) );
          }
          else if ( Regex.IsMatch( name, @"^LM[1-5]\d{13}[A-Z]{3}\d\d_B\d.TIF$" ) )
          {
            sensor = SensorType.LMss;
            band = ( name[23] >= '1' && name[23] <= '7' ) ? name[23] - '0' : -1;
            date = doyToYymmdd( name.Substring( 9, 7 ) );
          }
          else if ( Regex.IsMatch( name, @"^L[COT]0[89]_L1[A-Z]{2}_\d{6}_\d{8}_\d{8}_\d\d_(T1|T2|RT)_B\d\d?.TIF$" ) )
          {
            sensor = SensorType.LOliTirs;
            // Same one- or two-digit band split as the older Landsat 8 naming, shifted to
            // positions 42-43 for the collection naming.
            if ( name[43] == '.' )
            {
              band = ( name[42] >= '1' && name[42] <= '9' ) ? name[42] - '0' : -1;
            }
            else if ( name[42] == '1' )
            {
              band = ( name[43] >= '0' && name[43] <= '1' ) ? 10 + name[43] - '0' : -1;
            }
            else
              band = -1;
            date = splitYYYYMMDD( name.Substring( 17, 8 ) );
          }
          else if ( Regex.IsMatch( name, @"^LE07_L1[A-Z]{2}_\d{6}_\d{8}_\d{8}_\d\d_(T1|T2|RT)_B\d(_VCID_\d)?.TIF$" ) )
          {
            sensor = SensorType.LEtmplus;
            band = ( name[42] >= '1' && name[42] <= '8' ) ? name[42] - '0' : -1;
            if ( band == 6 && name[49] == '2' ) band = 9;
            date = splitYYYYMMDD( name.Substring( 17, 8 ) );
          }
          else if ( Regex.IsMatch( name, @"^LT0[45]_L1[A-Z]{2}_\d{6}_\d{8}_\d{8}_\d\d_(T1|T2|RT)_B\d.TIF$" ) )
          {
            sensor = SensorType.LTm;
            band = ( name[42] >= '1' && name[42] <= '7' ) ? name[42] - '0' : -1;
            date = splitYYYYMMDD( name.Substring( 17, 8 ) );
          }
          else if ( Regex.IsMatch( name, @"^LM0[45]_L1[A-Z]{2}_\d{6}_\d{8}_\d{8}_\d\d_(T1|T2|RT)_B\d.TIF$" ) )
          {
            sensor = SensorType.LMss;
            band = ( name[42] >= '1' && name[42] <= '7' ) ? name[42] - '0' : -1;
            date = splitYYYYMMDD( name.Substring( 17, 8 ) );
          }
        }
        else if ( name.Length == 25 && ext == "tif" && name.Substring( 0, 2 ) == "LT" )
        {
          if ( Regex.IsMatch( name, @"^LT[45]\d{15}_B\d.tif$" ) )
          {
            sensor = SensorType.LTmGls;
            band = ( name[20] >= '1' && name[20] <= '7' ) ? name[20] - '0' : -1;
            // The name carries a two-digit year plus day of year. Prefixing "19" makes the
            // seven-digit form that doyToYymmdd expects.
            date = doyToYymmdd( "19" + name.Substring( 11, 5 ) );
          }
        }
        // 天気補正データ
        else if ( name.Substring( 0, 5 ) == "AL2CR" )
        {
          if ( Regex.IsMatch( name, @"^AL2CR\d{14}_\d{5}_\d\d\d_\d\d\d_L1\.tif$" ) )
          {
            sensor = SensorType.Alos2Circ;
            date = splitYYYYMMDD( name.Substring( 5, 8 ) );
          }
        }
        // オービタルだぁ～
        else if ( name.Substring( 0, 4 ) == "EO1A" )
        {
          if ( Regex.IsMatch( name, @"^EO1A\d{16}\w{2}_B\d\d_L1T\.TIF$" ) )
          {
            sensor = SensorType.Eo1Ali;
            if ( name[24] == '0' )
            {
              band = ( name[25] >= '1' && name[25] <= '9' ) ? name[25] - '0' : -1;
            }
            else if ( name[24] == '1' && name[25] == '0' )
              band = 10;
            else
              band = -1;
            date = doyToYymmdd( name.Substring( 10, 7 ) );
          }
        }
        else if ( name.Substring( 0, 6 ) == "ASTGTM" )
        {
          if ( Regex.IsMatch( name, @"^ASTGTM_[NS]\d\d[EW]\d\d\d_dem\.tif$" ) )
          {
            sensor = SensorType.AsterGdem;
            date = name.Substring( 7, 7 );
          }
          else if ( Regex.IsMatch( name, @"^ASTGTM2_[NS]\d\d[EW]\d\d\d_dem\.tif$" ) )
          {
            sensor = SensorType.AsterGdem;
            date = name.Substring( 8, 7 );
          }
        }
        else if ( name.Substring( 0, 6 ) == "GLSDEM" )
        {
          if ( Regex.IsMatch( name, @"^GLSDEM_p\d\d?\d?r\d\d?\d?z\d\d?\.tif$" ) )
          {
            sensor = SensorType.GlsDEM;
          }
        }
        else if ( name.Substring( 0, 6 ) == "ETOPO1" )
        {
          if ( name == "ETOPO1_Ice_c_geotiff.tif" || name == "ETOPO1_Ice_g_geotiff.tif" )
          {
            sensor = SensorType.Etopo1;
            band = 1;
          }
          if ( name == "ETOPO1_Bed_c_geotiff.tif" || name == "ETOPO1_Bed_g_geotiff.tif" )
          {
            sensor = SensorType.Etopo1;
            band = 2;
          }
        }
        else
        {
          if ( name.Length >= 12 &&
                ( name[0] == 'N' || name[0] == 'S' ) && ( name[3] == 'E' || name[3] == 'W' ) &&
                name[7] == '_' && name[10] == '_' )
          {
            // File size is part of the match, because the mosaic tile names alone do not tell the
            // PALSAR and PALSAR-2 products apart. A name that matches with a different size gives
            // -1 and falls back to File.
            long size = new FileInfo( fileName ).Length;
            if ( Regex.IsMatch( name, @"^[NS]\d\d[EW]\d\d\d_\d\d_" ) )
            {
              string post = name.Substring( 11 );
              if ( post == "C" && size == 20250000 )
              {
                sensor = SensorType.PalsarMosaic25m;
                band = 1;
              }
              else if ( post == "sl_HH" && size == 40500000 )
              {
                sensor = SensorType.PalsarMosaic25m;
                band = 2;
              }
              else if ( post == "sl_HV" && size == 40500000 )
              {
                sensor = SensorType.PalsarMosaic25m;
                band = 3;
              }
              else if ( Regex.IsMatch( name, @"^[NS]\d\d[EW]\d\d\d_\d\d_C_[FU]\d\d[SDQ][AD][LR]$" )
                        && size == 20250000 )
              {
                sensor = SensorType.Palsar2Mosaic25m;
                band = 1;
              }
              else if ( Regex.IsMatch( name, @"^[NS]\d\d[EW]\d\d\d_\d\d_sl_HH_[FU]\d\d[SDQ][AD][LR]$" )
                        && size == 40500000 )
              {
                sensor = SensorType.Palsar2Mosaic25m;
                band = 2;
              }
              else if ( Regex.IsMatch( name, @"^[NS]\d\d[EW]\d\d\d_\d\d_sl_HV_[FU]\d\d[SDQ][AD][LR]$" )
                        && size == 40500000 )
              {
                sensor = SensorType.Palsar2Mosaic25m;
                band = 3;
              }
              else band = -1;
              // Two year digits taken from the name: "N35E139_10_C" gives the date "2010".
              date = "20" + name.Substring( 8, 2 );
            }
          }
          else if ( name.Length >= 21 && name.Substring( 0, 4 ) == "MSC_" &&
                     ( name[4] == 'N' || name[4] == 'S' ) && ( name[7] == 'E' || name[7] == 'W' ) )
          {
            if ( Regex.IsMatch( name, @"^MSC_[NS]\d\d[EW]\d\d\d_\d\d_C_100m$" ) )
            {
              sensor = SensorType.PalsarMosaic100m;
              band = 1;
            }
            else if ( Regex.IsMatch( name, @"^MSC_[NS]\d\d[EW]\d\d\d_\d\d_sl_HH_100m$" ) )
            {
              sensor = SensorType.PalsarMosaic100m;
              band = 2;
            }
            else if ( Regex.IsMatch( name, @"^MSC_[NS]\d\d[EW]\d\d\d_\d\d_sl_HV_100m$" ) )
            {
              sensor = SensorType.PalsarMosaic100m;
              band = 3;
            }
            else band = -1;
            date = "20" + name.Substring( 12, 2 );
          }
          else if ( name.Length == 20 && name.Substring( 12 ) == "_DSM.tif" )
          {
            if ( Regex.IsMatch( name, @"^[NS]\d\d\d[EW]\d\d\d_AVE_DSM\.tif$" ) )
            {
              sensor = SensorType.Aw3d30;
              band = 1;
              date = name.Substring( 0, 8 );
            }
            else if ( Regex.IsMatch( name, @"^[NS]\d\d\d[EW]\d\d\d_MED_DSM\.tif$" ) )
            {
              sensor = SensorType.Aw3d30;
              band = 2;
              date = name.Substring( 0, 8 );
            }
          }
          else if ( name.Substring( 0, 4 ) == "LC_N" )
          {
            if ( name.Length == 14 && Regex.IsMatch( name, @"^LC_N\d\dE\d\d\d\.tif$" ) )
            {
              // Recognised only inside this size window. Otherwise the type stays File with band
              // 0, and the date is not set.
              long size = new FileInfo( fileName ).Length;
              if ( size > 144000000 && size < 144200000 )
              {
                sensor = SensorType.AlosLulc;
                date = name.Substring( 3, 7 );
                band = 1;
              }
            }
            else if ( name.Length == 18 && Regex.IsMatch( name, @"^LC_N\d\dE\d\d\d_50m\.tif$" ) )
            {
              long size = new FileInfo( fileName ).Length;
              if ( size >= 5768314 && size <= 5792958 )
              {
                sensor = SensorType.AlosLulc;
                date = name.Substring( 3, 7 );
                band = 2;
              }
            }
          }
          else if ( name.Substring( 0, 3 ) == "ver" && name.Substring( 7, 11 ) == "_LC_GeoTiff" )
          {
            // Exact name and exact byte length are both required. The date is set to an empty
            // string, so the description ends with a trailing space.
            if ( name == "ver1602_LC_GeoTiff_100m.tif" && new FileInfo( fileName ).Length == 1198331514L )
            {
              sensor = SensorType.AlosLulc;
              date = "";
              band = 3;
            }
            else if ( name == "ver1602_LC_GeoTiff_250m.tif" && new FileInfo( fileName ).Length == 191794554L )
            {
              sensor = SensorType.AlosLulc;
              date = "";
              band = 4;
            }
            else if ( name == "ver1602_LC_GeoTiff_500m.tif" && new FileInfo( fileName ).Length == 47975034L )
            {
              sensor = SensorType.AlosLulc;
              date = "";
              band = 5;
            }
          }
          else if ( name.Length == 63 && name.Substring( 3, 14 ) == "_OPER_MSI_L1C_" )
          {
            if ( Regex.IsMatch( name, @"^S2[AB]_OPER_MSI_L1C_\w\w_\w{4}_\d{8}T\d{6}_\w{7}_\w{6}_B\d\w\.jp2$" ) )
            {
              sensor = SensorType.Sentinel2;
              date = splitYYYYMMDD( name.Substring( 25, 8 ) );
              // "B8A" is stored as band 13 to match "バンド8b" in the description row. Numeric bands
              // 01-12 map directly and anything else gives -1.
              if ( name[58] == 'A' )
              {
                band = ( name[57] == '8' ) ? 13 : -1;
              }
              else
              {
                int n = 10 * ( name[57] - '0' ) + name[58] - '0';
                band = ( 1 <= n && n <= 12 ) ? n : -1;
              }
            }
          }
          else if ( name.Length == 30 && ext == "jp2" && name[0] == 'T' )
          {
            if ( Regex.IsMatch( name, @"^T\d{2}[A-Z]{3}_20\d{6}T\d{6}_B\d[0-9A].jp2$" ) )
            {
              sensor = SensorType.Sentinel2;
              date = splitYYYYMMDD( name.Substring( 7, 8 ) );
              if ( name[25] == 'A' )
              {
                band = ( name[24] == '8' ) ? 13 : -1;
              }
              else
              {
                int n = 10 * ( name[24] - '0' ) + name[25] - '0';
                band = ( 1 <= n && n <= 12 ) ? n : -1;
              }
            }
          }
          else if ( name.Substring( 0, 4 ) == "sar_" )
          {
            if ( name == "sar_Q16.dat_HH" || name == "sar_Q16.dat_HV" || name == "sar_Q16.dat_VH" || name == "sar_Q16.dat_VV" ||
                 name == "sar_Q16_g_code_HH" || name == "sar_Q16_g_code_HV" || name == "sar_Q16_g_code_VH" || name == "sar_Q16_g_code_VV" )
            {
              sensor = SensorType.SigmaSar;
              band = 1;
            }
          }
          else if ( name.Substring( 0, 10 ) == "data1.l3a." )
          {
            string n = name.Substring( 10 );
            sensor = SensorType.AsterAist;
            band = n == "vnir1.tif" ? 1 : n == "vnir2.tif" ? 2 : n == "vnir3n.tif" ? 3 :
                   n == "swir4.tif" ? 4 : n == "swir5.tif" ? 5 : n == "swir6.tif" ? 6 :
                   n == "swir7.tif" ? 7 : n == "swir8.tif" ? 8 : n == "swir9.tif" ? 9 :
                   n == "tir10.tif" ? 10 : n == "tir11.tif" ? 11 : n == "tir12.tif" ? 12 :
                   n == "tir13.tif" ? 13 : n == "tir14.tif" ? 14 : n == "demzs.tif" ? 15 : -1;
          }
        }
      }
      catch { }
      // A band that could not be read from the name (-1) sends the whole result back to the
      // generic File type, so a half-recognised name is never shown with a wrong band.
      if ( band == -1 )
      {
        sensor = SensorType.File;
        date = null;
      }
      // Band 0 or below adds no band name, so sensors that never set band (GDEM, GLSDEM, CIRC)
      // show only the sensor name and date. A band above the row length would throw here, outside
      // the try.
      bandDesc = description[(int)sensor][0]
                  + ( band <= 0 ? "" : ' ' + description[(int)sensor][band] )
                  + ( date == null ? "" : ' ' + date );
      return notFound;
    }
    public static string getSensorInfoByStringFromFile( string fileName )
    {
      SensorType type;
      int number;
      string date, str, src;
      setSensorInfoFromFile( fileName, out type, out number, out date, out str, out src );
      return str;
    }
    public static SensorType getSensorTypeFromFile( string fileName )
    {
      SensorType type;
      int number;
      string date, str, src;
      setSensorInfoFromFile( fileName, out type, out number, out date, out str, out src );
      return type;
    }
    /// <summary>
    /// だいちから送られるデータのオービットと日時との関係
    /// </summary>
    private static string alosOrbitToYymmdd( string number )
    {
      // The first five digits are the orbit and the rest are the step within an orbit, scaled by
      // 7200 to a fraction of an orbit. Dividing by the constant turns orbits into days after the
      // fixed reference time.
      double orbit = double.Parse( number.Substring( 0, 5 ) );
      double step = double.Parse( number.Substring( 5 ) );
      DateTime time = DateTime.Parse( "2006/01/24 01:30:00" );
      time = time.AddDays( ( orbit + step / 7200 ) / 14.58695652173913 );
      return time.ToString( "yyyy/MM/dd" );
    }
    /// <summary>
    /// Pure slicing with no validation: "20150703" becomes "2015/07/03".
    /// </summary>
    private static string splitYYYYMMDD( string yyyymmdd )
    {
      return yyyymmdd.Substring( 0, 4 ) + '/' + yyyymmdd.Substring( 4, 2 ) + '/' + yyyymmdd.Substring( 6, 2 );
    }
    private static string splitYYMMDD( string yymmdd )
    {
      return yymmdd.Substring( 0, 2 ) + '/' + yymmdd.Substring( 2, 2 ) + '/' + yymmdd.Substring( 4, 2 );
    }
    private static string splitHHMM( string hhmm )
    {
      return hhmm.Substring( 0, 2 ) + ':' + hhmm.Substring( 2, 2 );
    }
    /// <summary>
    /// Expects "YYYYDDD": "2015123" is 1 January 2015 plus 122 days, which returns "2015/05/03". A
    /// day of 366 in a non-leap year rolls into the next year.
    /// </summary>
    private static string doyToYymmdd( string yeardoy )
    {
      int year = int.Parse( yeardoy.Substring( 0, 4 ) );
      int doy = int.Parse( yeardoy.Substring( 4 ) );
      DateTime time = new DateTime( year, 1, 1 ).AddDays( doy - 1 );
      return time.ToString( "yyyy/MM/dd" );
    }
    #endregion

    #region 定型enum
    /// <summary>
    /// センサの種類
    /// </summary>
    public enum SensorType
    {
      /// <summary>
      /// だいちPRISM
      /// </summary>
      AlosCeosPrism,
      /// <summary>
      /// だいちAVNIR-2
      /// </summary>
      AlosCeosAvnir2,
      /// <summary>
      /// だいちPALSAR
      /// </summary>
      AlosCeosPalsar,
      /// <summary>
      /// だいち2号PALSAR-2
      /// </summary>
      Alos2CeosPalsar2,
      /// <summary>
      /// 新だいち2号PALSAR-2
      /// </summary>
      Alos2Palsar2,
      /// <summary>
      /// GOSAT(いぶき)CAI
      /// </summary>
      GosatCai,
      /// <summary>
      /// ランドサット8号
      /// </summary>
      LOliTirs,
      /// <summary>
      /// ランドサット7号
      /// </summary>
      LEtmplus,
      /// <summary>
      /// ランドサット7号（GLS版）
      /// </summary>
      LEtmplusGls,
      /// <summary>
      /// ランドサット5号
      /// </summary>
      LTm,
      /// <summary>
      /// ランドサット5号（GLS版）
      /// </summary>
      LTmGls,
      /// <summary>
      /// ランドサット MSS
      /// </summary>
      LMss,
      /// <summary>
      /// ランドサット MSS（GLS版）
      /// </summary>
      LMssGls,
      /// <summary>
      /// PALSAR 25mモザイク
      /// </summary>
      PalsarMosaic25m,
      /// <summary>
      /// PALSAR-2 FNF annual mosaic data
      /// 森林伐採解析(25m)モザイク画像(VHB sloopeCorrected, HH sloopeCorrected, FNF Annually Binaryzed Mask)
      /// </summary>
      Palsar2Mosaic25m,
      /// <summary>
      /// PALSAR-2 FNF annual mosaic data
      /// 森林伐採解析(100m)モザイク画像(FNF Annually FiveLeveled Mask, VHB sloopeCorrected, HH sloopeCorrected)
      /// </summary>
      PalsarMosaic100m,
      /// <summary>
      /// だいち2号(CIRC)
      /// </summary>
      Alos2Circ,
      /// <summary>
      /// オービタル・サイエンス・コーポレーション
      /// </summary>
      Eo1Ali,
      /// <summary>
      /// AW3D30 (2015.11.20 追加)
      /// </summary>
      Aw3d30,
      /// <summary>
      /// ALOS土地利用図 (2016.03.27 追加)
      /// </summary>
      AlosLulc,
      /// <summary>
      /// ASTER GDEM(Global Digital Elevation Model)
      /// </summary>
      AsterGdem,
      /// <summary>
      /// GLSのDEM
      /// </summary>
      GlsDEM,
      /// <summary>
      /// ETOPO 1' データ(全球の氷の表面および水域の底の標高)
      /// </summary>
      Etopo1,
      /// <summary>
      /// ひまわり8号
      /// </summary>
      Ahi,
      /// <summary>
      /// SIGMA-SAR センチネルアジア用SAR処理ソフト(Xバンド)
      /// </summary>
      SigmaSar,
      /// <summary>
      /// ASTER-AIST L3A01(DEM付き) 
      /// </summary>
      AsterAist,
      /// <summary>
      /// Sentinel-2
      /// </summary>
      Sentinel2,
      /// <summary>
      /// 一般的なファイル
      /// </summary>
      File,
    }
    /// <summary>
    /// 数式の種類
    /// </summary>
    public enum FormulaType
    {
      /// <summary>
      /// 物理量無し
      /// </summary>
      物理量なし,
      /// <summary>
      /// Y = aX + b
      /// </summary>
      線形,
      /// <summary>
      /// Y = alogX + b
      /// </summary>
      対数,
      /// <summary>
      /// Landsat放射輝度
      /// </summary>
      Landsat放射輝度,
      /// <summary>
      /// Landsat反射率
      /// </summary>
      Landsat反射率,
      /// <summary>
      /// ランドサット5号(TM)バンド6
      /// </summary>
      TMバンド6輝度温度,
      /// <summary>
      /// ランドサット5号(TM)バンド6(GLS版)
      /// </summary>
      TMバンド6輝度温度GLS版,
      /// <summary>
      /// ランドサット7(ETM+)バンド6
      /// </summary>
      ETMバンド6輝度温度,
      /// <summary>
      /// ランドサット7(ETM+)バンド6(GLS版)
      /// </summary>
      ETMバンド6輝度温度GLS版,
      /// <summary>
      /// ランドサット8号バンド10
      /// </summary>
      L8バンド10輝度温度,
      /// <summary>
      /// ランドサット8号バンド11
      /// </summary>
      L8バンド11輝度温度,
      /// <summary>
      /// CIRC放射温度
      /// </summary>
      CIRC輝度温度,
      /// <summary>
      /// ひまわり反射率
      /// </summary>
      AHI反射率,
      /// <summary>
      /// ひまわり輝度温度
      /// </summary>
      AHI輝度温度,
      /// <summary>
      /// ASTER放射輝度
      /// </summary>
      ASTER放射輝度,
      /// <summary>
      /// ASTER輝度温度
      /// </summary>
      ASTER輝度温度,
      /// <summary>
      /// 日にち
      /// </summary>
      取得日,
    }
    #endregion

    #region sub class 物理量情報
    /// <summary>
    /// Conversion parameters for one channel. It is a struct, so copies are independent. The
    /// TypeConverter lets a property grid edit it and round-trip it through SaveString.
    /// </summary>
    [TypeConverter( typeof( TypeConverterPhysicalQuant ) )]
    public struct 物理量情報
    {
      #region public variable
      public string 物理量 { get; set; }
      public string 単位 { get; set; }
      public FormulaType 式の種類 { get; set; }
      /// <summary>
      /// Indexes formulaStrings by the enum value, so a formula value outside the table throws
      /// here.
      /// </summary>
      public string 式の説明 { get { return formulaStrings[(int)式の種類]; } }
      public float a { get; set; }
      public float b { get; set; }
      public float c { get; set; }
      public float d { get; set; }
      public float e { get; set; }
      public float f { get; set; }
      #endregion
      #region accessing property
      [Browsable( false )]
      public string SaveString
      {
        get
        {
          // Commas are the field separator, so commas inside the name and unit are replaced with
          // ';'. The getter writes the replaced values back into the struct, and the original
          // commas are not restored on load.
          if ( 物理量 == null ) 物理量 = "";
          if ( 単位 == null ) 単位 = "";
          物理量 = 物理量.Replace( ',', ';' );
          単位 = 単位.Replace( ',', ';' );
          // Nine fields in a fixed order: name, unit, formula number, then a-f. The loading
          // constructor reads them by the same positions. The numbers are written with the current
          // culture's default formatting and are read back with the same culture by float.Parse.
          return 物理量 + ',' + 単位 + ',' + (int)式の種類 + ','
                  + a + ',' + b + ',' + c + ',' + d + ',' + e + ',' + f;
        }
      }
      [Browsable( false )]
      public bool Enabled
      {
        get { return 式の種類 != FormulaType.物理量なし; }
      }
      #endregion
      #region constructor
      /// <summary>
      /// Defaults a=1, b=0 make the linear formula an identity until real coefficients are given.
      /// </summary>
      public 物理量情報( string type, string unit, FormulaType formula, float a = 1, float b = 0, float c = 0, float d = 0, float e = 0, float f = 0 )
        : this()
      {
        this.物理量 = type;
        this.単位 = unit;
        this.式の種類 = formula;
        this.a = a;
        this.b = b;
        this.c = c;
        this.d = d;
        this.e = e;
        this.f = f;
      }
      public 物理量情報( string savedData )
        : this()
      {
        // Any missing or unparsable field stops the parse silently. Fields already read are kept
        // and the rest keep their defaults (null text, formula 物理量なし, zeros).
        string[] param = savedData.ToString().Split( ',' );
        try
        {
          this.物理量 = param[0];
          this.単位 = param[1];
          this.式の種類 = (FormulaType)int.Parse( param[2] );
          this.a = float.Parse( param[3] );
          this.b = float.Parse( param[4] );
          this.c = float.Parse( param[5] );
          this.d = float.Parse( param[6] );
          this.e = float.Parse( param[7] );
          this.f = float.Parse( param[8] );
        }
        catch { }
      }
      public 物理量情報( 物理量情報 original )
        : this()
      {
        this.物理量 = original.物理量;
        this.単位 = original.単位;
        this.式の種類 = original.式の種類;
        this.a = original.a;
        this.b = original.b;
        this.c = original.c;
        this.d = original.d;
        this.e = original.e;
        this.f = original.f;
      }
      #endregion
      #region sub class 物理量情報
      public class TypeConverterPhysicalQuant : ExpandableObjectConverter
      {
        public override bool CanConvertTo( ITypeDescriptorContext context, Type destinationType )
        {
          // This reports conversion to 物理量情報 itself. ConvertTo actually handles only string and
          // leaves other target types to the base class.
          if ( destinationType == typeof( 物理量情報 ) ) return true;
          return base.CanConvertTo( context, destinationType );
        }
        public override object ConvertTo( ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType )
        {
          if ( destinationType == typeof( string ) && value is 物理量情報 )
          {
            return ( (物理量情報)value ).SaveString;
          }
          return base.ConvertTo( context, culture, value, destinationType );
        }
        public override bool CanConvertFrom( ITypeDescriptorContext context, Type sourceType )
        {
          if ( sourceType == typeof( string ) ) return true;
          return base.CanConvertFrom( context, sourceType );
        }
        public override object ConvertFrom( ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value )
        {
          if ( value is string )
          {
            // A string that fails to parse falls back to the base converter.
            try
            {
              return new InfoFile.物理量情報( (string)value );
            }
            catch { }
          }
          return base.ConvertFrom( context, culture, value );
        }
      }
      #endregion
    }
    #endregion
  }
}
