/*
 * PositionData holds one position report: device fields and GPS fields, filled either from a
 * received command byte array (SetInfo, which reads offsets 7 to 36 and range-checks them) or from
 * a 32-byte saved record (ReadBinary), and written back in that record layout by SaveBinary. Both
 * fill paths end in ConvertToDateTime, which derives datetime_jst from the six date and time bytes
 * read as a +09:00 time. The getters, both comparisons and the KML, GPX and text outputs read that
 * derived value, so it is only meaningful after a fill has returned true. Clear resets every raw
 * field to all-ones and the time to DateTime.MaxValue.
 */
using System;
using System.Globalization;

namespace GP_PV1D
{
	// 位置情報クラス
	public class PositionData : IComparable
	{
		// 保存データ長（SaveBinaryが書き込み、ReadBinaryが確認するレコード長）
		public const int SAVEBINARY_SIZE_PV1D = 0x20;

		// 構造体データ
		private byte manufacturer;          // メーカーID
		/// <summary>
		/// Holds at most 21 bits when set by SetInfo and at most 24 bits when set by ReadBinary;
		/// only Clear gives it 0xffffffff, and SaveBinary writes that as three 0xff bytes, so it
		/// reads back as 0xFFFFFF.
		/// </summary>
		private uint id;                // 個体ID
		private byte transceivertype;       // 送受信機形式
		private byte fieldintensity;        // 電界強度
		private byte terminalstatus;        // 端末状態
		private byte communicationmode;
		private byte gps_second;
		private byte gps_minute;
		private byte gps_hour;
		private byte gps_day;
		private byte gps_month;
		private byte gps_year;
		private byte gps_latitude_degree;
		private byte gps_latitude_minute;
		private UInt16 gps_latitude_decimal;
		private byte gps_longitude_degree;
		private byte gps_longitude_minute;
		private UInt16 gps_longitude_decimal;
		private UInt16 gps_height;
		private UInt16 gps_groundspeed;
		private UInt16 gps_groundcourse;
		private byte gps_status;
		private byte gps_infotype;

		// 派生データ
		private DateTime datetime_jst;

		// コンストラクタ
		public PositionData( )
		{
			// A new instance starts in the cleared state, with the time at DateTime.MaxValue,
			// until SetInfo or ReadBinary succeeds.
			Clear( );
		}

		// 日時比較
		public int Compare( object x , object y )
		{
			// Null sorts before any instance, and two nulls are equal; unlike CompareTo, this
			// orders by the derived time alone.
			if ( x == null && y == null ) { return 0; }
			else if ( x == null ) { return -1; }
			else if ( y == null ) { return 1; }

			// Any non-null argument that is not a PositionData is rejected with an exception
			// rather than given an order.
			if ( ( x is PositionData ) == false ) { throw ( new ArgumentException( ) ); }
			if ( ( y is PositionData ) == false ) { throw ( new ArgumentException( ) ); }

			return ( ( PositionData )x ).GetDateTime_JST( ).CompareTo( ( ( PositionData )y ).GetDateTime_JST( ) );
		}

		// IComparable interface
		public int CompareTo( object x )
		{
			// Per the IComparable convention, this instance sorts after null.
			if ( x == null )
			{
				return 1;
			}
			else if ( ( x is PositionData ) == false )
			{
				throw ( new ArgumentException( ) );
			}
			else if ( this.GetManufacturer( ).CompareTo( ( ( PositionData )x ).GetManufacturer( ) ) != 0 )
			{
				// Keys are tried in a fixed order: manufacturer, id, transceiver type, time,
				// communication mode, GPS status; the first key that differs decides the result.
				return this.GetManufacturer( ).CompareTo( ( ( PositionData )x ).GetManufacturer( ) );
			}
			else if ( this.GetID( ).CompareTo( ( ( PositionData )x ).GetID( ) ) != 0 )
			{
				return this.GetID( ).CompareTo( ( ( PositionData )x ).GetID( ) ) ;
			}
			else if ( this.GetTransceiverType( ).CompareTo( ( ( PositionData )x ).GetTransceiverType( ) ) != 0 )
			{
				return this.GetTransceiverType( ).CompareTo( ( ( PositionData )x ).GetTransceiverType( ) );
			}
			else if ( this.GetDateTime_JST( ).CompareTo( ( ( PositionData )x ).GetDateTime_JST( ) ) != 0 )
			{
				// Records of the same device are ordered by time; a cleared record holds
				// DateTime.MaxValue and so sorts after that device's filled ones.
				return this.GetDateTime_JST( ).CompareTo( ( ( PositionData )x ).GetDateTime_JST( ) );
			}
			else if ( this.GetCommunicationMode( ).CompareTo( ( ( PositionData )x ).GetCommunicationMode( ) ) != 0 )
			{
				return this.GetCommunicationMode( ).CompareTo( ( ( PositionData )x ).GetCommunicationMode( ) );
			}
			else if ( this.GetStatus( ).CompareTo( ( ( PositionData )x ).GetStatus( ) ) != 0 )
			{
				return this.GetStatus( ).CompareTo( ( ( PositionData )x ).GetStatus( ) );
			}
			else
			{
				// Fields such as position, height and speed are not compared, so two records
				// differing only there count as equal.
				return 0;
			}
		}

