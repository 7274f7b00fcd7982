/*
 * Allows only one running instance through a named mutex, shows a splash window for about a
 * second, then runs MainForm until it closes.
 */
using System;
using System.Threading;
using System.Windows.Forms;

namespace GP_PV1D {
	static class DX4001 {
		/// <summary>
		/// アプリケーションのメイン エントリ ポイントです。
		/// </summary>

		[STAThread]
		static void Main() {

			// 多重起動防止処理
			string mutexName = "GP-PV1D";
			Mutex mutex = new Mutex(false, mutexName);
			bool hasHandle = false;

			try {
				try {
					// A zero timeout returns at once rather than waiting.
					hasHandle = mutex.WaitOne(0, false);
				} catch (AbandonedMutexException) {
					// An abandoned mutex still passes ownership to this thread.
					hasHandle = true;
				}
				if (!hasHandle) {
					MessageBox.Show((IWin32Window)null, "GP-PV1Dは既に起動しています。", "GP-PV1D", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
				} else {

					Application.EnableVisualStyles();
					Application.SetCompatibleTextRenderingDefault(false);

					//SplashWindow の インスタンスを生成
					SplashWindow sc = new SplashWindow();

					//SplashWindow を表示する
					sc.Show();
					sc.Refresh();

					//スプラッシュを表示したまま処理を継続する
					Thread.Sleep(1000);

					// SplashWindowを閉じる
					sc.Close();

					Application.Run(new MainForm());
				}
			} finally {
				// ReleaseMutex throws if this thread does not own the mutex.
				if (hasHandle) {
					mutex.ReleaseMutex();
				}
				mutex.Close();
			}
		}
	}
}
