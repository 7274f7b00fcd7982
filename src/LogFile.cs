/*
 * Stores position records as binary log files, one per device and day, under the user's
 * application data folder, and reads, deletes and lists them. Records are appended as
 * PositionData.SaveBinary produces them, and each starts with a length byte that ReadLog uses to
 * step through the file record by record. Every public method holds logfilelock for its whole
 * body, because the stream, path and buffer fields are scratch state that all of them share. Paths
 * follow {manufacturer}-{id}\{year}\{manufacturer}-{id}-{yyyy_MM_dd}.bin below logdir, and
 * SearchLog parses that pattern back into dates.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Globalization;

namespace GP_PV1D{
	public class LogFile{
		/// <summary>
		/// Opened and closed within a single locked call and never kept open between calls.
		/// </summary>
		private FileStream fs;
		private object logfilelock;
		private string logdir;//ログファイル置き場
		private string dirpath;
		private byte[] writebuf;
		private int writesize;
		private int readresult;
		private int readoffset;
		private byte[] readbuf;
		private PositionData readpd;
		private IEnumerable<string> searchfiles;
		private MatchCollection searchmc;
		private DateTime searchdatetime;
		private SortedSet<DateTime> searchresult;
		public LogFile(){
			logfilelock = new object();
			logdir = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + @"\draralin\GP-PV1D\LOG\";
			// Holds exactly one record of the supported length. ReadLog reads a full body into it
			// only when the length byte equals that size, so longer records are skipped instead of
			// overflowing it.
			readbuf = new byte[PositionData.SAVEBINARY_SIZE_PV1D];
		}//LogFile
		public bool WriteLog(PositionData argpd){
		    lock(logfilelock){
				// The record's own JST date picks both the year folder and the daily file, so a
				// record always lands in the file for the day it describes.
				argpd.SaveBinary(out writebuf, out writesize);
				//書き込みファイルの決定
				dirpath = logdir + argpd.GetManufacturer().ToString() + "-" + argpd.GetID().ToString() + @"\" + argpd.GetDateTime_JST().ToString("yyyy") + @"\";
				try{
					Utility.SafeCreateDirectory(dirpath);
					// FileMode.Append creates the daily file on the first write and otherwise adds
					// the record after the existing ones.
					fs = new FileStream(dirpath + argpd.GetManufacturer().ToString() + "-" + argpd.GetID().ToString() + "-" + argpd.GetDateTime_JST().ToString("yyyy_MM_dd") + ".bin", FileMode.Append, FileAccess.Write);
				}
				catch(Exception){
					// A failure here returns false before anything is written, and the close in
					// the finally below is not reached on this path.
					return false;
				}
				try{
					fs.Write(writebuf, 0, writesize);
				}
				catch(Exception){
					return false;
				}
				finally{
					//ファイルを閉じる
					fs.Close();
					fs.Dispose();
				}
				return true;
			}
		}//WriteLog
		/// <summary>
		/// Returns the count of records added to argpositionindex, or a negative code. Records
		/// added before an error code is returned stay in argpositionindex.
		/// </summary>
		public int ReadLog(byte argmanufacturer, uint argid, ushort year, byte month, byte day,PositionIndex argpositionindex){
		    lock(logfilelock){
				//読み込みファイルの決定
				dirpath = logdir + argmanufacturer.ToString() + "-" + argid.ToString() + @"\" + year.ToString() + @"\";
				if(!File.Exists(dirpath + argmanufacturer.ToString() + "-" + argid.ToString() + "-" + year.ToString() + "_" + month.ToString("D2") + "_"  + day.ToString("D2")+ ".bin")){
					return -1;//該当日付のログファイルが存在しない場合
				}

				try{
					fs = new FileStream(dirpath + argmanufacturer.ToString() + "-" + argid.ToString() + "-" + year.ToString() + "_" + month.ToString("D2") + "_"  + day.ToString("D2")+ ".bin", FileMode.Open,  FileAccess.Read);
				}
				catch(Exception){
					return -2;//該当日付のログファイルのオープンに失敗した場合
				}

				// Example: two records of the supported size S in a file of 2S bytes are read at
				// offsets 0 and S. The loop stops at 2S and returns 2 if both records parse.
				readresult = 0;
				readoffset = 0;
				try{
					while(readoffset < fs.Length){
						fs.Seek(readoffset, SeekOrigin.Begin);
						fs.Read(readbuf, 0, 1);
						// A zero length would never advance readoffset, so it ends the read
						// instead of looping forever.
						if(readbuf[0] == 0){
							return -4;//データ長が0の場合
						}
						if((readoffset + readbuf[0]) > fs.Length){
							return -5;//次のデータを読もうとしたらファイルサイズを超えていた場合
						}
						// Records of any other length are not parsed and are stepped over by their
						// length byte.
						if(readbuf[0] == PositionData.SAVEBINARY_SIZE_PV1D){
							//データ長が32の場合のみ
							fs.Read(readbuf, 1, PositionData.SAVEBINARY_SIZE_PV1D - 1);
							if(readbuf[1] == 1){
								//やっと第1世代のデータの場合
								readpd = new PositionData();
								if(readpd.ReadBinary(readbuf)){
									//読み込みに成功した場合のみ
									argpositionindex.AddPositionData(readpd);
									readresult++;
								}
							}
						}
						// readbuf[0] still holds this record's length byte, because the body read
						// fills the buffer from index 1.
						readoffset += readbuf[0];
					}
				}
				catch(Exception){
					return -3;//該当日付のログファイルの読み込みに失敗した場合
				}
				finally{
					//ファイルを閉じる
					fs.Close();
					fs.Dispose();
				}
				return readresult;//カウント数で復帰
			}
		}//ReadLog
		/// <summary>
		/// Returns 0 when the daily file is deleted. The year and device folders are left in place
		/// even if they become empty.
		/// </summary>
		public int DeleteLog(byte argmanufacturer, uint argid, ushort year, byte month, byte day){
		    lock(logfilelock){
				//読み込みファイルの決定
				dirpath = logdir + argmanufacturer.ToString() + "-" + argid.ToString() + @"\" + year.ToString() + @"\";
				if(!File.Exists(dirpath + argmanufacturer.ToString() + "-" + argid.ToString() + "-" + year.ToString() + "_" + month.ToString("D2") + "_"  + day.ToString("D2")+ ".bin")){
					return -1;//該当日付のログファイルが存在しない場合
				}

				try{
					File.Delete(dirpath + argmanufacturer.ToString() + "-" + argid.ToString() + "-" + year.ToString() + "_" + month.ToString("D2") + "_"  + day.ToString("D2")+ ".bin");
				}
				catch(Exception){
					return -2;//該当日付のログファイルの削除に失敗した場合
				}

				return 0;
			}
		}//DeleteLog
		/// <summary>
		/// Returns the dates of every daily file for the device across all year folders, sorted
		/// ascending with duplicates merged. Returns an empty set if no file matches, or null when
		/// the device folder is missing.
		/// </summary>
		public SortedSet<DateTime> SearchLog(byte argmanufacturer, uint argid){
		    lock(logfilelock){
				searchresult = new SortedSet<DateTime>();
				dirpath = logdir + argmanufacturer.ToString() + "-" + argid.ToString() + @"\";
				if(!Directory.Exists(logdir + argmanufacturer.ToString() + "-" + argid.ToString() + @"\")){
					Console.WriteLine("LogFile - SearchLog - Directory Not Found.");
					return null;//該当IDのログファイル群の存在しない場合
				}
				try{
					searchfiles = Directory.EnumerateFiles(dirpath, "*", SearchOption.AllDirectories);
				}
				catch(DirectoryNotFoundException e){
					Console.WriteLine("LogFile - SearchLog - " + e.ToString());
					return null;
				}
				foreach(string filepath in searchfiles){
					try{
						// The separator before the name and the end anchor make only this exact
						// device's daily files match. For manufacturer 1 and id 23, a path ending
						// \1-23-yyyy_MM_dd.bin matches, but \11-23-... does not.
						searchmc = Regex.Matches(filepath, @"[\\/]" + argmanufacturer.ToString() + "-" + argid.ToString() + @"-\d\d\d\d_\d\d_\d\d.bin$");
						foreach(Match match in searchmc){
							// The match starts with the separator before the file name, a
							// backslash or a slash, which is skipped before the date is parsed.
							searchdatetime = DateTime.ParseExact(match.Value.Substring(1), argmanufacturer.ToString() + "-" + argid.ToString() + "-yyyy_MM_dd.bin", CultureInfo.InvariantCulture);
							searchresult.Add(searchdatetime);
						}
					}
					catch(Exception e){
						// A name that matches but is not a real calendar date fails ParseExact. It
						// is logged and skipped, and the search continues with the next file.
						Console.WriteLine("LogFile - SearchLog - " + e.ToString());
					}
				}
				return searchresult;
			}
		}//SearchLog
	}//LogFile
}//GP_PV1D