		// 初期化
		public bool SetInfo( byte[] argcommand )
		{

			// データ部の長さチェック
			if ( argcommand.Length < 37 ) { Console.WriteLine( "PositionData - SetInfo - データ長不足:" + argcommand.Length.ToString( ) ); return false; }

			// 構造体データなので、単に格納するだけ
			this.manufacturer = argcommand[ 7 ];
			// Only the low five bits of byte 8 are kept. Example: bytes 0x3A, 0x12, 0x34 give
			// 0x1A1234 = 1708596.
			this.id = ( ( ( uint )( ( argcommand[ 8 ] & 0x1f ) << 16 ) ) | ( uint )( argcommand[ 9 ] << 8 ) | ( uint )( argcommand[ 10 ] ) );
			this.transceivertype = argcommand[ 11 ];
			this.fieldintensity = argcommand[ 12 ];
			this.terminalstatus = argcommand[ 13 ];
			this.communicationmode = argcommand[ 14 ];
			this.gps_second = argcommand[ 15 ];
			this.gps_minute = argcommand[ 16 ];
			this.gps_hour = argcommand[ 17 ];
			this.gps_day = argcommand[ 18 ];
			this.gps_month = argcommand[ 19 ];
			this.gps_year = argcommand[ 20 ];
			this.gps_latitude_degree = argcommand[ 21 ];
			this.gps_latitude_minute = argcommand[ 22 ];
			// Two-byte values are big-endian, high byte first: bytes 0x12, 0x34 give 4660.
			this.gps_latitude_decimal = ( UInt16 )( ( argcommand[ 23 ] << 8 ) | ( argcommand[ 24 ] ) );
			this.gps_longitude_degree = argcommand[ 25 ];
			this.gps_longitude_minute = argcommand[ 26 ];
			this.gps_longitude_decimal = ( UInt16 )( ( argcommand[ 27 ] << 8 ) | ( argcommand[ 28 ] ) );
			this.gps_height = ( UInt16 )( ( argcommand[ 29 ] << 8 ) | ( argcommand[ 30 ] ) );
			this.gps_groundspeed = ( UInt16 )( ( argcommand[ 31 ] << 8 ) | ( argcommand[ 32 ] ) );
			this.gps_groundcourse = ( UInt16 )( ( argcommand[ 33 ] << 8 ) | ( argcommand[ 34 ] ) );
			this.gps_status = argcommand[ 35 ];
			this.gps_infotype = argcommand[ 36 ];

			// 値のフォーマットチェック
			if ( this.gps_second > 59 )
			{
				// Every field has already been overwritten before the checks run, so a false
				// return leaves the new raw values in place while datetime_jst keeps its previous
				// value.
				Console.WriteLine( "PositionData - SetInfo - 値域NG(秒):" + this.gps_second.ToString( ) ); return false;
			}
			if ( this.gps_minute > 59 )
			{
				Console.WriteLine( "PositionData - SetInfo - 値域NG(分):" + this.gps_minute.ToString( ) ); return false;
			}
			if ( this.gps_hour > 23 )
			{
				Console.WriteLine( "PositionData - SetInfo - 値域NG(時):" + this.gps_hour.ToString( ) ); return false;
			}
			// The day is checked without regard to the month; an impossible day for a given month
			// passes here and is rejected later by ParseExact.
			if ( this.gps_day < 1 || this.gps_day > 31 )
			{
				Console.WriteLine( "PositionData - SetInfo - 値域NG(日):" + this.gps_day.ToString( ) ); return false;
			}
			if ( this.gps_month < 1 || this.gps_month > 12 )
			{
				Console.WriteLine( "PositionData - SetInfo - 値域NG(月):" + this.gps_month.ToString( ) ); return false;
			}
			if ( this.gps_year > 99 )
			{
				Console.WriteLine( "PositionData - SetInfo - 値域NG(年):" + this.gps_year.ToString( ) ); return false;
			}
			if ( this.gps_latitude_degree > 90 )
			{
				Console.WriteLine( "PositionData - SetInfo - 値域NG(緯度/度):" + this.gps_latitude_degree.ToString( ) ); return false;
			}
			else if ( this.gps_latitude_degree == 90 )
			{
				// At exactly 90 degrees, latitude must have zero minutes and a zero decimal part.
				if ( this.gps_latitude_minute != 0 )
				{
					Console.WriteLine( "PositionData - SetInfo - 値域NG(緯度/分、90度):" + this.gps_latitude_minute.ToString( ) ); return false;
				}
				if ( this.gps_latitude_decimal != 0 )
				{
					Console.WriteLine( "PositionData - SetInfo - 値域NG(緯度/小数、90度):" + this.gps_latitude_decimal.ToString( ) ); return false;
				}
			}
			if ( this.gps_latitude_minute > 59 )
			{
				Console.WriteLine( "PositionData - SetInfo - 値域NG(緯度/分):" + this.gps_latitude_minute.ToString( ) ); return false;
			}
			// The decimal part counts ten-thousandths of a minute, so it ranges from 0 to 9999.
			if ( this.gps_latitude_decimal > 9999 )
			{
				Console.WriteLine( "PositionData - SetInfo - 値域NG(緯度/小数):" + this.gps_latitude_decimal.ToString( ) ); return false;
			}
			if ( this.gps_longitude_degree > 180 )
			{
				Console.WriteLine( "PositionData - SetInfo - 値域NG(経度/度):" + this.gps_longitude_degree.ToString( ) ); return false;
			}
			else if ( this.gps_longitude_degree == 180 )
			{
				if ( this.gps_longitude_minute > 0 )
				{
					Console.WriteLine( "PositionData - SetInfo - 値域NG(経度/分、180度):" + this.gps_longitude_minute.ToString( ) ); return false;
				}
				if ( this.gps_longitude_decimal > 0 )
				{
					Console.WriteLine( "PositionData - SetInfo - 値域NG(経度/小数、180度):" + this.gps_longitude_decimal.ToString( ) ); return false;
				}
			}
			if ( this.gps_longitude_minute > 59 )
			{
				Console.WriteLine( "PositionData - SetInfo - 値域NG(経度/分):" + this.gps_longitude_minute.ToString( ) ); return false;
			}
			if ( this.gps_longitude_decimal > 9999 )
			{
				Console.WriteLine( "PositionData - SetInfo - 値域NG(経度/小数):" + this.gps_longitude_decimal.ToString( ) ); return false;
			}
			// Height, status and info type get no range check; speed is limited to a 12-bit range
			// and course to 0 through 359.
			if ( this.gps_groundspeed > 4095 )
			{
				Console.WriteLine( "PositionData - SetInfo - 値域NG(対地速度):" + this.gps_groundspeed.ToString( ) ); return false;
			}
			if ( this.gps_groundcourse > 359 )
			{
				Console.WriteLine( "PositionData - SetInfo - 値域NG(対地針路):" + this.gps_groundcourse.ToString( ) ); return false;
			}

			// 派生データの計算
			if ( ConvertToDateTime( ) == false ) { return false; }

			// True is returned only after every range check and the date parse have succeeded.
			return true;
			
		}

