// Stand-in (stubs/remote): a minimal SQL Server (TDS 7.4, no TLS) over the RemoteStore. It answers PRELOGIN and
// LOGIN7, and the parameterised "SELECT [cols] FROM [table] WHERE [key] = @param" that System.Data.SqlClient
// sends as an RPC to sp_executesql.
using Microsoft.Extensions.Hosting;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;

namespace stubs_remote
{
    /// <summary>
    /// Speaks SQL Server's TDS protocol on the loopback addresses at one port, with one task per
    /// client. Each request is rebuilt from packets with 8-byte headers, and each answer is split
    /// into packets of at most 4096 bytes. An RPC is answered from the RemoteStore: its first
    /// parameter's text must match the SELECT pattern, and the named table is filtered on the key
    /// column by the parameter of that name.
    /// </summary>
    public class TdsServer : BackgroundService
    {
        private const int PacketSize = 4096;
        private static readonly byte[] Collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 };
        private static readonly Regex SelectQuery = new Regex(@"SELECT\s+(?<cols>.+?)\s+FROM\s+\[(?<table>\w+)\]\s+WHERE\s+\[(?<key>\w+)\]\s*=\s*(?<param>@\w+)", RegexOptions.Singleline | RegexOptions.IgnoreCase);

        private readonly RemoteStore mStore;
        private readonly int mPort;

        public TdsServer(RemoteStore _store, int _port)
        {
            mStore = _store;
            mPort = _port;
        }

        protected override async Task ExecuteAsync(CancellationToken _stoppingToken)
        {
            TcpListener[] listeners = { new TcpListener(IPAddress.Loopback, mPort), new TcpListener(IPAddress.IPv6Loopback, mPort) };
            foreach (TcpListener listener in listeners)
            {
                listener.Start();
            }
            await Task.WhenAll(listeners.Select(l => AcceptLoop(l, _stoppingToken)));
        }

        private async Task AcceptLoop(TcpListener _listener, CancellationToken _stoppingToken)
        {
            try
            {
                while (true)
                {
                    TcpClient client = await _listener.AcceptTcpClientAsync(_stoppingToken);
                    _ = Task.Run(() => Serve(client));
                }
            }
            catch (OperationCanceledException)
            {
                _listener.Stop();
            }
        }

        private async Task Serve(TcpClient _client)
        {
            using (_client)
            {
                NetworkStream stream = _client.GetStream();
                try
                {
                    while (true)
                    {
                        (byte type, byte[] message) = await ReadMessage(stream);
                        // Only PRELOGIN, LOGIN7 and RPC messages get an answer built for them. Any
                        // other message, a SQL batch included, gets a bare DONE token and runs
                        // nothing, unlike SQL Server, which executes the batch.
                        byte[] answer = type switch
                        {
                            0x12 => PreLoginAnswer(),
                            0x10 => LoginAnswer(),
                            0x03 => RpcAnswer(message),
                            _ => Done(0xFD, 0, 0, 0)
                        };
                        await Send(stream, answer);
                    }
                }
                catch (IOException)
                {
                }
            }
        }

        #region PACKETS
        private static async Task<(byte, byte[])> ReadMessage(NetworkStream _stream)
        {
            MemoryStream message = new MemoryStream();
            byte[] header = new byte[8];
            while (true)
            {
                await _stream.ReadExactlyAsync(header);
                byte[] payload = new byte[((header[2] << 8) | header[3]) - 8];
                await _stream.ReadExactlyAsync(payload);
                message.Write(payload);
                if ((header[1] & 0x01) != 0)
                {
                    return (header[0], message.ToArray());
                }
            }
        }

        private static async Task Send(NetworkStream _stream, byte[] _message)
        {
            byte packetId = 1;
            for (int offset = 0; ; offset += PacketSize - 8)
            {
                int length = Math.Min(PacketSize - 8, _message.Length - offset);
                bool last = offset + length >= _message.Length;
                byte[] header = { 0x04, (byte)(last ? 0x01 : 0x00), (byte)((length + 8) >> 8), (byte)(length + 8), 0, 0, packetId++, 0 };
                await _stream.WriteAsync(header);
                await _stream.WriteAsync(_message.AsMemory(offset, length));
                if (last)
                {
                    break;
                }
            }
        }
        #endregion

        #region ANSWERS
        private static byte[] PreLoginAnswer()
        {
            //VERSION (6 octets) puis ENCRYPTION = 0x02 (non supporté) : pas de TLS
            return new byte[] { 0x00, 0, 11, 0, 6, 0x01, 0, 17, 0, 1, 0xFF, 15, 0, 0x07, 0xD0, 0, 0, 0x02 };
        }

