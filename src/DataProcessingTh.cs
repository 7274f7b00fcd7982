using System;

namespace GP_PV1D
{
	/// <summary>
	/// スレッドを使用したデータ処理を行うクラスです
	/// </summary>
	class DataProcessingTh
	{
		private MainForm mainform;

		private object positiondatalock;

		private object terminaldatalock;

		/// <summary>
		/// ターミナルデータのKeyとDateTimeを格納するディクショナリです
		/// </summary>
		private System.Collections.Generic.SortedDictionary<uint , DateTime> terminaldatetimedictionary;

		/// <summary>
		/// データ処理スレッドのインスタンスを初期化します
		/// </summary>
		/// <param name="argmainform">メインフォームのインスタンス</param>
		public DataProcessingTh(MainForm argmainform)
		{
			mainform = argmainform;

			//ロックオブジェクトの初期化
			positiondatalock = new object();
			terminaldatalock = new object();

			//ターミナルデータのKeyとDateTimeを格納するディクショナリの初期化
			terminaldatetimedictionary = new System.Collections.Generic.SortedDictionary<uint, DateTime>();
		}
		
		/// <summary>
		/// 受信したターミナルデータを処理します
		/// </summary>
		/// <param name="argterminaldata">ターミナルデータ</param>
		public void RecvTerminalData(TerminalData argterminaldata)
		{
			System.Threading.Tasks.Task.Factory.StartNew(() =>
			{
				AddTerminal(argterminaldata.GetManufacturer() , argterminaldata.GetID());
			});
		}
		
		/// <summary>
		/// 受信した位置データを処理します
		/// </summary>
		/// <param name="argpositiondata">位置データ</param>
		/// <param name="argreloadmap">地図を再読み込みする場合はtrue</param>
		public void RecvPositionData(PositionData argpositiondata , bool argreloadmap)
		{
			// Each report runs on its own thread-pool task, so the caller never waits and reports
			// may be handled in a different order than received.
			System.Threading.Tasks.Task.Factory.StartNew(() =>
			{
				// Tasks run concurrently, and this lock keeps their log writes from interleaving.
				lock(positiondatalock)
				{
					//ログファイルに受信位置データを書き込む
					mainform.GetLogFile().WriteLog(argpositiondata);
				}
				//　新規ターミナルIDを追加
				AddTerminal(argpositiondata.GetManufacturer() , argpositiondata.GetID());
				//　緊急通報の場合、対象ターミナルIDのノードを赤く変更する
				if(argpositiondata.IsEmergency() == true)
				{
					// Done after AddTerminal, so a terminal not yet in the index has already been
					// handed to AddNewTerminal, unless the five-minute rule skipped it.
					mainform.SetTerminalNodeRed(argpositiondata.GetManufacturer() , argpositiondata.GetID());
				}
				//地図を再読み込みする
				if(argreloadmap == true)
				{
					mainform.ReloadMap(argpositiondata);
				}
			});
		}

		/// <summary>
		/// 新規ターミナルを追加します
		/// </summary>
		/// <param name="argmanufacturer">機器メーカ</param>
		/// <param name="argid">ターミナルID</param>
		public void AddTerminal(Byte argmanufacturer , UInt32 argid)
		{
			//既に登録されているターミナルかどうかチェック
			if(mainform.GetSettings().transceiver.terminalindex.GetTerminal(argmanufacturer , argid) != null) {return;}
			//既に登録されているかどうか、ターミナルデータのディクショナリをチェックします
			DateTime tmpdatetime;
			// A stored MinValue means registration of this key has started but not finished, and
			// any other value is when it finished. A terminal is retried only if it is still
			// absent from the index 300 seconds later: stamped at 12:00:00, reports up to 12:04:59
			// are dropped. Reports run on parallel tasks, so the check and the mark are made under
			// one lock, and only the first report of a new terminal goes on.
			lock(terminaldatetimedictionary)
			{
				if( terminaldatetimedictionary.TryGetValue( Utility.GetTerminalKey(argmanufacturer, argid) , out tmpdatetime ) == true )
				{
					//再度登録されるまでの時間が5分以上でない場合は無視
					if(tmpdatetime == DateTime.MinValue) {return;}
					TimeSpan tmpts = DateTime.Now - tmpdatetime;
					if(tmpts.TotalSeconds < 300) {return;}
				}
				//　新規ターミナルを登録時間を最小値に設定します
				terminaldatetimedictionary[ Utility.GetTerminalKey(argmanufacturer , argid) ] = DateTime.MinValue;
			}
			//　新規ターミナルを追加
			lock(terminaldatalock)
			{
				//新規ターミナルデータのインスタンスを生成します
				TerminalData tmpterminaldata = new TerminalData();
				tmpterminaldata.SetManufacturer(argmanufacturer);
				tmpterminaldata.SetID(argid);
				//新規ターミナルを追加します
				mainform.AddNewTerminal(tmpterminaldata);
			}
			//　新規ターミナルを登録時間を現在時刻に設定します
			lock(terminaldatetimedictionary) {terminaldatetimedictionary[ Utility.GetTerminalKey(argmanufacturer , argid) ] = DateTime.Now;}
		}

	}
}