		// データクリア
		public void Clear( )
		{
			// 構造体データ
			this.manufacturer = 0xff;          // メーカーID
			// All-ones values mark the record as unset; none of them would pass SetInfo's range
			// checks.
			this.id = 0xffffffff;                // 個体ID
			this.transceivertype = 0xff;       // 送受信機形式
			this.fieldintensity = 0xff;        // 電界強度
			this.terminalstatus = 0xff;        // 端末状態
			this.communicationmode = 0xff;
			this.gps_second = 0xff;
			this.gps_minute = 0xff;
			this.gps_hour = 0xff;
			this.gps_day = 0xff;
			this.gps_month = 0xff;
			this.gps_year = 0xff;
			this.gps_latitude_degree = 0xff;
			this.gps_latitude_minute = 0xff;
			this.gps_latitude_decimal = 0xffff;
			this.gps_longitude_degree = 0xff;
			this.gps_longitude_minute = 0xff;
			this.gps_longitude_decimal = 0xffff;
			this.gps_height = 0xffff;
			this.gps_groundspeed = 0xffff;
			this.gps_groundcourse = 0xffff;
			this.gps_status = 0xff;
			this.gps_infotype = 0xff;

			// 派生データ
			this.datetime_jst = DateTime.MaxValue;
		}

		// メーカーID
		public byte GetManufacturer( )
		{
			return this.manufacturer;
		}

