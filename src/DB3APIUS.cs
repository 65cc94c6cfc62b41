/*
 * Converts PLU item records into binary frames and sends them to a scale over TCP on a separate
 * thread. Util.SendPluToScale encodes every item through the shared BCSScaleSystem instance,
 * giving only the first one a batch prefix. It then hands the list of frames to a new
 * BCSSocketThread and returns without waiting. The thread connects to port 2000, sends a fixed
 * head frame and waits for any reply, then sends each item frame and waits for a reply to each,
 * and ends with a four-byte tail. A reply timeout, from the socket or from a timer, stops the
 * remaining items, and progress and failures go to the shared MessageCenter log.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Timers;
using System.IO;

namespace DB3APIUS
{
    /// <summary>
    /// Holds no state beyond the UTF-8 encoder, and each method works only on its arguments, so the
    /// one lazily created instance from GetInstance serves every call.
    /// </summary>
    internal class BCSScaleSystem
    {
        private static BCSScaleSystem objBCSScaleSystem;
        
        public static BCSScaleSystem GetInstance()
        {
            if (BCSScaleSystem.objBCSScaleSystem == null)
            {
                BCSScaleSystem.objBCSScaleSystem = new BCSScaleSystem();
            }
            return BCSScaleSystem.objBCSScaleSystem;
        }

        /// <summary>
        /// Field layouts accepted by enCodingToByteArray. DWORD (4 bytes), WORD (2) and BYTE (1)
        /// are little-endian binary. RECNO and the digits of NUMERIC are packed BCD, with two
        /// decimal digits per byte. The text types carry length prefixes, and RECSIZE is written as
        /// a WORD.
        /// </summary>
        public const int TYPE_RECNO = 100;
        public const int TYPE_RECSIZE = 101;
        public const int TYPE_STRING = 102;
        public const int TYPE_DWORD = 103;
        public const int TYPE_BYTE = 104;
        public const int TYPE_NUMERIC = 105;
        public const int TYPE_WORD = 106;
        public const int TYPE_TEXT = 107;
        public const int TYPE_LONGTEXT = 108;
        public const int TYPE_LONGTEXT2 = 109;

        /// <summary>
        /// Text is measured and written as UTF-8 bytes, so every length prefix counts bytes, not
        /// characters; a two-byte character such as é adds 2.
        /// </summary>
        private Encoding utf8 = Encoding.UTF8;

        private const string tag = "BCSScaleSystem";

        /// <summary>
        ///  encode PluItems to array
        /// </summary>
        public byte[] encodePluItem(PluItem pluItem, bool isFirstElement = false)
        {
            // Fields are appended in the fixed order of the record layout, so moving, adding or
            // dropping one shifts every later byte. Each element must be a boxed byte, because the
            // final copy unboxes with (byte) and a boxed int would throw InvalidCastException.
            ArrayList dataArray = new ArrayList();
           	// PLUNO becomes four BCD bytes, e.g. 1234 gives 00001234 and then 00 00 12 34. These
           	// four bytes stay at the front so that the record length can be inserted right after
           	// them.
           	AddToArrayWithSingleElement(ref dataArray,enCodingToByteArray(pluItem.PLUNO.ToString(),TYPE_RECNO));
            AddToArrayWithSingleElement(ref dataArray,enCodingToByteArray(pluItem.GRPNO,TYPE_RECNO));
            AddToArrayWithSingleElement(ref dataArray,enCodingToByteArray(pluItem.TAXNO,TYPE_RECNO));
            AddToArrayWithSingleElement(ref dataArray,enCodingToByteArray(pluItem.BLCNO,TYPE_STRING));
            // STATUS is the only four-byte field in the record.
            AddToArrayWithSingleElement(ref dataArray,enCodingToByteArray(pluItem.STATUS,TYPE_DWORD));
            AddToArrayWithSingleElement(ref dataArray,enCodingToByteArray(pluItem.MARK,TYPE_BYTE));
            AddToArrayWithSingleElement(ref dataArray,enCodingToByteArray(pluItem.WTUNIT,TYPE_BYTE));
            // Each price is one decimals byte plus four BCD digit bytes: 12.50 gives 02 00 00 12
            // 50.
            AddToArrayWithSingleElement(ref dataArray,enCodingToByteArray(pluItem.SLPRC,TYPE_NUMERIC));
            AddToArrayWithSingleElement(ref dataArray,enCodingToByteArray(pluItem.MAXSLPRC,TYPE_NUMERIC));
            AddToArrayWithSingleElement(ref dataArray,enCodingToByteArray(pluItem.CSPRC,TYPE_NUMERIC));
            AddToArrayWithSingleElement(ref dataArray,enCodingToByteArray(pluItem.VIPPRC,TYPE_NUMERIC));
            AddToArrayWithSingleElement(ref dataArray,enCodingToByteArray(pluItem.LFMT,TYPE_BYTE));
            AddToArrayWithSingleElement(ref dataArray,enCodingToByteArray(pluItem.F1F2,TYPE_STRING));
            AddToArrayWithSingleElement(ref dataArray,enCodingToByteArray(pluItem.ITEMCODE,TYPE_STRING));
            AddToArrayWithSingleElement(ref dataArray,enCodingToByteArray(pluItem.BCDTYP,TYPE_BYTE));
            AddToArrayWithSingleElement(ref dataArray,enCodingToByteArray(pluItem.BCDFMT,TYPE_BYTE));
            AddToArrayWithSingleElement(ref dataArray,enCodingToByteArray(pluItem.TAGNO,TYPE_RECNO));
            // TARE 500 (0x01F4) is written low byte first as F4 01.
            AddToArrayWithSingleElement(ref dataArray,enCodingToByteArray(pluItem.TARE,TYPE_WORD));
            AddToArrayWithSingleElement(ref dataArray,enCodingToByteArray(pluItem.QTY,TYPE_WORD));
            AddToArrayWithSingleElement(ref dataArray,enCodingToByteArray(pluItem.NQTY,TYPE_STRING));
            AddToArrayWithSingleElement(ref dataArray,enCodingToByteArray(pluItem.VDAY,TYPE_WORD));
            AddToArrayWithSingleElement(ref dataArray,enCodingToByteArray(pluItem.SDAY,TYPE_WORD));
            AddToArrayWithSingleElement(ref dataArray,enCodingToByteArray(pluItem.STIM,TYPE_WORD));
            AddToArrayWithSingleElement(ref dataArray,enCodingToByteArray(pluItem.PDAY,TYPE_WORD));
            AddToArrayWithSingleElement(ref dataArray,enCodingToByteArray(pluItem.PTIM,TYPE_WORD));
            // Separates the fixed fields from the text fields. It is added as a byte literal so
            // the unboxing copy at the end accepts it.
            dataArray.Add((byte)0);
            // Each text field is a font byte followed by a one-byte length (TYPE_TEXT) or a
            // two-byte length (TYPE_LONGTEXT). An empty value still takes the font byte and its
            // zero length.
            AddToArrayWithSingleElement(ref dataArray,enCodingToByteArray(pluItem.ADDR,TYPE_TEXT,pluItem.INGREFONT));
            AddToArrayWithSingleElement(ref dataArray,enCodingToByteArray(pluItem.PLUNAME,TYPE_TEXT,pluItem.PLUFONT));
            AddToArrayWithSingleElement(ref dataArray,enCodingToByteArray(pluItem.INGRE,TYPE_LONGTEXT,pluItem.INGREFONT));
            AddToArrayWithSingleElement(ref dataArray,enCodingToByteArray(pluItem.DSC,TYPE_LONGTEXT,pluItem.DSCFONT));
            // CONTENT has no font byte, only a two-byte little-endian length and its bytes.
            AddToArrayWithSingleElement(ref dataArray,enCodingToByteArray(pluItem.CONTENT,TYPE_LONGTEXT2));


            // Fixed three-byte trailer of every item record. It is counted in the length below.
            dataArray.Add((byte)1);
            dataArray.Add((byte)0);
            dataArray.Add((byte)0);
 
            // The length covers every byte after the four PLUNO bytes but not the two length bytes
            // themselves, which are inserted afterwards. For example, 100 bytes gathered give
            // length 96, written as 60 00 at positions 4 and 5.
            int length = dataArray.Count-4;
            byte[] lengthBytes = enCodingToByteArray(length, TYPE_RECSIZE);
          dataArray.Insert(4,lengthBytes[0]);
            dataArray.Insert(5, lengthBytes[1]);
// The prefix is inserted after the length, so it is not counted in it and it shifts the whole
// record six bytes to the right. Its last four bytes match bytes 3 to 6 of the head frame that
// BCSSocketThread sends.
if(isFirstElement)
            {
                dataArray.Insert(0, (byte)0xc5);
                dataArray.Insert(1, (byte)0x25);
                dataArray.Insert(2, (byte)0x1d);
                dataArray.Insert(3, (byte)0xee);
                dataArray.Insert(4, (byte)0x33);
                dataArray.Insert(5, (byte)1);


            }
            
            // Copies the boxed bytes into a plain array in their final order.
            byte[] bytes=new byte[dataArray.Count];
            for(int i = 0; i < dataArray.Count; i++)
            {
                bytes[i] = (byte)dataArray[i];
            }
            return bytes;
        }

        /// <summary>
        ///  encode string to byte array
        /// </summary>
        public byte[] enCodingToByteArray(string input, int type, int fontno = -1)
        {
            // Every branch returns a new array. The outer catch turns an exception into a
            // zero-filled field, and an unknown type code yields an empty array. Only TYPE_TEXT
            // and TYPE_LONGTEXT use fontno.
            try
            {
                switch (type)
                {
                    case TYPE_RECNO:
                        {
                            try
                            {
                                // Left-pads with zeros to eight digits. Each pair of digits then
                                // becomes one byte whose high nibble is the tens digit, e.g. 42
                                // gives 4*16+2 = 0x42. More than eight digits run past the
                                // four-byte array, and the inner catch then returns four zero
                                // bytes.
                                if (input.Length != 8)
                                {
                                    int zerolength = 8 - input.Length;
                                    for (int i = 0; i < zerolength; i++)
                                    {
                                        input = "0" + input;
                                    }

                                }
                                byte[] encoding = new byte[4];
                                for (int i = 0; i < input.Length; i += 2)
                                {
                                    encoding[i / 2] = (byte)(int.Parse(input.Substring(i, 2)) / 10 * 16 + int.Parse(input.Substring(i, 2)) % 10);
                                }

                                return encoding;
                            }
                            catch (Exception e)
                            {
                            MessageCenter.getInstance().Log(tag, "45--" + e.Message);
                            return new byte[4];
                        }
                        }
                    case TYPE_RECSIZE:
                        {
                            // A record size uses the same two-byte little-endian form as a WORD.
                            return enCodingToByteArray(input, TYPE_WORD);
                        }
                    case TYPE_STRING:
                        {

                            // An empty string is just its zero length byte, and the one-byte
                            // prefix holds lengths up to 255. A null string makes GetBytes throw,
                            // so the outer catch gives an empty array and the field adds nothing.
                            if (input == "")
                                return new byte[1];
                            byte[] bytesforstring = utf8.GetBytes(input);
                            byte[] encoding = new byte[1 + bytesforstring.Length];
                            MessageCenter.getInstance().Log(tag, "TYPE_STRING convert from " + input + " to buffer length " + bytesforstring.Length);
                            encoding[0] = (byte)(bytesforstring.Length);
                            for (int i = 0; i < bytesforstring.Length; i++)
                            {
                                encoding[i + 1] = bytesforstring[i];
                            }
                            return encoding;
                        }
                    case TYPE_DWORD:
                        {
                            // int.Parse accepts only whole numbers within int range. Anything else
                            // throws, and the outer catch sends four zero bytes.
                            return new byte[4] { //bit 0-7
                                   (byte)(int.Parse(input) & 0xff),
                                     //bit 8-15
                              (byte)((int.Parse(input)>>8) & 0xff),
                                     //bit 16-23
                              (byte)((int.Parse(input)>>16) & 0xff),
                                     //bit 24-31
                              (byte)((int.Parse(input)>>24) & 0xff)
                             };
                        }
                    case TYPE_BYTE:
                        {
                            // Only the low eight bits of the parsed value are kept, e.g. 300 gives
                            // 0x2C. Empty or non-numeric input gives one zero byte.
                            byte[] bytes = new byte[1];
                            if (input == "")
                            {
                                return bytes;
                            }
                            else
                            {
                                try
                                {
                                    bytes[0] = (byte)(int.Parse(input));
                                }
                                catch(Exception e) {
                                    MessageCenter.getInstance().Log(tag, "84--" + e.Message);
                                    return new byte[1];
                                }

                                return bytes;
                            }
                        }
                    case TYPE_NUMERIC:
                        {
                            // Empty input gives two decimals and all-zero digits, the same five
                            // bytes that 0.00 produces.
                            if (input == "")
                            {
                                return new byte[] { 2, 0, 0, 0, 0 };
                            }
                            byte[] bytes = new byte[5];
                            if (input.Contains("."))
                            {
                                // The first byte counts the digits after the point: 12.50 has
                                // length 5 and its point at index 2, giving 5-1-2 = 2. Only the
                                // first point is removed, so a second point makes a digit pair
                                // fail to parse and the field is sent as zeros.
                                bytes[0] = (byte)(input.Length - 1 - input.IndexOf('.'));
                                input = input.Remove(input.IndexOf('.'), 1);
                            }
                            else
                            {
                                bytes[0] = 0;
                            }
                            // At most 8 digits fit once the point is removed. Longer input throws
                            // on writing past bytes[4] and is sent as zero through the outer catch.
                            if (input.Length != 8)
                            {
                                int zerolength = 8 - input.Length;
                                for (int i = 0; i < zerolength; i++)
                                {
                                    input = "0" + input;
                                }

                            }
                            // Same pair-to-byte packing as RECNO, into bytes 1 to 4: 00001250
                            // gives 00 00 12 50.
                            for(int i = 0; i < input.Length; i+=2)
                            {
                                String s = input.Substring(i, 2);
                                bytes[i/2+1] = (byte)(int.Parse(s) / 10 * 16 + int.Parse(s) % 10);
                            }
                            return bytes;
                        }
                    case TYPE_WORD:
                        {
                            // Low byte first, keeping only 16 bits, e.g. 70000 (0x11170) gives 70
                            // 11.
                            return new byte[2]{(byte)(int.Parse(input)&0xff),
                                (byte)((int.Parse(input)>>8)&0xff)
                            };
                        }
                    case TYPE_TEXT:
                        {
                            if (input == "")
                            {
                                return new byte[] { (byte)fontno, 0x0 };
                            }
                            byte[] stringbytes = utf8.GetBytes(input);
                            byte[] encoding = new byte[2 + stringbytes.Length];
                            encoding[0] = (byte)fontno;
                            // The length byte counts UTF-8 bytes, so this form holds up to 255 of
                            // them.
                            encoding[1] = (byte)(stringbytes.Length);
                            for (int i = 0; i < stringbytes.Length; i++)
                            {
                                encoding[i + 2] = stringbytes[i];
                            }
                            return encoding;
                        }
                    case TYPE_LONGTEXT:
                        {
                            if (input == "")
                            {
                                return new byte[]{ (byte)fontno, 0x0, 0x0 };
                            }
                            byte[] stringbytes = utf8.GetBytes(input);
                            byte[] encoding = new byte[3 + stringbytes.Length];

                            encoding[0] = (byte)fontno;
                            // Two-byte little-endian length, e.g. 300 bytes give 2C 01.
                            encoding[1] = (byte)((stringbytes.Length) & 0xff);
                            encoding[2] = (byte)((stringbytes.Length) >> 8);
                            for (int i = 0; i < stringbytes.Length; i++)
                            {
                                encoding[i + 3] = stringbytes[i];
                            }
                            return encoding;
                        }
                    case TYPE_LONGTEXT2:
                        {
                            if (input == "")
                            {
                                return new byte[2] { 0x0, 0x0 };
                            }
                            byte[] stringbytes = utf8.GetBytes(input);
                            byte[] encoding = new byte[2 + stringbytes.Length];
                            encoding[0] = (byte)((stringbytes.Length) & 0xff);
                            encoding[1] = (byte)((stringbytes.Length) >> 8);
                            for (int i = 0; i < stringbytes.Length; i++)
                            {
                                encoding[i + 2] = stringbytes[i];
                            }
                            return encoding;
                        }
                    // An unknown type code contributes no bytes to the record.
                    default: return new byte[0];
                }
            }
            catch (Exception e)
            {
                // Only NUMERIC, DWORD and WORD get a nonzero width here. A text field that fails
                // gets an empty array, so it drops out together with its prefixes.
                MessageCenter.getInstance().Log(tag, "246--" + e.Message);
                // A value that cannot be encoded is sent as zero in its field's full width, so the
                // fields after it keep their places.
                return new byte[type == TYPE_NUMERIC ? 5 : type == TYPE_DWORD ? 4 : type == TYPE_WORD ? 2 : 0];
            }
        }

        /// <summary>
        /// Integer fields go through their decimal ToString text, so they are never empty and never
        /// reach the empty-input branches.
        /// </summary>
        public byte[] enCodingToByteArray(int input, int type)
        {
            return enCodingToByteArray(input.ToString(), type);
        }
		
		/// <summary>
		/// Appends the bytes one by one, each boxed as a byte, keeping their order.
		/// </summary>
		private void AddToArrayWithSingleElement(ref ArrayList arrayList, byte[] bytes)
        {
        for(int i = 0; i < bytes.Length; i++)
            {
         arrayList.Add(bytes[i]);

            }
        
        }

    }

    /// <summary>
    /// Holds the state for one connection: the target address, the frames to send and a stop flag.
    /// stopThread is only ever set to true, never cleared, so a second Run after a timeout would
    /// send no items.
    /// </summary>
    internal class BCSSocketThread
    {
        /// <summary>
        /// Set when the head reply fails or when an item's timer elapses. It is checked before each
        /// item is sent.
        /// </summary>
        private bool stopThread;

        private const int scaleport = 2000;

        private List<byte[]> data;

        private string scaleip = "1.1.1.1";

        /// <summary>
        /// Milliseconds. It serves both as the socket receive timeout and as the interval of each
        /// item's timer.
        /// </summary>
        private int timeout = 5000;

        /// <summary>
        /// Sent once before any item frame. The scale must answer within the timeout, or no item
        /// frames are sent.
        /// </summary>
        private byte[] headdata = new byte[] {
            0xc0,
            0x13,
            0x00,
            0x1d,
            0xee,
            0x33,
            0x01,
            0x00,
            0x00,
            0x00,
            0x01
        };

        /// <summary>
        /// Sent after the items, without waiting for a reply.
        /// </summary>
        private byte[] taildata = new byte[]{
            0x00,
            0x00,
            0x00,
            0x00,

        };

        private string tag = "BCSSocketThread";

        /// <summary>
        /// The list is kept by reference, not copied. Util builds a fresh list for each thread.
        /// </summary>
        public BCSSocketThread(string ipval, List<byte[]> bytes)
        {
            scaleip = ipval;
            data = bytes;
        }

        /// <summary>
        /// Every outcome is reported only through the log, so the caller learns nothing about
        /// success.
        /// </summary>
        public void Run()
        {
            
            // An empty address quietly sends nothing. A malformed address is logged as a failed
            // connection.
            if (scaleip == "")
                return;
            bool success = false;
            if (!IPAddress.TryParse(scaleip, out IPAddress address))
            {
                MessageCenter.getInstance().Log(tag, "Connection failed to " + scaleip);
                return;
            }
            IPEndPoint endPoint = new IPEndPoint(address, scaleport);
            Socket socket = new Socket(address.AddressFamily, SocketType.Stream, ProtocolType.Tcp);
            // Makes up to three connect attempts and sleeps 3 s after each failure, including the
            // last. An unreachable scale therefore holds the thread for about 9 s plus the connect
            // waits.
            for (int i = 0; i < 3; i++)
            {
                try
                {
                    socket.Connect(endPoint);
                    success = true;
                }
                catch (Exception e)
                {
                    MessageCenter.getInstance().Log(tag, "30--" + scaleip + " witn exception: " + e.Message);
                    Thread.Sleep(3000);
                    continue;
                }
                break;
            }
            if (!success || !socket.Connected)
            {
                MessageCenter.getInstance().Log(tag, "Connection failed to " + scaleip);
                socket.Close();
                return;
            }
            // Applies to every Receive below: if the scale stays silent, Receive throws a
            // SocketException after 5 s.
            socket.ReceiveTimeout = timeout;
            try
            {
                socket.Send(headdata);
                byte[] receiving = new byte[1024];
                // Any reply ends the wait; its content is not examined. A zero return means the
                // peer has closed, so no reply can come.
                if (socket.Receive(receiving) <= 0)
                    throw new IOException("Connection closed by the scale");

            }
            catch (Exception e)
            {
                // Closing the socket and setting stopThread here means the item loop breaks before
                // sending anything.
                MessageCenter.getInstance().Log(tag, "no headdata response received, timeout " + e.Message);
                stopThread = true;
                socket.Close();
            }

            MessageCenter.getInstance().Log(tag, "begin to send datas of " + data.Count);
            // The item is logged, with its bytes shown as UTF-8 text, before the stop check. The
            // item at which the loop breaks is therefore still logged.
            for (int i = 0; i < data.Count; i++)
            {
                MessageCenter.getInstance().Log(tag, "sending data " + (i + 1) + " from " + data.Count);
                MessageCenter.getInstance().Log(tag, " data: " + Encoding.UTF8.GetString(data[i]));
                if (stopThread)
                {
                    break;
                }
                if (socket.Connected)
                {
                    try
                    {
                        // This one-shot timer runs alongside the socket's own 5 s receive timeout,
                        // and it starts earlier because it is enabled before Send. If Send or
                        // Receive throws, timer.Stop is skipped, so the timer still elapses and
                        // sets stopThread, which ends the loop at the next item.
                        System.Timers.Timer timer = new System.Timers.Timer(timeout);
                        timer.Elapsed += timeOutStop;
                        timer.AutoReset = false;
                        timer.Enabled = true;
                        socket.Send(data[i]);


                        byte[] receiving = new byte[1024];
                        if (socket.Receive(receiving) <= 0)
                            throw new IOException("Connection closed by the scale");

                        timer.Stop();

                    }
                    catch (Exception e)
                    {
                        // A failed item is only logged. Later items keep going out until the
                        // still-running timer sets stopThread.
                        MessageCenter.getInstance().Log(tag, "89--Send data fail to " + scaleip + " ex: " + e.Message);
                    }
                }
            }
            // The tail is sent only while the socket reports connected. Connected reflects the
            // last operation, so a closed peer may go unnoticed until Send throws, which is logged.
            try
            {
                if (socket.Connected)
                    socket.Send(taildata);
                else
                    MessageCenter.getInstance().Log(tag, "Socket closed due to timeout");
            }
            catch (Exception e)
            {
                MessageCenter.getInstance().Log(tag, "89--Send data fail to " + scaleip + " ex: " + e.Message);
            }

            try
            {
                // Reached on every path after a connection, including after the head failure has
                // already closed the socket.
                socket.Close();
            }
            catch (Exception e)
            {
                MessageCenter.getInstance().Log(tag, "118--close socket exception " + e.Message);
            }
        }

        /// <summary>
        /// Runs on a thread-pool thread when an item's timer elapses. It only sets the flag, so a
        /// Receive that is already blocked ends through its own timeout.
        /// </summary>
        public void timeOutStop(object source, ElapsedEventArgs e)
        {
            stopThread = true;
            MessageCenter.getInstance().Log(tag, "Timeout to received data, set stop signal");

        }
    }
    /// <summary>
    /// Entry point for callers. Both methods act on shared singletons, so SetLogOff affects every
    /// sender thread, including those already running.
    /// </summary>
    public class Util
    {
    
    	  
    	private string tag = "dllmain";
    	 
        public Util()
        { }
        /// <summary>
        /// Returns as soon as the thread is started, so the closing log line means started, not
        /// delivered. An empty array still starts a thread that sends the head and tail frames. A
        /// null element makes encodePluItem throw NullReferenceException before any thread starts.
        /// </summary>
        public void SendPluToScale(string ip, PluItem[] PluItemsList)
        {
            if (PluItemsList == null)
                return;
            MessageCenter.getInstance().Log(tag, "begin to convert byte datas " + PluItemsList.Length);
            // Each call gets its own list, which the sender thread it starts keeps.
            List<byte[]> bytedatas = new List<byte[]>();
            for (int i = 0; i < PluItemsList.Length; i++)
            {
                // Only index 0 gets the batch prefix.
                if (i == 0) {
                    bytedatas.Add(
                    BCSScaleSystem.GetInstance().encodePluItem(PluItemsList[i], true));
                }
                else {
                         bytedatas.Add(
                    BCSScaleSystem.GetInstance().encodePluItem(PluItemsList[i], false));
                }
                
            }
            MessageCenter.getInstance().Log(tag, "end of convert byte datas");
MessageCenter.getInstance().Log(tag, "Begin to send items to Scale: " + ip);
            BCSSocketThread socketThread = new BCSSocketThread(ip, bytedatas);
            // New threads are foreground by default, so the process does not exit until Run has
            // finished.
            Thread thread = new Thread(socketThread.Run);
            thread.Start();
			MessageCenter.getInstance().Log(tag, "End of sending items to Scale: " + ip);
            
        }

        /// <summary>
        /// Takes effect at once for every log call. The first call also creates the log file if it
        /// is missing.
        /// </summary>
        public void SetLogOff(bool flag)
        {
            MessageCenter.getInstance().LOG_OFF = flag;
        }
    }
}
