using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using Xunit;

namespace DB3APIUS.Tests
{
    public class UtilTests
    {
        /// <summary>
        /// Bytes expected first on every connection, with Prefix before the records. When Header
        /// gets no answer, nothing more is sent.
        /// </summary>
        private static readonly byte[] Header = { 0xc0, 0x13, 0x00, 0x1d, 0xee, 0x33, 0x01, 0x00, 0x00, 0x00, 0x01 };
        private static readonly byte[] Prefix = { 0xc5, 0x25, 0x1d, 0xee, 0x33, 0x01 };
        private static readonly string LogFile = Path.Combine(AppContext.BaseDirectory, "Log", "traces.log");

        /// <summary>
        /// Plays the scale for one connection: collects its bytes until it closes, answering each
        /// read with one byte when asked to.
        /// </summary>
        private static byte[] PlayScale(TcpListener listener, bool answer)
        {
            Task<TcpClient> accept = listener.AcceptTcpClientAsync();
            // The sender works on its own thread. The time limit turns a sender that never
            // connects into a failed assertion instead of a hung test.
            Assert.True(accept.Wait(15000), "no connection");
            using (TcpClient client = accept.Result)
            {
                NetworkStream stream = client.GetStream();
                // A read timeout raises an IOException whose socket error is not ConnectionReset,
                // so the filter below lets it fail the test.
                stream.ReadTimeout = 15000;
                MemoryStream received = new MemoryStream();
                byte[] buffer = new byte[4096];
                int read;
                try
                {
                    while ((read = stream.Read(buffer, 0, buffer.Length)) > 0)
                    {
                        received.Write(buffer, 0, read);
                        if (answer)
                            stream.WriteByte(1);
                    }
                }
                catch (IOException e) when ((e.InnerException as SocketException)?.SocketErrorCode == SocketError.ConnectionReset)
                {
                    // The sender closes with the answer to its tail unread, which resets the connection.
                }
                return received.ToArray();
            }
        }

        /// <summary>
        /// Checks header, prefix and tail, walks the records by their length bytes and returns
        /// their PLU numbers.
        /// </summary>
        private static List<int> PluNumbers(byte[] sent)
        {
            Assert.Equal(Header, sent.Take(11));
            Assert.Equal(Prefix, sent.Skip(11).Take(6));
            List<int> numbers = new List<int>();
            int at = 17;
            while (at < sent.Length - 4)
            {
                // The number is packed decimal, so its hex digits read as decimal: 00 00 00 07
                // gives "00000007", which is 7.
                numbers.Add(int.Parse(Convert.ToHexString(sent, at, 4)));
                // Skips the four number bytes, the two length bytes and the little-endian length.
                // Length bytes 0x10 0x00 move on by 22.
                at += 6 + sent[at + 4] + (sent[at + 5] << 8);
            }
            // The walk must land exactly on the four zero tail bytes. A wrong length byte leaves
            // it short of them or past them.
            Assert.Equal(sent.Length - 4, at);
            Assert.Equal(new byte[4], sent.Skip(at));
            return numbers;
        }

        private static int LogCount(string text)
        {
            return File.Exists(LogFile) ? File.ReadAllLines(LogFile).Count(l => l.Contains(text)) : 0;
        }

        private static void WaitForLog(string text, int before)
        {
            // Compares against the count taken before the call, so lines from earlier runs don't
            // count. It gives up after 15 seconds.
            for (int waited = 0; LogCount(text) == before; waited += 100)
            {
                Assert.True(waited < 15000, "not logged: " + text);
                Thread.Sleep(100);
            }
        }

        [Fact]
        public void SendPluToScale_SendsEachCallsOwnBatch()
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 2000);
            listener.Start();
            try
            {
                Util util = new Util();
                util.SendPluToScale("127.0.0.1", new[] { new PluItem("1,,,,,,,,,,,,,,,,,,,,,,,,,,,Apple"), new PluItem("2") });
                Assert.Equal(new[] { 1, 2 }, PluNumbers(PlayScale(listener, true)));

                util.SendPluToScale("127.0.0.1", new[] { new PluItem("3") });
                // The second connection carries only PLU 3, so the first batch is not sent again.
                Assert.Equal(new[] { 3 }, PluNumbers(PlayScale(listener, true)));
            }
            finally
            {
                listener.Stop();
            }
        }

        [Fact]
        public void SendPluToScale_ErrorPaths()
        {
            PluItem[] items = { new PluItem("1") };

            // Nobody listening: three tries, then the failure is logged.
            string failed = "BCSSocketThread Connection failed to 127.0.0.1";
            // The listener is not started yet, so every connection attempt is refused.
            int before = LogCount(failed);
            new Util().SendPluToScale("127.0.0.1", items);
            WaitForLog(failed, before);

            // An address that is not an IP address is logged as a failure, without a crash.
            failed = "BCSSocketThread Connection failed to localhost";
            before = LogCount(failed);
            new Util().SendPluToScale("localhost", items);
            WaitForLog(failed, before);

            TcpListener listener = new TcpListener(IPAddress.Loopback, 2000);
            listener.Start();
            try
            {
                // Null items and an empty ip make no connection.
                new Util().SendPluToScale("127.0.0.1", null);
                new Util().SendPluToScale("", items);
                Thread.Sleep(500);
                // Pending stays false only if neither call tried to connect within half a second.
                Assert.False(listener.Pending());

                // A header that is never answered: after the timeout no record is sent.
                new Util().SendPluToScale("127.0.0.1", items);
                // With no answer, the scale sees only the header before the sender closes.
                Assert.Equal(Header, PlayScale(listener, false));

                // A scale that closes after the header: the sender stops waiting at once.
                string closed = "no headdata response received, timeout Connection closed by the scale";
                before = LogCount(closed);
                new Util().SendPluToScale("127.0.0.1", items);
                using (TcpClient client = listener.AcceptTcpClient())
                    client.GetStream().Read(new byte[11], 0, 11);
                WaitForLog(closed, before);
            }
            finally
            {
                listener.Stop();
            }
        }

        [Fact]
        public void Log_AppendsLines_UntilSwitchedOff()
        {
            // The log is appended across runs, so a fresh marker ties each line to this run.
            string marker = "x" + Guid.NewGuid().ToString("N");
            Util util = new Util();

            // A line that is not a number makes PluItem log a parse error that quotes the input.
            new PluItem(marker + "on");
            util.SetLogOff(true);
            new PluItem(marker + "off");
            util.SetLogOff(false);
            new PluItem(marker + "again");

            // The file is read at once, without WaitForLog, because the test expects PluItem's
            // lines to be there as soon as the constructor returns.
            string[] lines = File.ReadAllLines(LogFile);
            Assert.Matches(new Regex(@"^\d{4}-\d\d-\d\d \d\d:\d\d:\d\dZ PluItem error during parsing PluItem: .* input is " + marker + "on "),
                lines.First(l => l.Contains(marker + "on")));
            Assert.DoesNotContain(lines, l => l.Contains(marker + "off"));
            Assert.Contains(lines, l => l.Contains(marker + "again"));
        }
    }
}