		// 個体ID
		public uint GetID( )
		{
			return this.id;
		}

		// 送受信機形式
		public byte GetTransceiverType( )
		{
			return this.transceivertype;
		}

		// 電界強度
		public byte GetFieldIntensity( )
		{
			return this.fieldintensity;
		}

		// 端末状態
		public byte GetTerminalStatus( )
		{
			return this.terminalstatus;
		}

		// 通信モード
		public byte GetCommunicationMode( )
		{
			return this.communicationmode;
		}

		// 日時（UTC）
		public DateTime GetDateTime_UTC( )
		{
			// ToUniversalTime works from the Kind that ParseExact set, so with the default styles
			// this returns the stored instant in UTC.
			return this.datetime_jst.ToUniversalTime( );
		}

		// 日時（JST）
		public DateTime GetDateTime_JST( )
		{
			return this.datetime_jst;
		}

		// 緯度
		public double GetLatitude( )
		{
			// Degrees plus minutes over 60. Example: 35 degrees, 40 minutes, decimal 5000 gives 35
			// + 40.5 / 60 = 35.675. No hemisphere sign is applied, so the result is never
			// negative.
			return this.gps_latitude_degree + ( ( this.gps_latitude_minute + ( double )this.gps_latitude_decimal / 10000 ) / 60 );
		}

		// 経度
		public double GetLongitude( )
		{
			return this.gps_longitude_degree + ( ( this.gps_longitude_minute + ( double )this.gps_longitude_decimal / 10000 ) / 60 );
		}

		// 高度
		public UInt16 GetHeight( )
		{
			return this.gps_height;
		}

		// 対地速度
		public UInt16 GetGroundSpeed( )
		{
			return this.gps_groundspeed;
		}

		// 対地針路
		public UInt16 GetGroundCourse( )
		{
			return this.gps_groundcourse;
		}

		// GPSステータス
		public byte GetStatus( )
		{
			return this.gps_status;
		}

		// GPS情報タイプ
		public byte GetInfoType( )
		{
			return this.gps_infotype;
		}

		// 非常モードかどうか
		public bool IsEmergency( )
		{
			// Only communication mode 0x01 counts as emergency; every other value, including the
			// cleared 0xff, returns false.
			if ( this.communicationmode == 0x01 )
			{
				return true;
			}
			else
			{
				return false;
			}
		}

		// 緯度（表示用）
		public string GetLatitude_String( )
		{
			// The decimal part is zero-padded to four digits and appended straight after the
			// minutes, so decimal 500 shows as "0500".
			return ( this.gps_latitude_degree.ToString( ) + "度" + this.gps_latitude_minute.ToString( ) + "分" + this.gps_latitude_decimal.ToString( "D4" ) );
		}

		// 経度（表示用）
		public string GetLongitude_String( )
		{
			return ( this.gps_longitude_degree.ToString( ) + "度" + this.gps_longitude_minute.ToString( ) + "分" + this.gps_longitude_decimal.ToString( "D4" ) );
		}

