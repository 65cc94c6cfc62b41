// A plain stand-in for the label scale, a device this machine lacks. It listens on 127.0.0.1
// port 2000 (the port in BCSSocketThread), prints each packet it reads as its length and its
// bytes in hex, answers each packet with one byte and says when the connection closes; then it
// waits for the next connection, until stopped.
using System.Net;
using System.Net.Sockets;

TcpListener listener = new TcpListener(IPAddress.Loopback, 2000);
listener.Start();
Console.WriteLine("Scale stand-in listening on 127.0.0.1:2000");
byte[] buffer = new byte[65536];
while (true)
{
    using TcpClient client = listener.AcceptTcpClient();
    Console.WriteLine("Connection from " + client.Client.RemoteEndPoint);
    NetworkStream stream = client.GetStream();
    try
    {
        int read;
        while ((read = stream.Read(buffer, 0, buffer.Length)) > 0)
        {
            Console.WriteLine(read + " bytes: " + Convert.ToHexString(buffer, 0, read));
            stream.WriteByte(1);
        }
    }
    catch (IOException)
    {
        // The sender closes with the answer to its tail unread, which resets the connection.
    }
    Console.WriteLine("Connection closed");
}
