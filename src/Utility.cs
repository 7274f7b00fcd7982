/*
 * Holds the shared data types and helpers of the namespace. ModelNumber is a plain record of a
 * name, a model number and an auxiliary number, and GetModelNumberArray returns the table of them.
 * GroupData keeps a group ID, an alias and a set of terminals keyed by GetTerminalKey, which packs
 * a manufacturer byte and an ID into one UInt32, so lookup, add and remove all go through the same
 * key. Utility also derives map zoom levels and the bounding box and center of a set of positions,
 * computes a byte checksum, and exposes fixed serial rates, map names, buffer sizes and command
 * frames.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace GP_PV1D
{
    /// <summary>
    /// A plain record with public fields; the constructor only copies its three arguments into
    /// them.
    /// </summary>
    [Serializable]
    /* 機種番号 */
    public class ModelNumber
    {
        /* 名称 */
        public string name;
        /* モデルNo/データID */
        public UInt16 model;
        /* 補助No */
        public UInt16 auxiliary;

        public ModelNumber(string argname, UInt16 argmodel, UInt16 argauxiliary)
        {
            name = argname;
            model = argmodel;
            auxiliary = argauxiliary;
        }
    }

    /* GroupData: 任意のグループ情報を保持する */
    [Serializable]
    public class GroupData : IComparable
    {
        /* グループID */
        private UInt32 groupid;
        public void SetGroupID(UInt32 arggroupid)
        {
            groupid = arggroupid;
        }
        public UInt32 GetGroupID()
        {
            return groupid;
        }

        /* グループエイリアス */
        private string alias;
        public string GetAlias()
        {
            return alias;
        }
        public void SetAlias(string argalias)
        {
            alias = argalias;
        }

        /* 登録端末リスト */
        private SortedDictionary<UInt32, TerminalData> terminallist = new SortedDictionary<uint, TerminalData>();

        /* コンストラクタ */
        public GroupData(UInt32 argid)
        {
            /* 保持データを初期化 */
            terminallist.Clear();
            /* 引数で指定された値を設定 */
            groupid = argid;
            // Alias starts as an empty string rather than null, so GetAlias returns "" until
            // SetAlias is called.
            alias = "";
        }

        /* Compare:並べ替え比較用 */
        public int Compare(object x, object y)
        {
            // Nulls sort before any group and two nulls are equal; non-null arguments must both be
            // GroupData or ArgumentException is thrown, and their order then comes from CompareTo.
            if ((x == null) && (y == null))
            {
                return 0;
            }
            else if (x == null)
            {
                return -1;
            }
            else if (y == null)
            {
                return 1;
            }
            else if (x is GroupData == false)
            {
                throw new ArgumentException();
            }
            else if (y is GroupData == false)
            {
                throw new ArgumentException();
            }
            else
            {
                return ((GroupData)x).CompareTo((GroupData)y);
            }
        }

        /* CompareTo:並べ替え比較用(インスタンス対象) */
        public int CompareTo(object x)
        {
            // Any group sorts after null, and groups are ordered only by group ID, so alias and
            // terminals play no part: ID 3 sorts before ID 10.
            if (x == null)
            {
                return 1;
            }
            else if (x is GroupData == false)
            {
                throw new ArgumentException();
            }
            else
            {
                return groupid.CompareTo(((GroupData)x).GetGroupID());
            }
        }

        /* Count:登録端末数を取得する */
        public int Count()
        {
            return terminallist.Count;
        }

        /* GetTerminalArray:登録端末の配列を取得する */
        public TerminalData[] GetTerminalArray()
        {
            // An empty group yields null, not an empty array, so callers must check for null.
            // Otherwise the values come out in ascending key order, that is by manufacturer byte,
            // then by the low 24 bits of the ID.
            if (terminallist.Count == 0) return null;
            TerminalData[] d = new TerminalData[terminallist.Count];
            terminallist.Values.CopyTo(d, 0);
            return d;
        }

        /* GetTerminal:IDをキーにして登録端末を取得する */
        public TerminalData GetTerminal(byte argmanufacturer, UInt32 argid)
        {
            TerminalData td = null;
            // The lookup uses the same packed key as AddTerminal, so only the low 24 bits of argid
            // take part in the match.
            if (true == terminallist.TryGetValue(Utility.GetTerminalKey(argmanufacturer, argid), out td))
            {
                return td;
            }
            else
            {
                return null;
            }
        }

        /* AddTerminal:登録端末を追加する 機器IDをキーにして格納 登録済みの場合は追加しない */
        public void AddTerminal(TerminalData argtd)
        {
            // Adding is skipped without error when a terminal with the same key is already stored;
            // the stored object is kept and argtd is dropped. Checking first also keeps
            // SortedDictionary.Add from throwing on a duplicate key.
            if (GetTerminal(argtd.GetManufacturer(), argtd.GetID()) == null)
            {
                terminallist.Add(Utility.GetTerminalKey(argtd.GetManufacturer(), argtd.GetID()), argtd);
            }
        }

        /* RemoveTerminal:登録済み情報から登録端末を削除する(オブジェクトが同じ場合) */
        public bool RemoveTerminal(TerminalData argtd)
        {
            // Removal matches by key only, so a stored terminal with the same manufacturer and low
            // 24 ID bits is removed even if it is a different object; returns false when none was
            // stored.
            return terminallist.Remove(Utility.GetTerminalKey(argtd.GetManufacturer(), argtd.GetID()));
        }

        /* RemoveTerminal:登録済み情報から登録端末を削除する(機器IDが同じ場合) */
        public bool RemoveTerminal(byte argmanufacturer, UInt32 argid)
        {
            return terminallist.Remove(Utility.GetTerminalKey(argmanufacturer, argid));
        }

        /* Copy:コピーを作成する */
        public static GroupData Copy(GroupData src)
        {
            /* ディープコピー用 */
            BinaryFormatter bf = new BinaryFormatter();
            // The copy is made by serializing src into memory and reading it back, which yields a
            // deep copy of the whole object graph, terminals included; every reachable type must
            // be serializable or BinaryFormatter throws.
            MemoryStream ms = new MemoryStream();
            GroupData c = null;

            try
            {
                bf.Serialize(ms, src);
                // Rewinding is required because Serialize leaves the position at the end of the
                // stream, where Deserialize would find nothing to read.
                ms.Position = 0;
                c = (GroupData)bf.Deserialize(ms);
            }
            finally
            {
                // The stream is closed even when serialization fails; the exception still
                // propagates, so c is returned only on success.
                ms.Close();
            }

            return c;
        }
    }

    /* 各種ユーティリティ */
    public class Utility
    {
        /* SafeCreateDirectory: ディレクトリが存在しない場合に作成する */
        public static System.IO.DirectoryInfo SafeCreateDirectory(string argpath)
        {
            // Returns null when the directory already exists and the new DirectoryInfo only when
            // it was created here, so a caller can tell the two cases apart.
            if (System.IO.Directory.Exists(argpath))
            {
                return null;
            }

            return System.IO.Directory.CreateDirectory(argpath);
        }

        /* GetTerminalKey: ID->Keyに変換する */
        public static UInt32 GetTerminalKey(byte argmanufacturer, UInt32 argid)
        {
            // Manufacturer goes in the top 8 bits and the ID keeps only its low 24 bits:
            // manufacturer 0x02 with ID 0x12345678 gives 0x02345678. IDs that agree in their low
            // 24 bits under the same manufacturer map to one key.
            return (((UInt32)argmanufacturer << 24) | (argid & 0x00ffffff));
        }

        /* GetZoomLevel_Yahoo: 2点を表示できるYahoo!地図のズームレベルを取得 */
        public static int GetZoomLevel_Yahoo(double pos1_latitude, double pos1_longitude, double pos2_latitude, double pos2_longitude, int width, int height, bool twice = true)
        {
            double latitude_dif;
            double longitude_dif;
            // With twice set the span is doubled, which lowers each log term by exactly 1 before
            // flooring, so the result is one level smaller unless a clamp applies.
            if (twice)
            {
                latitude_dif = Math.Abs(pos2_latitude - pos1_latitude) * 2;
                longitude_dif = Math.Abs(pos2_longitude - pos1_longitude) * 2;
            }
            else
            {
                latitude_dif = Math.Abs(pos2_latitude - pos1_latitude);
                longitude_dif = Math.Abs(pos2_longitude - pos1_longitude);
            }
            byte lat = 0;
            if (latitude_dif != 0)
            {
                // Level = floor(log2(180) + log2(height) - log2(span) - 7), clamped to 1..20.
                // Example: height 256 and a doubled span of 1 degree give 7.49 + 8 - 0 - 7 = 8.49,
                // so level 8.
                lat = Convert.ToByte(Math.Max(1, Math.Min(20, Math.Floor((Math.Log(180d, 2d) + Math.Log(height, 2d)) - Math.Log(latitude_dif, 2d) - 7d))));
            }
            else
            {
                // Equal latitudes would make the log infinite, so the maximum level is used and
                // the other axis decides.
                lat = 20;
            }
            byte lng = 0;
            if (longitude_dif != 0)
            {
                lng = Convert.ToByte(Math.Max(1, Math.Min(20, Math.Floor((Math.Log(360d, 2d) + Math.Log(width, 2d)) - Math.Log(longitude_dif, 2d) - 7d))));
            }
            else
            {
                lng = 20;
            }
            // The smaller level wins so that both axes fit: with width 512 and a longitude span of
            // 1, the longitude level is floor(8.49 + 9 - 7) = 10, and against the latitude level 8
            // above the result is 8.
            return Math.Min(lat, lng);
        }

        /* GetZoomLevel_OSM: 2点を表示できるOpenStreetMapのズームレベルを取得 */
        public static int GetZoomLevel_OSM(double pos1_latitude, double pos1_longitude, double pos2_latitude, double pos2_longitude, int width, int height, bool twice = true)
        {
            double latitude_dif;
            double longitude_dif;
            if (twice)
            {
                latitude_dif = Math.Abs(pos2_latitude - pos1_latitude) * 2;
                longitude_dif = Math.Abs(pos2_longitude - pos1_longitude) * 2;
            }
            else
            {
                latitude_dif = Math.Abs(pos2_latitude - pos1_latitude);
                longitude_dif = Math.Abs(pos2_longitude - pos1_longitude);
            }
            byte lat = 0;
            if (latitude_dif != 0)
            {
                // Same formula as the Yahoo! version but with 8 subtracted and a clamp to 0..19,
                // so for the same inputs the level is one lower unless a bound applies; the
                // earlier latitude example gives 7.
                lat = Convert.ToByte(Math.Max(0, Math.Min(19, Math.Floor((Math.Log(180d, 2d) + Math.Log(height, 2d)) - Math.Log(latitude_dif, 2d) - 8d))));
            }
            else
            {
                // A zero span again falls back to the highest level, here 19.
                lat = 19;
            }
            byte lng = 0;
            if (longitude_dif != 0)
            {
                lng = Convert.ToByte(Math.Max(0, Math.Min(19, Math.Floor((Math.Log(360d, 2d) + Math.Log(width, 2d)) - Math.Log(longitude_dif, 2d) - 8d))));
            }
            else
            {
                lng = 19;
            }
            return Math.Min(lat, lng);
        }

        /* GetCenter: PositionDataが持つ値からCenterと最大値最小値を計算して取得 */
        public static void GetCenter(PositionData[] argpd, out double center_latitude, out double center_longitude, out double max_latitude, out double max_longitude, out double min_latitude, out double min_longitude)
        {
            // All outputs start at 0, which is also what a null array or one holding only null
            // entries returns.
            center_latitude = 0;
            center_longitude = 0;
            max_latitude = 0;
            max_longitude = 0;
            min_latitude = 0;
            min_longitude = 0;

            if (argpd == null)
            {
                return;
            }

            for (UInt32 i = 0; i < argpd.Length; i++)
            {
                /* 未設定(null)の位置は除外 */
                if (argpd[i] == null)
                {
                    continue;
                }
                else if (max_latitude == 0)
                {
                    // A running value of exactly 0 counts as not yet set, so the first non-null
                    // position seeds each of the four bounds and later positions only widen them.
                    max_latitude = argpd[i].GetLatitude();
                }
                else if (max_latitude < argpd[i].GetLatitude())
                {
                    max_latitude = argpd[i].GetLatitude();
                }

                if (max_longitude == 0)
                {
                    max_longitude = argpd[i].GetLongitude();
                }
                else if (max_longitude < argpd[i].GetLongitude())
                {
                    max_longitude = argpd[i].GetLongitude();
                }

                if (min_latitude == 0)
                {
                    min_latitude = argpd[i].GetLatitude();
                }
                else if (min_latitude > argpd[i].GetLatitude())
                {
                    min_latitude = argpd[i].GetLatitude();
                }

                if (min_longitude == 0)
                {
                    min_longitude = argpd[i].GetLongitude();
                }
                else if (min_longitude > argpd[i].GetLongitude())
                {
                    min_longitude = argpd[i].GetLongitude();
                }
            }

            // The center is the middle of the bounding box, not the mean of the points: positions
            // (35, 139), (35.2, 139.1) and (36, 140) give center (35.5, 139.5).
            center_latitude = (max_latitude + min_latitude) / 2.0;
            center_longitude = (max_longitude + min_longitude) / 2.0;
        }

        /* GetCheckSum: start から length byteのチェックサムを計算する */
        public static byte GetCheckSum(byte[] argbytes, int start, int length)
        {
            // A range that runs past the end of the array, or a negative start or length, returns
            // 255 instead of throwing.
            if (argbytes.Length < (start + length)) return 255;
            if (start < 0) return 255;
            if (length < 0) return 255;

            int i = 0;
            // The sum starts from length, not 0, so the byte count is folded into the checksum:
            // bytes 0x10 and 0x20 with length 2 give 2 + 16 + 32 = 50, i.e. 0x32. A length of 0
            // gives 0.
            int s = length;
            for (i = 0; i < length; i++)
            {
                s += argbytes[start + i];
            }
            /* 下位8ビットをチェックサムとする */
            return (byte)(s & 0xff);
        }

        /* GetModelNumberArray: 機種番号一覧取得 */
        public static ModelNumber[] GetModelNumberArray()
        {
            // A new array is built on each call, so a caller may change it without affecting later
            // calls; it holds one model.
            return
                new ModelNumber[] {
                    new ModelNumber("DJ-PV1D",  0x4001, 0x21),
                };
        }

        /* SERIAL_RATES: シリアルボーレート文字列 */
        public static readonly String[] SERIAL_RATES =
        {
            "4800",
            "9600",
            "14400",
            "19200",
            "38400",
            "57600",
            "115200",
            "230400",
        };

        /* MAPS: 使用する地図名 */
        public static readonly String[] MAPS =
        {
            "Yahoo! JAPAN",
            "OpenStreetMap",
        };

        /* SERIALBUF_SIZE: シリアル受信バッファのサイズ */
        public static readonly int SERIALBUF_SIZE = 3 * 1024;
        /* COMMANDBUF_SIZE: コマンドバッファのサイズ */
        public static readonly int COMMANDBUF_SIZE = 512;

        /* COMMAND_ICF: ICF通信用コマンド */
        public static readonly byte[] COMMAND_ICF =
        {
            0xfe, 0xfe, 0xee, 0xef, 0xa0, 0x00, 0x00, 0x00, 0x00, 0x90, 0xfd,
        };
        /* COMMAND_0x81: コマンド0x81 */
        public static readonly byte[] COMMAND_0x81 =
        {
            0xfe, 0xfe, 0xee, 0xef, 0xa0, 0x81, 0x00, 0x00, 0xfd,
        };
        /* COMMAND_0x82: コマンド0x82 */
        public static readonly byte[] COMMAND_0x82 =
        {
            0xfe, 0xfe, 0xee, 0xef, 0xa0, 0x82, 0x04, 0xaa, 0xaa, 0xaa, 0xaa, 0xaa, 0xfd,
        };
        /* COMMAND_0x84: コマンド0x84 */
        public static readonly byte[] COMMAND_0x84 =
        {
            0xfe, 0xfe, 0xee, 0xef, 0xa0, 0x84, 0x00, 0x00, 0xfd,
        };
    }
}