		// データ保存用
		public void SaveBinary( out byte[ ] argbinary , out int argsize )
		{
			// The record is always exactly SAVEBINARY_SIZE_PV1D bytes: a two-byte header, then the
			// fields in SetInfo's order, without the seven leading command bytes.
			argbinary = new byte[ SAVEBINARY_SIZE_PV1D ];
			argsize = SAVEBINARY_SIZE_PV1D;

			// Byte 0 repeats the record length and byte 1 is the format version; ReadBinary
			// rejects records where either differs.
			argbinary[0] = SAVEBINARY_SIZE_PV1D;
			argbinary[1] = 0x1;
			argbinary[2] = this.manufacturer;
			// The id is stored as three big-endian bytes, so bits above 24 are dropped.
			argbinary[3] = ( byte )( ( this.id >> 16 ) & 0xff );
			argbinary[4] = ( byte )( ( this.id >> 8 ) & 0xff );
			argbinary[5] = ( byte )( this.id & 0xff );
			argbinary[6] = this.transceivertype;
			argbinary[7] = this.fieldintensity;
			argbinary[8] = this.terminalstatus;
			argbinary[9] = this.communicationmode;
			argbinary[10] = this.gps_second;
			argbinary[11] = this.gps_minute;
			argbinary[12] = this.gps_hour;
			argbinary[13] = this.gps_day;
			argbinary[14] = this.gps_month;
			argbinary[15] = this.gps_year;
			argbinary[16] = this.gps_latitude_degree;
			argbinary[17] = this.gps_latitude_minute;
			argbinary[18] = ( byte )( ( this.gps_latitude_decimal >> 8 ) & 0xff );
			argbinary[19] = ( byte )( this.gps_latitude_decimal & 0xff );
			argbinary[20] = this.gps_longitude_degree;
			argbinary[21] = this.gps_longitude_minute;
			argbinary[22] = ( byte )( ( this.gps_longitude_decimal >> 8 ) & 0xff );
			argbinary[23] = ( byte )( this.gps_longitude_decimal & 0xff );
			argbinary[24] = ( byte )( ( this.gps_height >> 8 ) & 0xff );
			argbinary[25] = ( byte )( this.gps_height & 0xff );
			argbinary[26] = ( byte )( ( this.gps_groundspeed >> 8 ) & 0xff );
			argbinary[27] = ( byte )( this.gps_groundspeed & 0xff );
			argbinary[28] = ( byte )( ( this.gps_groundcourse >> 8 ) & 0xff );
			argbinary[29] = ( byte )( this.gps_groundcourse & 0xff );
			argbinary[30] = this.gps_status;
			argbinary[31] = this.gps_infotype;
		}

		// データ読込
		public bool ReadBinary( byte[ ] argbinary )
		{
			// Longer arrays are accepted, and bytes beyond the first 32 are ignored.
			if ( argbinary.Length < SAVEBINARY_SIZE_PV1D ) { Console.WriteLine( "PositionData - ReadBinary - データ長不足" ); return false; }
			if ( argbinary[0] != SAVEBINARY_SIZE_PV1D ) { Console.WriteLine( "PositionData - ReadBinary - データ長パラメータエラー" ); return false; }
			if ( argbinary[1] != 0x01 ) { Console.WriteLine( "PositionData - ReadBinary - 未対応バージョン" ); return false; }

			// Unlike SetInfo, no range checks are applied here; only the date conversion can
			// reject a record, after the fields are already overwritten.
			this.manufacturer = argbinary[2];
			this.id = ( ( uint )argbinary[3] << 16 ) | ( ( uint )argbinary[4] << 8 ) | ( uint )argbinary[5];
			this.transceivertype = argbinary[6];
			this.fieldintensity = argbinary[7];
			this.terminalstatus = argbinary[8];
			this.communicationmode = argbinary[9];
			this.gps_second = argbinary[10];
			this.gps_minute = argbinary[11];
			this.gps_hour = argbinary[12];
			this.gps_day = argbinary[13];
			this.gps_month = argbinary[14];
			this.gps_year = argbinary[15];
			this.gps_latitude_degree = argbinary[16];
			this.gps_latitude_minute = argbinary[17];
			this.gps_latitude_decimal = ( UInt16 )( ( argbinary[18] << 8 ) | ( argbinary[19] ) );
			this.gps_longitude_degree = argbinary[20];
			this.gps_longitude_minute = argbinary[21];
			this.gps_longitude_decimal = ( UInt16 )( ( argbinary[22] << 8 ) | ( argbinary[23] ) );
			this.gps_height = ( UInt16 )( ( argbinary[24] << 8 ) | ( argbinary[25] ) );
			this.gps_groundspeed = ( UInt16 )( ( argbinary[26] << 8 ) | ( argbinary[27] ) );
			this.gps_groundcourse = ( UInt16 )( ( argbinary[28] << 8 ) | ( argbinary[29] ) );
			this.gps_status = argbinary[30];
			this.gps_infotype = argbinary[31];

			// 派生データ
			if ( ConvertToDateTime( ) == false ) { return false; }

			// True means the header matched and the stored date and time parsed.
			return true;
		}

