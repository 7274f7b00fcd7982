using System;

namespace GP_PV1D
{
    /* TerminalData: 登録された子機(端末)の情報を保持する */
    [Serializable]
    public class TerminalData
    {
        /* メーカーID */
        private byte manufacturer;
        public void SetManufacturer(byte argmanufacturer)
        {
            manufacturer = argmanufacturer;
        }
        public byte GetManufacturer()
        {
            return manufacturer;
        }

        /* 個体ID */
        private UInt32 id;
        public void SetID(UInt32 argid)
        {
            id = argid;
        }
        public UInt32 GetID()
        {
            return id;
        }

        /* エイリアス */
        private string alias = "";
        public string GetAlias()
        {
            return alias;
        }
        public void SetAlias(string argalias)
        {
            alias = argalias;
        }

        /* SetCommand: 子機ウェルカムのコマンドからメーカーIDと個体IDを取得する */
        public void SetCommand(byte[] argcommand)
        {
            // The frame is the shared receive buffer, so the values are copied out. Byte 7 is the
            // manufacturer and bytes 8 to 10 the ID, of which byte 8 keeps its low 5 bits, as in
            // PositionData.SetInfo.
            manufacturer = argcommand[7];
            id = ((UInt32)(argcommand[8] & 0x1f) << 16) | ((UInt32)argcommand[9] << 8) | (UInt32)argcommand[10];
        }

        /* GetCommand: 子機のサーチ(0x82)で送る4バイト(メーカーID、個体ID上位から) */
        public byte[] GetCommand()
        {
            return new byte[] {
                manufacturer,
                (byte)((id >> 16) & 0xff),
                (byte)((id >> 8) & 0xff),
                (byte)(id & 0xff),
            };
        }

        /* GetTerminalKey: ツリーやリストのキー */
        public UInt32 GetTerminalKey()
        {
            return Utility.GetTerminalKey(manufacturer, id);
        }

        /* Equals: 同じメーカーIDと個体IDなら同じ端末とする */
        public override bool Equals(object obj)
        {
            // Group members and the full list are compared by terminal, not by object, so a copy
            // made by GroupData.Copy still counts as the same terminal in Except.
            TerminalData td = obj as TerminalData;
            return td != null && td.GetTerminalKey() == GetTerminalKey();
        }
        public override int GetHashCode()
        {
            return GetTerminalKey().GetHashCode();
        }
    }
}
