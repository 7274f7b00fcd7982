/*
 * Keeps the registry of terminals and of the groups that hold them, in two sorted dictionaries.
 * Terminals are registered once in the master list and then attached to groups, and removing one
 * from the master list also detaches it from every group. Group IDs run from 0 to 99, are handed
 * out lowest-free-first, and are kept packed on removal by swapping later groups down. The array
 * getters return null rather than an empty array.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace GP_PV1D {
	[Serializable]
	public class TerminalIndex {

		/// <summary>
		/// Master list of all terminals, keyed by Utility.GetTerminalKey of manufacturer and ID.
		/// </summary>
		private SortedDictionary<uint, TerminalData> terminallist;
		/// <summary>
		/// Groups keyed by group ID; ReplaceGroup and OverwriteGroup keep each key equal to the
		/// stored group's own ID.
		/// </summary>
		private SortedDictionary<uint, GroupData> grouplist;

		//--------------------

		public TerminalIndex() {

			this.terminallist = new SortedDictionary<uint, TerminalData>();
			this.grouplist = new SortedDictionary<uint, GroupData>();
		}

		//--------------------

		public int Count_Terminal() {

			return this.terminallist.Count;
		}
		public int Count_Group() {

			return this.grouplist.Count;
		}

		//--------------------

		public TerminalData[] GetTerminalArray() {

			if (this.terminallist.Count == 0) {
				return null;
			}

			TerminalData[] terminal_array = new TerminalData[this.terminallist.Count];

			// 端末リストの値をColeectionにコピー
			this.terminallist.Values.CopyTo(terminal_array, 0);

			return terminal_array;
		}
		public GroupData[] GetGroupArray() {

			if (this.grouplist.Count == 0) {
				return null;
			}

			GroupData[] group_array = new GroupData[this.grouplist.Count];

			// グループリストの値をColeectionにコピー
			this.grouplist.Values.CopyTo(group_array, 0);

			return group_array;
		}

		//--------------------

		/// <summary>
		/// グループに属していない端末のリストを返します
		/// </summary>
		public TerminalData[] GetUndefinedTerminalList() {

			// 全端末リスト
			TerminalData[] terminal_result = this.GetTerminalArray();

			if (terminal_result == null) {
				// 端末リストが空ならnullを返却
				return null;
			}

			// 全グループリスト
			GroupData[] group_result = this.GetGroupArray();

			if (group_result == null) {
				// グループリストが空なら全端末リストを返却
				return terminal_result;
			}

			// 全グループをループ
			for (uint i = 0; i < group_result.Length; i++) {

				// 端末リストが空のグループは除外
				if (group_result[i].Count() > 0) {

					// グループに属する端末をすべて除外
					terminal_result =
						terminal_result
							.Except(
								group_result[i].GetTerminalArray()
							)
							.ToArray();
				}
			}

			// Each non-empty group's terminals were subtracted with LINQ Except, which compares by
			// TerminalData's equality and also drops duplicates; if every terminal belongs to some
			// group, the result is null.
			if (terminal_result.Length == 0) {
				// 端末リストが空ならnullを返却
				return null;
			}

			return terminal_result;
		}

		/// <summary>
		/// リストから端末を返します
		/// </summary>
		public TerminalData GetTerminal(byte argmanufacturer, uint argid) {

			TerminalData result = null;

			if (this.terminallist.TryGetValue(Utility.GetTerminalKey(argmanufacturer, argid), out result)) {

				return result;
			}

			return null;
		}

		/// <summary>
		/// リストからグループを返します
		/// </summary>
		public GroupData GetGroup(uint argid) {

			GroupData result = null;

			if (grouplist.TryGetValue(argid, out result)) {

				return result;
			}

			return null;
		}

		//--------------------

		/// <summary>
		/// 端末リストに端末を登録する
		/// </summary>
		public void AddTerminal(TerminalData argtd) {

			// 登録済みチェック
			if (this.GetTerminal(argtd.GetManufacturer(), argtd.GetID()) != null) {

				// A duplicate key is ignored with only a console message, so the first
				// registration stays in place.
				Console.WriteLine("TerminalIndex - AddTerminal - 登録済みID");
				return;
			}

			// 登録
			this.terminallist.Add(Utility.GetTerminalKey(argtd.GetManufacturer(), argtd.GetID()), argtd);
		}

		/// <summary>
		/// 端末リストから端末を削除し
		/// グループからも削除する
		/// </summary>
		public bool RemoveTerminal(byte argmanufacturer, uint argid) {

			// 削除
			if (!this.terminallist.Remove(Utility.GetTerminalKey(argmanufacturer, argid))) {

				// An unknown terminal returns false before any group is touched.
				Console.WriteLine("TerminalIndex - RemoveTerminal - 全端末リスト削除失敗");
				return false;
			}

			//全グループから削除

			// グループリストを取得
			GroupData[] remove_group_list = this.GetGroupArray();

			if (remove_group_list == null) {

				return true;
			}

			// グループリスト数取得
			int remove_group_list_count = remove_group_list.Length;

			if (remove_group_list_count == 0) {

				return true;
			}

			// 端末を削除
			for (uint i = 0; i < remove_group_list_count; i++) {

				// Every group is asked to drop the terminal by manufacturer and ID, whether or not
				// it holds it.
				remove_group_list[i].RemoveTerminal(argmanufacturer, argid);
			}

			return true;
		}

		//--------------------

		/// <summary>
		/// グループに端末を登録する
		/// </summary>
		public void AddTerminalGroup(TerminalData argtd, uint arggroupid) {

			// リストからグループ取得
			GroupData result = this.GetGroup(arggroupid);

			// 取得できなかったら終了
			if (result == null) {

				// A missing group is ignored silently; this method never touches the master list,
				// so a terminal can be in a group without being registered there.
				return;
			}

			// 登録
			result.AddTerminal(argtd);
		}

		/// <summary>
		/// グループから端末を削除する
		/// </summary>
		public void RemoveTerminalGroup(TerminalData argtd, uint arggroupid) {

			// リストからグループ取得
			GroupData result = this.GetGroup(arggroupid);

			// 取得できなかったら終了
			if (result == null) {

				return;
			}

			//削除
			result.RemoveTerminal(argtd);
		}

		//--------------------

		/// <summary>
		/// グループリストにグループを登録する
		/// </summary>
		public GroupData AddGroup() {
			
			// With IDs 0, 1 and 3 in use, the loop stops at 2 and creates group 2; when all 100
			// IDs are taken this stays null.
			GroupData ret_group_data = null;

			// リストに空きIDがあるか探す
			for (uint i = 0; i < 100; i++) {
				// Takes the lowest ID from 0 to 99 not yet in use; null when all are in use.
				if (this.GetGroup(i) == null) {

					// 空きIDが見つかれば登録
					ret_group_data = new GroupData(i);
					this.grouplist.Add(i, ret_group_data);
					break;
				}
			}

			return ret_group_data;
		}

		/// <summary>
		/// グループリストからグループを削除する
		/// </summary>
		public bool RemoveGroup(uint argid) {

			// グループを取得
			GroupData gd = this.GetGroup(argid);

			// Example with groups 0 to 3 and empty group 1: the loop swaps 1 with 2, then 2 with
			// 3, moving the empty group to ID 3, and the last key, Count - 1 = 3, is removed; this
			// relies on the IDs being 0 to Count - 1.
			if (gd == null) {

				Console.WriteLine("TerminalIndex - RemoveGroup - グループ不存在");
				return false;
			}

			// グループが空でなければエラー
			if (gd.Count() != 0) {

				// Only an empty group can be removed; its terminals must be taken out first.
				Console.WriteLine("TerminalIndex - RemoveGroup - グループに端末が存在");
				return false;
			}

			// 最後尾以外のグループに対して処理
			for (uint i = gd.GetGroupID(); i < this.grouplist.Count - 1; i++) {

				// 空きIDのグループを次のグループと入れ替える
				this.ReplaceGroup(i, i + 1);
			}

			// 後尾グループを削除
			return this.grouplist.Remove((uint)(this.grouplist.Count - 1));
		}

		/// <summary>
		/// グループリスト内のグループの端末リストを上書き
		/// </summary>
		public bool OverwriteGroup(GroupData arggd) {

			// 削除
			if(!this.grouplist.Remove(arggd.GetGroupID())) {

				return false;
			}

			// Re-adding under the same ID replaces the whole group object; a group whose ID is not
			// in the list makes this return false instead of being added.
			this.grouplist.Add(arggd.GetGroupID(), arggd);

			return true;
		}

		//--------------------

		public bool ReplaceGroup(uint argid1, uint argid2) {

			// ID1のグループを取得
			GroupData gd1 = this.GetGroup(argid1);
			
			if (gd1 == null) {

				Console.WriteLine("TerminalIndex - ReplaceGroup - 引数1グループ不存在");
				return false;
			}
			
			// ID2のグループを取得
			GroupData gd2 = this.GetGroup(argid2);

			if (gd2 == null) {

				Console.WriteLine("TerminalIndex - ReplaceGroup - 引数2グループ不存在");
				return false;
			}

			// 削除
			if (!this.grouplist.Remove(argid1)) {

				Console.WriteLine("TerminalIndex - ReplaceGroup - 引数1グループ削除失敗");
				return false;
			}

			if (!this.grouplist.Remove(argid2)) {

				Console.WriteLine("TerminalIndex - ReplaceGroup - 引数2グループ削除失敗");
				// Puts the first group back so a failed swap leaves the list as it was.
				this.grouplist.Add(argid1, gd1);
				return false;
			}

			// IDを入れ替え
			gd1.SetGroupID(argid2);
			// Each group's own ID is changed before re-adding so the dictionary key and GetGroupID
			// stay equal.
			gd2.SetGroupID(argid1);
			
			// SortedDictionary内の２つの値（GroupData）を入れ替え
			this.grouplist.Add(argid1, gd2);
			this.grouplist.Add(argid2, gd1);

			return true;
		}
	}
}
