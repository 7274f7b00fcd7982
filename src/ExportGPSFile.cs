/*
 * Builds a KML or GPX document in memory from an array of position records and writes it to a
 * file, overwriting any file already there. Both export methods return false without writing when
 * the array is null or empty or the terminal is null. They name the document after the terminal's
 * XML-escaped alias, or after its ID when the alias is empty, plus the JST date of the first
 * record. They then append one point per record and pass the whole string to WriteFile, which does
 * the single locked write.
 */
using System;

namespace GP_PV1D
{
	/// <summary>
	/// 位置データをファイルに書き出すクラスです
	/// </summary>
	class ExportGPSFile
	{
		/// <summary>
		/// The writer is one field shared by every call on this instance, so it is only assigned
		/// and used inside the lock in WriteFile.
		/// </summary>
		private System.IO.StreamWriter sw;

		/// <summary>
		/// There is one lock per instance, so writes through two different instances do not wait
		/// for each other.
		/// </summary>
		private object filelock;
		
		/// <summary>
		/// 位置データをファイルに書き出すクラスを初期化します
		/// </summary>
		public ExportGPSFile()
		{
			filelock = new object();
		}
		
		/// <summary>
		/// 位置履歴をKMLファイルに書き込みます
		/// </summary>
		/// <param name="argpdarray">位置データ配列</param>
		/// <param name="argtd">ターミナルデータ</param>
		/// <param name="argpath">保存先ファイルパス</param>
		/// <returns>成功 true</returns>
		public Boolean ExportKML(PositionData[] argpdarray , TerminalData argtd , String argpath)
		{
			//　位置データ配列がNULLならエラー
			if(argpdarray == null) {return false;}
			//　位置データ配列の要素数が0ならエラー
			if(argpdarray.Length == 0) {return false;}
			//　ターミナルデータがNULLならエラー
			if(argtd == null) {return false;}
			//　追記用に保存する文字列
			String tmpstr = "<?xml version=\"1.0\" encoding=\"UTF-8\"?>\n" +
				"<kml xmlns=\"http://www.opengis.net/kml/2.2\">\n" +
				"<Document>\n";
			//　取得したIDにエイリアスの名前が登録されているか調べる
			if(argtd.GetAlias().Length == 0)
			{
				//　IDの表示
				tmpstr += "\t<name>ID : " + argtd.GetID().ToString() + "(" + argpdarray[0].GetDateTime_JST().ToString("yyyy/MM/dd") + ")</name>\n";
			}
			else
			{
				//　エイリアスを表示
				tmpstr += "\t<name>" + System.Security.SecurityElement.Escape(argtd.GetAlias()) + "(" + argpdarray[0].GetDateTime_JST().ToString("yyyy/MM/dd") + ")</name>\n";
			}
			//　位置データを文字列に追加
			for(UInt32 tmpindex = 0 ; tmpindex < argpdarray.Length ; tmpindex++)
			{
				// Points are added in array order, one fragment per record, indented one tab to
				// sit inside Document; for example, three records give three fragments.
				tmpstr += argpdarray[tmpindex].GetKMLPoint("\t");
			}
			//　位置データ追加後、文字列に後続する記述部分を追加
			tmpstr += "</Document>\n" +
				"</kml>\n";

			//　ファイル書き込み処理
			return WriteFile(argpath , tmpstr);
		}

		/// <summary>
		/// 位置履歴をGPXファイルに書き込みます
		/// </summary>
		/// <param name="argpdarray">位置データ配列</param>
		/// <param name="argtd">ターミナルデータ</param>
		/// <param name="argpath">保存先ファイルパス</param>
		/// <returns>成功 true</returns>
		public Boolean ExportGPX(PositionData[] argpdarray , TerminalData argtd , String argpath)
		{
			//　位置データ配列がNULLならエラー
			if(argpdarray == null) {return false;}
			//　位置データ配列の要素数が0ならエラー
			if(argpdarray.Length == 0) {return false;}
			//　ターミナルデータがNULLならエラー
			if(argtd == null) {return false;}
			//　追記用に保存する文字列
			String tmpstr = "<?xml version=\"1.0\" encoding=\"UTF-8\"?>\n" +
				"<gpx version=\"1.1\" creator=\"GP-PV1D\" xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns=\"http://www.topografix.com/GPX/1/1\">\n" +
				"\t<trk>\n";
			//　取得したIDにエイリアスの名前が登録されているか調べる
			if(argtd.GetAlias().Length == 0)
			{
				//　IDを表示
				tmpstr += "\t\t<name>ID : " + argtd.GetID().ToString() + "(" + argpdarray[0].GetDateTime_JST().ToString("yyyy/MM/dd") + ")</name>\n";
			}
			else
			{
				//　エイリアスを表示
				tmpstr += "\t\t<name>" + System.Security.SecurityElement.Escape(argtd.GetAlias()) + "(" + argpdarray[0].GetDateTime_JST().ToString("yyyy/MM/dd") + ")</name>\n";
			}
			//　追加で文字列を保存
			tmpstr += "\t\t<desc>GP-PV1D</desc>\n" +
				"\t\t<trkseg>\n";
			//　位置データを文字列に追加
			for(UInt32 tmpindex = 0 ; tmpindex < argpdarray.Length ; tmpindex++)
			{
				// Three tabs nest each point under trk and trkseg.
				tmpstr += argpdarray[tmpindex].GetGPXPoint("\t\t\t");
			}
			//　位置データ追加後、文字列に後続する記述部分を追加
			tmpstr += "\t\t</trkseg>\n" +
				"\t</trk>\n" +
				"</gpx>\n";

			//　ファイル書き込み処理
			return WriteFile(argpath , tmpstr);
		}
		
		/// <summary>
		/// ファイルを書き込みます
		/// </summary>
		/// <param name="argpath">ファイルパス</param>
		/// <param name="argbuf">書き込むデータ</param>
		/// <returns>書き込みが成功した場合はtrue</returns>
		private Boolean WriteFile(String argpath , String argbuf)
		{
			// Without this lock, two concurrent exports could replace sw under each other and
			// write one document through the other's writer.
			lock(filelock)
			{
				//　指定ファイルを開く
				//　Write専用なので、ファイルはあらかじめ存在していてもいなくても上書きする
				try {sw = new System.IO.StreamWriter(argpath , false);}
				catch(Exception) {return false;}
				//　ファイル書き込み処理
				try
				{
					// The file was already truncated when it was opened, so a failure here can
					// leave it empty or partly written while false is returned.
					sw.Write(argbuf);
				}
				catch(Exception)
				{
					return false;
				}
				//　開いたファイルを閉じる
				finally
				{
					// This runs before either return takes effect, so the file is closed and any
					// buffered text flushed on success and on failure.
					sw.Close();
					sw.Dispose();
				}
				//　ファイル書き込み処理終了
				return true;
			}
		}
	}
}