		// 日時変換
		private bool ConvertToDateTime( )
		{
			try
			{
				// Builds a string in the form yy-MM-ddTHH:mm:ss+09:00 with every part padded to
				// two digits. The two-digit year is expanded by the invariant culture's calendar
				// rules. With the default styles, ParseExact converts the +09:00 time to the
				// running machine's local zone and marks it Local.
				this.datetime_jst = DateTime.ParseExact( this.gps_year.ToString( "D2" ) + "-" + this.gps_month.ToString( "D2" ) + "-" + this.gps_day.ToString( "D2" ) + "T" + this.gps_hour.ToString( "D2" ) + ":" + this.gps_minute.ToString( "D2" ) + ":" + this.gps_second.ToString( "D2" ) + "+09:00" , "yy-MM-ddTHH:mm:sszzz" , CultureInfo.InvariantCulture );
			}
			catch ( FormatException ex )
			{
				// Only FormatException is caught, which covers combinations the earlier range
				// checks allow but the calendar does not. On failure datetime_jst keeps its
				// previous value.
				Console.WriteLine( "PositionData - ConvertToDateTime - GPS日時変換失敗/年:" + this.gps_year.ToString( ) + ", 月:" + this.gps_month.ToString( ) + ", 日:" + this.gps_day.ToString( ) + ", 時:" + this.gps_hour.ToString( ) + ", 分:" + this.gps_minute.ToString( ) + ", 秒:" + this.gps_second.ToString( ) + ", " + ex.ToString( ) ); return false;
			}
			return true;
		}

		// KML用ポイント文字列
		public string GetKMLPoint( string linehead )
		{
			// linehead is put before every output line so the caller controls indentation. KML
			// coordinates go longitude, latitude, height. The name shows the stored time of day,
			// and the timestamp is UTC with a Z suffix. Invariant culture keeps the decimal point
			// a period.
			return ( linehead + "<Placemark>\n" +
					 linehead + "\t<name>" + this.GetDateTime_JST( ).ToString( "HH:mm:ss" ) + "</name>\n" +
					 linehead + "\t<TimeStamp><when>" + this.GetDateTime_UTC( ).ToString( "yyyy-MM-dd" , CultureInfo.InvariantCulture ) + "T" + this.GetDateTime_UTC( ).ToString( "HH:mm:ss" , CultureInfo.InvariantCulture ) + "Z</when></TimeStamp>\n" +
					 linehead + "\t<Point><coordinates>" + this.GetLongitude( ).ToString( CultureInfo.InvariantCulture ) + "," + this.GetLatitude( ).ToString( CultureInfo.InvariantCulture ) + "," + this.gps_height.ToString( ) + "</coordinates></Point>\n" +
					 linehead + "</Placemark>\n" );
		}

		// GPX用ポイント文字列
		public string GetGPXPoint( string linehead )
		{
			// GPX takes latitude and longitude as attributes and height as ele. The time element
			// is UTC with a Z suffix, and desc repeats the stored time of day.
			return ( linehead + "<trkpt lat=\"" + this.GetLatitude( ).ToString( CultureInfo.InvariantCulture ) + "\" lon=\"" + this.GetLongitude( ).ToString( CultureInfo.InvariantCulture ) + "\">\n" +
					 linehead + "\t<ele>" + this.gps_height.ToString( ) + "</ele>\n" +
					 linehead + "\t<time>" + this.GetDateTime_UTC( ).ToString( "yyyy-MM-dd" , CultureInfo.InvariantCulture ) + "T" + this.GetDateTime_UTC( ).ToString( "HH:mm:ss" , CultureInfo.InvariantCulture ) + "Z</time>\n" +
					 linehead + "\t<desc>" + this.GetDateTime_JST( ).ToString( "HH:mm:ss" ) + "</desc>\n" +
					 linehead + "</trkpt>\n" );
		}

		// テキストログ用文字列
		public string GetTextLog( )
		{
			// Coordinates use the display strings, and the date and time are shown in UTC with
			// Japanese unit labels.
			return ( "位置情報 緯度:" + this.GetLatitude_String( ) + ", 経度:" + this.GetLongitude_String( ) + ", 高度:" + this.gps_height.ToString( ) + ", 時刻:" + this.GetDateTime_UTC( ).ToString( "yyyy年MM月dd日" ) + this.GetDateTime_UTC( ).ToString( "HH時mm分ss秒(UTC)" ) );
		}

	}
}