        /// <summary>
        /// Any login is accepted without its credentials being checked, unlike SQL Server, which
        /// can refuse one with an error.
        /// </summary>
        private static byte[] LoginAnswer()
        {
            BinaryWriter answer = new BinaryWriter(new MemoryStream());
            byte[] progName = Encoding.Unicode.GetBytes("stubs-remote");
            answer.Write((byte)0xAD);
            answer.Write((ushort)(1 + 4 + 1 + progName.Length + 4));
            answer.Write(new byte[] { 0x01, 0x74, 0x00, 0x00, 0x04, (byte)(progName.Length / 2) });
            answer.Write(progName);
            answer.Write(new byte[] { 15, 0, 0x07, 0xD0 });
            byte[] packetSize = Encoding.Unicode.GetBytes(PacketSize.ToString());
            answer.Write((byte)0xE3);
            answer.Write((ushort)(1 + 2 * (1 + packetSize.Length)));
            answer.Write((byte)4);
            answer.Write((byte)(packetSize.Length / 2));
            answer.Write(packetSize);
            answer.Write((byte)(packetSize.Length / 2));
            answer.Write(packetSize);
            answer.Write((byte)0xE3);
            answer.Write((ushort)(1 + 1 + Collation.Length + 1));
            answer.Write((byte)7);
            answer.Write((byte)Collation.Length);
            answer.Write(Collation);
            answer.Write((byte)0);
            answer.Write(Done(0xFD, 0, 0, 0));
            return ((MemoryStream)answer.BaseStream).ToArray();
        }

        private byte[] RpcAnswer(byte[] _message)
        {
            BinaryReader request = new BinaryReader(new MemoryStream(_message));
            request.BaseStream.Position = request.ReadUInt32();
            if (request.ReadUInt16() == 0xFFFF)
            {
                request.ReadUInt16();
            }
            request.ReadUInt16();
            List<(string Name, string Value)> parameters = new List<(string, string)>();
            while (request.BaseStream.Position < request.BaseStream.Length)
            {
                string name = Encoding.Unicode.GetString(request.ReadBytes(2 * request.ReadByte()));
                request.ReadByte();
                if (request.ReadByte() != 0xE7)
                {
                    throw new NotSupportedException("Seuls les paramètres NVARCHAR sont servis.");
                }
                request.ReadBytes(2 + Collation.Length);
                ushort length = request.ReadUInt16();
                parameters.Add((name, length == 0xFFFF ? null : Encoding.Unicode.GetString(request.ReadBytes(length))));
            }

            // The procedure name is ignored and only this one SELECT shape is run, unlike SQL
            // Server's sp_executesql.
            Match query = SelectQuery.Match(parameters[0].Value);
            string[] columns = Regex.Matches(query.Groups["cols"].Value, @"\[(\w+)\]").Select(m => m.Groups[1].Value).ToArray();
            string keyValue = parameters.FirstOrDefault(p => p.Name == query.Groups["param"].Value).Value;
            List<Dictionary<string, object>> rows = mStore.doSelect(query.Groups["table"].Value, query.Groups["key"].Value, keyValue);

            BinaryWriter answer = new BinaryWriter(new MemoryStream());
            answer.Write((byte)0x81);
            answer.Write((ushort)columns.Length);
            foreach (string column in columns)
            {
                answer.Write(0u);
                answer.Write((ushort)0x0001);
                // Column types are looked up by column name in AppTokenColumns, and any other
                // column is sent as nvarchar, unlike SQL Server, which sends each column's real
                // type.
                Type type = RemoteStore.AppTokenColumns.GetValueOrDefault(column, typeof(string));
                if (type == typeof(int))
                {
                    answer.Write(new byte[] { 0x26, 4 });
                }
                else if (type == typeof(DateTime))
                {
                    answer.Write(new byte[] { 0x6F, 8 });
                }
                else
                {
                    answer.Write((byte)0xE7);
                    answer.Write((ushort)8000);
                    answer.Write(Collation);
                }
                answer.Write((byte)column.Length);
                answer.Write(Encoding.Unicode.GetBytes(column));
            }
            foreach (Dictionary<string, object> row in rows)
            {
                answer.Write((byte)0xD1);
                foreach (string column in columns)
                {
                    WriteValue(answer, RemoteStore.AppTokenColumns.GetValueOrDefault(column, typeof(string)), row.GetValueOrDefault(column));
                }
            }
            answer.Write(Done(0xFF, 0x0010, 0x00C1, (ulong)rows.Count));
            answer.Write((byte)0x79);
            answer.Write(0);
            answer.Write(Done(0xFE, 0, 0x00E0, 0));
            return ((MemoryStream)answer.BaseStream).ToArray();
        }

        private static void WriteValue(BinaryWriter _answer, Type _type, object _value)
        {
            if (_type == typeof(int) || _type == typeof(DateTime))
            {
                _answer.Write((byte)(_value == null ? 0 : _type == typeof(int) ? 4 : 8));
                if (_value is int number)
                {
                    _answer.Write(number);
                }
                else if (_value is DateTime date)
                {
                    _answer.Write((date.Date - new DateTime(1900, 1, 1)).Days);
                    _answer.Write((uint)Math.Round(date.TimeOfDay.TotalMilliseconds * 0.3));
                }
            }
            else if (_value == null)
            {
                _answer.Write((ushort)0xFFFF);
            }
            else
            {
                byte[] text = Encoding.Unicode.GetBytes((string)_value);
                _answer.Write((ushort)text.Length);
                _answer.Write(text);
            }
        }

        private static byte[] Done(byte _token, ushort _status, ushort _command, ulong _rowCount)
        {
            byte[] done = new byte[13];
            done[0] = _token;
            BitConverter.TryWriteBytes(done.AsSpan(1), _status);
            BitConverter.TryWriteBytes(done.AsSpan(3), _command);
            BitConverter.TryWriteBytes(done.AsSpan(5), _rowCount);
            return done;
        }
        #endregion
    }
}
