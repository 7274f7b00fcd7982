/*
 * Maintains a serial link to a transceiver: it opens the port from the main form's settings, runs
 * a 100 ms polling loop on a background task driven by the form's status value, and reassembles
 * and checks incoming frames. Received bytes go from the port into serialbuf under lock_device,
 * then into readqueue, then into commandbuf via QueueRead and RemoveHead, where AnalyzeRecvCommand
 * checks preamble, postamble and checksum. Valid frames addressed to this station become
 * TerminalData or PositionData handed to DataProcessingTh. SendMessage stamps pending 0x81 and
 * 0x82 requests into time_terminalinfo and time_positioninfo, which the receive handler clears and
 * the loop in Run watches for timeouts. Status 16 sends the ICF command and moves to 32; status 0
 * ends the loop and closes the port.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Threading;
using System.Threading.Tasks;
using System.IO.Ports;

namespace GP_PV1D
{
    public class ConnectTransceiver
    {
        MainForm mainform;

        SerialPort sp = new SerialPort();

        /// <summary>
        /// Raw chunk read from the port; each read takes at most SERIALBUF_SIZE bytes.
        /// </summary>
        byte[] serialbuf;
        /// <summary>
        /// Byte count of the current chunk, set inside lock_device and used afterwards inside
        /// lock_readque to copy the chunk into the queue.
        /// </summary>
        int mreadsize;
        /// <summary>
        /// Bytes not yet moved into commandbuf; guarded by lock_readque.
        /// </summary>
        Queue<byte> readqueue = new Queue<byte>();
        /// <summary>
        /// Frame being assembled; only the first nowsize bytes are valid, and they persist between
        /// calls so a partial frame resumes when more bytes arrive.
        /// </summary>
        byte[] commandbuf;
        int postamblepos;
        int nowsize;
        /// <summary>
        /// True when bytes 2 and 3 of the frame are EF EE; only such frames are decoded.
        /// </summary>
        bool destinationcheck;
        /// <summary>
        /// Length byte at index 6; a full frame in status 32 is 9 + datasize bytes long.
        /// </summary>
        int datasize;
        int datapos;
        long checksum;

        /// <summary>
        /// Serializes port reads in SerialRecv with writes in SendMessage.
        /// </summary>
        object lock_device = new object();
        object lock_readque = new object();

        long nowtime;
        long lastsend;
        long lastrecv;
        /// <summary>
        /// Zero means no 0x81 request is pending; otherwise the tick count when it was sent.
        /// </summary>
        long time_terminalinfo;
        /// <summary>
        /// Zero means no 0x82 request is pending, 1 is a marker set when the matching reply
        /// reported an invalid state, and any other value is the send time in ticks.
        /// </summary>
        long time_positioninfo;
        /// <summary>
        /// Bytes 7 to 10 of the last 13-byte 0x82 command, compared with bytes 7 to 10 of each
        /// position report to recognise the reply.
        /// </summary>
        byte[] command_positioninfo_send;
        byte[] command_positioninfo_recv;

        TerminalData terminaldata;
        PositionData positiondata;
        DataProcessingTh dataprocessingth;

        //コンストラクタ
        public ConnectTransceiver(MainForm argmainform)
        {
            //データ初期化
            mainform = argmainform;
            serialbuf = Enumerable.Repeat((byte)0, Utility.SERIALBUF_SIZE).ToArray();
            commandbuf = Enumerable.Repeat((byte)0, Utility.COMMANDBUF_SIZE).ToArray();
            command_positioninfo_send = Enumerable.Repeat((byte)0, 4).ToArray();
            command_positioninfo_recv = Enumerable.Repeat((byte)0, 4).ToArray();

            dataprocessingth = new DataProcessingTh(mainform);
        }

        //非同期MessageBoxを表示する
        public void ShowMessageBox(string argstring, MessageBoxButtons argbutton = MessageBoxButtons.OK, MessageBoxIcon argicon = MessageBoxIcon.None)
        {
            Task.Factory.StartNew(() =>
            {
                mainform.ShowMessageBox(argstring, argbutton, argicon);
            });
        }



        //Transceiverと接続する
        //[処理タイミング]MainFormから実行される
        public void Run()
        {
            Task.Factory.StartNew(() =>
            {
                //初期化
                time_terminalinfo = 0;
                time_positioninfo = 0;

                //=============================================================
                //シリアルポートを開く
                if (OpenSerialPort() != true)
                {
                    ShowMessageBox("接続できませんでした。", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    mainform.SetStatus(0);
                    return;
                }

                //=============================================================
                while (mainform.GetStatus() != 0)
                {

                    //----------------------
                    //通信エリアに送信
                    if (mainform.GetStatus() == 16)
                    {
                        // Copies the 11-byte ICF template and writes model and auxiliary as
                        // big-endian 16-bit values into bytes 5 to 8; for example model 0x1234
                        // gives byte 5 = 0x12 and byte 6 = 0x34.
                        Byte[] command = new Byte[11];
                        Array.Copy(Utility.COMMAND_ICF,0,command,0,11);
                        command[5] = (byte)((mainform.GetSettings().comport.modelnumber.model>>8) & 0xff);
                        command[6] = (byte)((mainform.GetSettings().comport.modelnumber.model) & 0xff);
                        command[7] = (byte)((mainform.GetSettings().comport.modelnumber.auxiliary >> 8) & 0xff);
                        command[8] = (byte)((mainform.GetSettings().comport.modelnumber.auxiliary) & 0xff);
                        SendMessage(command);
                        // Status 32 is set before 0x81 goes out, so the wait branch below runs on
                        // this same pass; lastrecv is reset so the 10-second timeout counts from
                        // now, and SendMessage sets time_terminalinfo.
                        mainform.SetStatus(32);
                        lastrecv = DateTime.Now.Ticks;
                        SendMessage(Utility.COMMAND_0x81);
                    }

                    //---------------------
                    //親機・子機の応答を確認
                    //↓待ち
                    if (mainform.GetStatus() == 32)
                    {
                        // One tick is 100 ns, so TicksPerSecond * 10 is 100,000,000 ticks; the
                        // timeout fires only if no byte at all has arrived for 10 s, since
                        // SerialRecv updates lastrecv on every receive event.
                        nowtime = DateTime.Now.Ticks;
                        //--------------------
                        //親機の応答を確認
                        if (time_terminalinfo != 0)
                        {
                            //一定時間内にデータが返ってこない場合はタイムアウト
                            if (nowtime - lastrecv >= TimeSpan.TicksPerSecond * 10)
                            {
                                ShowMessageBox("親機から応答がありません。", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                mainform.SetStatus(0);

                                time_terminalinfo = 0;
                            }
                        }
                        //5秒おきに再送
                        else if (nowtime - lastsend >= TimeSpan.TicksPerSecond * 5 && nowtime - lastrecv >= TimeSpan.TicksPerSecond * 5)
                        {
                            // After a welcome frame clears time_terminalinfo, 0x81 is resent once
                            // both sending and receiving have been quiet for 5 s, which sets
                            // time_terminalinfo again and restarts the 10-second watch.
                            SendMessage(Utility.COMMAND_0x81);
                        }
                        //--------------------
                        //子機の応答を確認
                        if (time_positioninfo == 1)//子機の位置情報がない場合
                        {
                            // The marker 1 comes from the receive handler when the reply to the
                            // pending 0x82 reported an invalid state; search is re-enabled because
                            // SendMessage disabled it.
                            ShowMessageBox("子機の位置情報がありません。", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            time_positioninfo = 0;
                            mainform.SetSearchActive(true);
                        }
                        else if (time_positioninfo != 0 && nowtime - time_positioninfo >= TimeSpan.TicksPerSecond * 9)//子機から応答がない場合
                        {
                            // No matching position report within 9 s of the 0x82 send.
                            ShowMessageBox("子機から応答がありません。", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            time_positioninfo = 0;
                            mainform.SetSearchActive(true);
                        }
                    }





                    try
                    {
                        // The 100 ms sleep sets the polling granularity, so every timeout above is
                        // accurate only to about that.
                        Thread.Sleep(100);
                    }
                    catch (Exception)
                    {
                    }
                }
                // Reached once status becomes 0, whether from a timeout above, from Disconnect or
                // from elsewhere in the form.
                CloseSerialPort();

                mainform.SetStatus(0);
            });
        }


        //「3.3 全 2 共通仕様(COMポート)」に従って設定
        bool OpenSerialPort()
        {
            try
            {
                // Closing first also detaches SerialRecv, so the handler is not attached twice on
                // reopen.
                if (sp.IsOpen == true)
                {
                    CloseSerialPort();
                }

                // An empty port name or negative baud rate fails without touching the port.
                if (mainform.GetSettings().comport.ComPortName.Length <= 0)
                {
                    return false;
                }

                if (mainform.GetSettings().comport.BaudRate < 0)
                {
                    return false;
                }

                sp.PortName = mainform.GetSettings().comport.ComPortName;
                sp.BaudRate = mainform.GetSettings().comport.BaudRate;
                sp.DataBits = 8;                 //データ長(Ndata) = 8bit
                sp.Parity = Parity.None;        //パリティ(P) = None
                sp.StopBits = StopBits.One;      //ストップビット(Nstop) = 1bit
                sp.Handshake = Handshake.None;   //フロー制御(F) = None
                sp.ReadTimeout = 500;
                sp.WriteTimeout = 500;

                sp.Open();

                // Attached only after Open succeeds; if Open throws, the catch returns false with
                // no handler attached.
                sp.DataReceived += SerialRecv;      //受信イベントは後ではずせるように外で記述
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }

        //シリアルポートを閉める
        void CloseSerialPort()
        {
            try
            {
                // Closing a port that is not open does nothing.
                if (sp.IsOpen != true)
                {
                    return;
                }

                // Detached before Close so no receive event runs against a closed port.
                sp.DataReceived -= SerialRecv;      //受信イベントがあったら直ちに外す
                sp.Close();
            }
            catch (Exception)
            {
            }
        }


        void SerialRecv(object argsender, EventArgs arge)
        {
            // Stamped on every receive event even if no byte is read; the loop in Run uses it for
            // both its timeout and its resend timing.
            lastrecv = DateTime.Now.Ticks;
            
            // Drains the port chunk by chunk until BytesToRead is 0; any exception ends the drain
            // silently.
            try
            {
                while (true)
                {
                    lock (lock_device)
                    {
                        if (sp.BytesToRead <= 0)
                        {
                            break;
                        }
                        mreadsize = sp.BytesToRead;
                        if (mreadsize > Utility.SERIALBUF_SIZE)
                        {
                            mreadsize = Utility.SERIALBUF_SIZE;
                        }
                        sp.Read(serialbuf, 0, mreadsize);
                    }
                    lock (lock_readque)
                    {
                        for (uint inum = 0; inum < mreadsize; inum++)
                        {
                            // Each chunk is queued and then parsed under the same lock, with
                            // AnalyzeRecvCommand called until it returns false because it needs
                            // more bytes.
                            readqueue.Enqueue(serialbuf[inum]);
                        }
                        while (AnalyzeRecvCommand() == true);
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        //受け取ったコマンドを解析
        bool AnalyzeRecvCommand()
        {
            //---------------------
            //プリアンブルの環境・宛先をチェック
            //「9.1 プリアンブル確認処理」
            if (nowsize < 4)
            {
                // Returns true when it consumed or discarded bytes and should be called again,
                // false when the queue holds too few bytes; first tops commandbuf up to the 4
                // preamble and destination bytes.
                if (QueueRead(4 - nowsize) != true)
                {
                    //読み込めなかったら中断して次に繋ぐ
                    return false;
                }
            }
            // Resynchronises by dropping one byte; for example 00 FE FE EF becomes FE FE EF and
            // waits for a fourth byte.
            if (commandbuf[0] != 0xfe || commandbuf[1] != 0xfe)
            {
                //環境違い、1バイト分捨ててやり直し→次に繋ぐ
                RemoveHead(1);
                return true;
            }
            if (commandbuf[2] == 0xef && commandbuf[3] == 0xee)
            {
                //自局宛て
                destinationcheck = true;
            }
            else
            {
                //他局宛て
                destinationcheck = false;
            }

            //---------------------
            //データを解析
            //「9.2 データフィールドの解析処理」
            if (mainform.GetStatus() == 32)
            {
                //---------------------
                //データ領域のサイズを読み、解析する必要があるかを判定
                //「2.1.2 データフィールド」
                if (nowsize < 7)
                {
                    if (QueueRead(7 - nowsize) != true)
                    {
                        //読み込めなかったら中断して次に繋ぐ
                        return false;
                    }
                }
                // Frame layout: FE FE, two destination bytes, source type at 4, command at 5,
                // length n at 6, data at 7 to 6+n, checksum at 7+n, FD at 8+n; with n = 4 the
                // frame is 13 bytes with FD at index 12.
                datasize = commandbuf[6];
                if (nowsize < 9 + datasize)
                {
                    if (QueueRead(9 + datasize - nowsize) != true)
                    {
                        //読み込めなかったら中断して次に繋ぐ
                        return false;
                    }
                }
                //----------
                //ポストアンブルが来ていないor不正データなので、最初の1バイト分捨てて次へ
                if (commandbuf[8 + datasize] != 0xfd)
                {
                    //不正データ、最初の1バイトを捨てる→次に繋ぐ
                    RemoveHead(1);
                    return true;
                }

                //----------
                //チェックサムの計算
                //「2.2 チェックサム」
                checksum = datasize;
                datapos = 0;
                while (datapos < datasize)
                {
                    checksum += commandbuf[7 + datapos];
                    datapos++;
                }
                checksum = checksum & 0x00ff;
                if (checksum != commandbuf[7 + datasize])
                {
                    //不正データ、最初の1バイトを捨てる→次に繋ぐ
                    RemoveHead(1);
                    return true;
                }
                //チェック完了
                //----------
                //データ解析
                if (destinationcheck == true)
                {
                    // Only frames from source type 0xA0 to this station are decoded, but every
                    // valid frame is still removed from the buffer below.
                    if (commandbuf[4] == 0xa0)//送信元端末種別
                    {
                        if (commandbuf[5] == 0x01)//子機ウェルカム(端末情報)
                        {
                            if (datasize == 4)
                            {
                                //電波を受信し続けているので以前の端末情報を削除
                                //前回の端末情報が残っていると復帰する状況下では子機からの応答を0x0cに書き込んでしまう
                                time_terminalinfo = 0;
                                //メンバを初期化 目印をつける
                                terminaldata = new TerminalData();
                                // Clearing time_terminalinfo just above stops the 10-second
                                // timeout in Run and re-enables the 5-second resend.
                                terminaldata.SetCommand(commandbuf);
                                dataprocessingth.RecvTerminalData(terminaldata);
                            }
                        }
                        else if (commandbuf[5] == 0x02)//子機の現在地報告
                        {
                            if (datasize == 30)//位置情報
                            {
                                positiondata = new PositionData();
                                // A 30-byte position report; SetInfo returning true means the
                                // report is used.
                                if (positiondata.SetInfo(commandbuf) == true)// valid transceiver state
                                {
                                    Array.Copy(commandbuf, 7, command_positioninfo_recv, 0, 4);//copy UTC from positioninfo
                                    // A match with the key saved by SendMessage means this report
                                    // answers the pending request; non-matching valid reports are
                                    // still forwarded.
                                    if (command_positioninfo_recv.SequenceEqual(command_positioninfo_send))
                                    {
                                        time_positioninfo = 0;
                                        mainform.SetSearchActive(true);
                                    }
                                    dataprocessingth.RecvPositionData(positiondata, true);
                                }
                                else// invalid transceiver state
                                {
                                    Array.Copy(commandbuf, 7, command_positioninfo_recv, 0, 4);//copy UTC from positioninfo
                                    if (command_positioninfo_recv.SequenceEqual(command_positioninfo_send))
                                    {
                                        // Marks an invalid reply only while a request is pending,
                                        // so Run shows its message on the next pass.
                                        if (time_positioninfo != 0)
                                            time_positioninfo = 1;
                                    }
                                }
                            }
                        }
                        else if (commandbuf[5] == 0x03)//子機の強制応答
                        {
                            if (datasize == 30)//位置情報
                            {
                                positiondata = new PositionData();
                                if (positiondata.SetInfo(commandbuf) == true)
                                {
                                    // A forced response clears the pending request without
                                    // comparing keys.
                                    time_positioninfo = 0;
                                    mainform.SetSearchActive(true);
                                    dataprocessingth.RecvPositionData(positiondata, true);
                                }
                            }
                        }
                    }
                }
                //ポストアンブルがあった位置から取り除く
                if (nowsize - (datasize + 9) > 0)
                {
                    // Removes exactly this frame and keeps any bytes behind it for the next call;
                    // if nothing follows, nowsize is simply reset.
                    RemoveHead(datasize + 9);
                }
                else
                {
                    nowsize = 0;
                }
            }
            else//ウェルカムインフォメーション要求の応答などシンプルなコマンドの解析
            {
                //ポストアンブル位置を探す
                datapos = 4;
                // Outside status 32 no length byte is read: the frame ends at the first FD found
                // from index 4, pulling one byte at a time from the queue.
                postamblepos = -1;
                while (true)//あるなしに関わらずロールバックしておきたい
                {
                    // If the whole buffer holds no FD, one byte is dropped to resynchronise.
                    if (datapos >= Utility.COMMANDBUF_SIZE)
                    {
                        //バッファの最後まで探してもポストアンブルが見つからない
                        RemoveHead(1);
                        return true;
                    }
                    if (datapos >= nowsize)
                    {
                        if (QueueRead(datapos - nowsize + 1) != true)
                        {
                            //読み込めなかったら中断して次に繋ぐ
                            return false;
                        }
                    }
                    if (commandbuf[datapos] == 0xfd)
                    {
                        postamblepos = datapos;
                        break;
                    }
                    datapos++;
                }

                //ポストアンブルがあった位置から取り除く
                if (nowsize - (postamblepos + 1) > 0)
                {
                    // Removes the frame through its FD, as in the status 32 path.
                    RemoveHead(postamblepos + 1);
                }
                else
                {
                    nowsize = 0;
                }
            }
            return true;
        }


        //キューから指定したサイズを取ってcommandbufに記録する
        bool QueueRead(int argsize)
        {
            // Appends argsize queued bytes at nowsize; if the queue holds fewer, nothing is
            // consumed and false is returned.
            if (argsize <= 0)
            {
                return false;
            }
            if (readqueue.Count < argsize)
            {
                return false;
            }
            for (int i = 0; i < argsize; i++)
            {
                if (nowsize + i >= Utility.COMMANDBUF_SIZE)
                {
                    // If commandbuf fills mid-copy, nowsize is pinned to COMMANDBUF_SIZE and true
                    // is returned with only the bytes that fit consumed.
                    nowsize = Utility.COMMANDBUF_SIZE;//異常
                    return true;
                }
                commandbuf[nowsize + i] = readqueue.Dequeue();
            }
            nowsize += argsize;
            return true;
        }

        //commandbufの先頭から指定している数だけ取り除く
        bool RemoveHead(int argsize)
        {
            if (argsize <= 0)
            {
                return false;
            }
            if (nowsize < argsize)
            {
                return false;
            }
            // Shifts the rest left; with nowsize 10 and argsize 3, bytes 3 to 9 move to 0 to 6 and
            // nowsize becomes 7. Too large a count returns false and leaves the buffer unchanged.
            Array.Copy(commandbuf, argsize, commandbuf, 0, nowsize - argsize);
            nowsize -= argsize;
            return true;
        }



        public bool SendMessage(byte[] argwritebytes)
        {
            // lastsend and the pending timers are stamped even when the port is closed and the
            // write fails.
            lastsend = DateTime.Now.Ticks;
            if (argwritebytes.Length > 6)
            {
                if (argwritebytes[5] == 0x81)//親機の探索
                {
                    // Starts the 10-second reply watch in Run.
                    time_terminalinfo = lastsend;
                }
                else if (argwritebytes[5] == 0x82 && argwritebytes.Length == 13)
                {
                    // A 13-byte 0x82 starts the 9-second watch, disables search until a reply or
                    // timeout, and saves bytes 7 to 10 as the key for matching the reply.
                    time_positioninfo = lastsend;
                    mainform.SetSearchActive(false);
                    Array.Copy(argwritebytes, 7, command_positioninfo_send, 0, 4);//copy UTC from positioninfo
                }
            }

            if (sp.IsOpen != true)
            {
                return false;
            }
            // Shares lock_device with SerialRecv so a write does not interleave with a port read.
            lock (lock_device)
            {
                try
                {
                    sp.Write(argwritebytes, 0, argwritebytes.Length);
                }
                catch (Exception)
                {
                    return false;
                }
            }
            return true;
        }



        public void Disconnect()
        {
            
            // already closed
            if (mainform.GetStatus() == 0)
            {
                return;
            }

            // Sends 0x84 and sets status 0; the loop in Run then exits within about 100 ms and
            // closes the port.
            SendMessage(Utility.COMMAND_0x84);
            mainform.SetStatus(0);
            time_terminalinfo = 0;
            
        }

    }
}
