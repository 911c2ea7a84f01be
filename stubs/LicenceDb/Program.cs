// Stand-in for the licence database server: just enough TDS for Mono's SqlClient, on 127.0.0.1.
// It holds no licences, so every statement reports 0 rows affected and each deregistration is refused.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace LicenceDb
{
    static class Program
    {
        const byte PreLogin = 0x12, Login7 = 0x10, TabularResult = 0x04;

        static void Main(string[] args)
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, int.Parse(args[0]));
            listener.Start();
            Console.WriteLine("LicenceDb listening on 127.0.0.1:" + args[0]);
            while (true)
            {
                TcpClient client = listener.AcceptTcpClient();
                new Thread(() => Serve(client)) { IsBackground = true }.Start();
            }
        }

        static void Serve(TcpClient client)
        {
            using (client)
            using (NetworkStream stream = client.GetStream())
            {
                try
                {
                    byte type;
                    while ((type = ReadMessage(stream)) != 0)
                    {
                        // Login7 is accepted without checking any credentials, unlike SQL Server,
                        // which refuses a wrong login.
                        if (type == PreLogin) Send(stream, PreLoginResponse());
                        else if (type == Login7) Send(stream, LoginResponse());
                        else Send(stream, Done(0x0010, 0));
                        Console.WriteLine("LicenceDb answered a message of type 0x" + type.ToString("X2"));
                    }
                }
                catch (IOException)
                {
                }
            }
        }

        /// <summary>Reads the packets of one message up to the one marked end of message; returns its type, 0 at the end of the stream.</summary>
        static byte ReadMessage(Stream stream)
        {
            byte type = 0;
            byte[] header = new byte[8];
            do
            {
                if (!ReadFully(stream, header, 8)) return 0;
                type = header[0];
                int length = (header[2] << 8) | header[3];
                if (!ReadFully(stream, new byte[length - 8], length - 8)) return 0;
            }
            while ((header[1] & 0x01) == 0);
            return type;
        }

        static bool ReadFully(Stream stream, byte[] buffer, int count)
        {
            int read = 0;
            while (read < count)
            {
                int n = stream.Read(buffer, read, count - read);
                if (n == 0) return false;
                read += n;
            }
            return true;
        }

        static void Send(Stream stream, byte[] payload)
        {
            int length = payload.Length + 8;
            byte[] header = { TabularResult, 0x01, (byte)(length >> 8), (byte)length, 0, 0, 1, 0 };
            stream.Write(header, 0, 8);
            stream.Write(payload, 0, payload.Length);
            stream.Flush();
        }

        /// <summary>Options VERSION, ENCRYPTION (not supported), INSTOPT, THREADID and MARS, then their data.</summary>
        static byte[] PreLoginResponse()
        {
            byte[][] data = { new byte[] { 14, 0, 0, 0, 0, 0 }, new byte[] { 2 }, new byte[] { 0 }, new byte[] { 0, 0, 0, 0 }, new byte[] { 0 } };
            MemoryStream options = new MemoryStream();
            MemoryStream values = new MemoryStream();
            int offset = data.Length * 5 + 1;
            for (int i = 0; i < data.Length; i++)
            {
                options.Write(new byte[] { (byte)i, (byte)(offset >> 8), (byte)offset, 0, (byte)data[i].Length }, 0, 5);
                values.Write(data[i], 0, data[i].Length);
                offset += data[i].Length;
            }
            options.WriteByte(0xFF);
            values.WriteTo(options);
            return options.ToArray();
        }

        static byte[] LoginResponse()
        {
            MemoryStream tokens = new MemoryStream();
            Token(tokens, 0xE3, EnvChange(1, UsVarChar("licence"), UsVarChar("master")));
            Token(tokens, 0xE3, EnvChange(7, new byte[] { 5, 0x09, 0x04, 0xD0, 0x00, 0x34 }, new byte[] { 0 }));
            Token(tokens, 0xE3, EnvChange(4, UsVarChar("4096"), UsVarChar("4096")));
            MemoryStream ack = new MemoryStream();
            ack.Write(new byte[] { 1, 0x74, 0x00, 0x00, 0x04 }, 0, 5);
            byte[] name = UsVarChar("LicenceDb");
            ack.Write(name, 0, name.Length);
            ack.Write(new byte[] { 14, 0, 0, 0 }, 0, 4);
            Token(tokens, 0xAD, ack.ToArray());
            byte[] done = Done(0, 0);
            tokens.Write(done, 0, done.Length);
            return tokens.ToArray();
        }

        static byte[] EnvChange(byte type, byte[] newValue, byte[] oldValue)
        {
            MemoryStream body = new MemoryStream();
            body.WriteByte(type);
            body.Write(newValue, 0, newValue.Length);
            body.Write(oldValue, 0, oldValue.Length);
            return body.ToArray();
        }

        /// <summary>A text of one length byte (in characters) followed by UTF-16.</summary>
        static byte[] UsVarChar(string text)
        {
            byte[] chars = Encoding.Unicode.GetBytes(text);
            byte[] result = new byte[chars.Length + 1];
            result[0] = (byte)text.Length;
            chars.CopyTo(result, 1);
            return result;
        }

        static void Token(Stream tokens, byte type, byte[] body)
        {
            tokens.WriteByte(type);
            tokens.Write(BitConverter.GetBytes((ushort)body.Length), 0, 2);
            tokens.Write(body, 0, body.Length);
        }

        /// <summary>DONE: status (0x0010 = the row count is valid), current command and an eight-byte row count.</summary>
        static byte[] Done(ushort status, long rows)
        {
            MemoryStream done = new MemoryStream();
            done.WriteByte(0xFD);
            done.Write(BitConverter.GetBytes(status), 0, 2);
            done.Write(new byte[2], 0, 2);
            done.Write(BitConverter.GetBytes(rows), 0, 8);
            return done.ToArray();
        }
    }
}
