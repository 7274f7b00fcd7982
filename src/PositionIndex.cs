/*
 * Groups the position records of one transceiver, identified by manufacturer and terminal ID, for
 * one calendar day. The constructor fixes that key, and AddPositionData accepts a record only when
 * its manufacturer, ID, year, month and day all match the key. On a mismatch it logs both values
 * to the console and returns false. Accepted records go into a SortedSet, so they stay ordered by
 * PositionData's own comparison, and a record that compares equal to one already held is not
 * stored. GetPositionDataArray returns that ordered content as an array.
 */
using System;
using System.Collections.Generic;

namespace GP_PV1D {

    public class PositionIndex {

        /// <summary>
        /// 製造者識別
        /// </summary>
        private byte manufacturer;
        /// <summary>
        /// 送受信機の個体識別番号
        /// </summary>
        private UInt32 terminalid;
        /// <summary>
        /// 年
        /// </summary>
        private UInt16 year;
        /// <summary>
        /// 月
        /// </summary>
        private byte month;
        /// <summary>
        /// 日
        /// </summary>
        private byte day;
        /// <summary>
        /// PositionDataリスト
        /// </summary>
        private SortedSet<PositionData> positiondatalist = new SortedSet<PositionData>();

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="argmanufacturer">製造者識別</param>
        /// <param name="argid">個体識別番号</param>
        /// <param name="argyear">測位年</param>
        /// <param name="argmonth">測位月</param>
        /// <param name="argday">測位日</param>
        public PositionIndex(byte argmanufacturer, UInt32 argid, UInt16 argyear, byte argmonth, byte argday) {
            this.manufacturer = argmanufacturer;
            this.terminalid = argid;
            this.year = argyear;
            this.month = argmonth;
            this.day = argday;
            // The index is empty after construction; records arrive only through AddPositionData.
            this.positiondatalist.Clear();
        }
        /// <summary>
        /// 記録数の取得
        /// </summary>
        /// <returns></returns>
        public int Count() {
            return positiondatalist.Count;
        }
        /// <summary>
        /// PositionDataの配列を取得
        /// </summary>
        /// <returns></returns>
        public PositionData[] GetPositionDataArray() {
            // An empty index yields null, not a zero-length array, so callers must check for null
            // before using the result.
            if (positiondatalist.Count == 0) {
                return null;
            }
            // The array is sized to the current count, and CopyTo fills it in the set's sorted
            // order.
            PositionData[] list = new PositionData[positiondatalist.Count];
            positiondatalist.CopyTo(list);
            return list;
        }
        /// <summary>
        /// PositionIndexにPositionDataを追加
        /// </summary>
        /// <param name="argpositiondata"></param>
        /// <returns></returns>
        public bool AddPositionData(PositionData argpositiondata) {
            // PositionIndex の持つ情報(製造者、個体ID、年月日)とPositionData の情報(製造者、個体ID、年月日)が同じであることをチェック

            // 製造者
            if (argpositiondata.GetManufacturer() != this.manufacturer) {
                // Each check returns at the first field that differs, so the console shows only
                // that one mismatch.
                System.Console.WriteLine("PositionIndex - AddPositionData - データ不一致(製造者識別) 所持:" + this.manufacturer.ToString() + ", 引数:" + argpositiondata.GetManufacturer().ToString());
                return false;
            }

            // 個体ID
            if (argpositiondata.GetID() != this.terminalid) {
                System.Console.WriteLine("PositionIndex - AddPositionData - データ不一致(個体ID) 所持:" + this.terminalid.ToString() + ", 引数:" + argpositiondata.GetID().ToString());
                return false;
            }

            // 測位年
            if (argpositiondata.GetDateTime_JST().Year != this.year) {
                System.Console.WriteLine("PositionIndex - AddPositionData - データ不一致(年) 所持:" + this.year.ToString() + ", 引数:" + argpositiondata.GetDateTime_JST().Year.ToString());
                return false;
            }

            // 測位月
            if (argpositiondata.GetDateTime_JST().Month != this.month) {
                System.Console.WriteLine("PositionIndex - AddPositionData - データ不一致(月) 所持:" + this.month.ToString() + ", 引数:" + argpositiondata.GetDateTime_JST().Month.ToString());
                return false;
            }

            // 測位日
            if (argpositiondata.GetDateTime_JST().Day != this.day) {
                System.Console.WriteLine("PositionIndex - AddPositionData - データ不一致(日) 所持:" + this.day.ToString() + ", 引数:" + argpositiondata.GetDateTime_JST().Day.ToString());
                return false;
            }

            // SortedSet.Add returns false when an element comparing equal already exists, so a
            // duplicate also yields false but, unlike a key mismatch, writes nothing to the
            // console.
            return positiondatalist.Add(argpositiondata);
        }
        /// <summary>
        /// 製造者識別を取得
        /// </summary>
        /// <returns></returns>
        public byte GetManufacturer() {
            return this.manufacturer;
        }
        /// <summary>
        /// 個体識別番号を取得
        /// </summary>
        /// <returns></returns>
        public UInt32 GetID() {
            return this.terminalid;
        }
        /// <summary>
        /// 年を取得
        /// </summary>
        /// <returns></returns>
        public UInt16 GetYear() {
            return year;
        }
        /// <summary>
        /// 月を取得
        /// </summary>
        /// <returns></returns>
        public byte GetMonth() {
            return this.month;
        }
        /// <summary>
        /// 日を取得
        /// </summary>
        /// <returns></returns>
        public byte GetDay() {
            return day;
        }
    }
}
