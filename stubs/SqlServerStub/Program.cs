// SQL Server stand-in for trying and testing this project on a machine without SQL Server; it is
// not SQL Server. It listens on a TCP port of this machine and speaks as much TDS 7.4 as Mono's
// System.Data.SqlClient needs for the project's statements: PRELOGIN (no encryption), LOGIN7,
// SQL batches and sp_executesql with NVARCHAR parameters, results and errors. Every statement
// is handed to SQLite (Mono.Data.Sqlite), one database file per database name; only the T-SQL
// that the project uses is translated (TOP n, CONVERT(DATETIME, @x, 9), CURRENT_TIMESTAMP).
//
// Usage: mono SqlServerStub.exe PORT DATA_FOLDER SQL_FOLDER
// Each SQL_FOLDER/NAME.sql creates database NAME when its file does not exist in DATA_FOLDER.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Mono.Data.Sqlite;

namespace SqlServerStub
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            Start(int.Parse(args[0]), args[1], args[2]);
            Console.WriteLine("SQL Server stand-in listening on port " + args[0]);
            Thread.Sleep(Timeout.Infinite);
        }

        /// <summary>
        /// Creates the databases that the scripts name, then accepts connections on a background
        /// thread, one thread a connection.
        /// </summary>
        public static void Start(int port, string dataFolder, string sqlFolder)
        {
            Databases.Create(dataFolder, sqlFolder);
            TcpListener listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            Thread accept = new Thread(delegate()
            {
                while (true)
                {
                    TcpClient client = listener.AcceptTcpClient();
                    Thread session = new Thread(new TdsSession(client).Run);
                    session.IsBackground = true;
                    session.Start();
                }
            });
            accept.IsBackground = true;
            accept.Start();
        }
    }

    /// <summary>
    /// The SQLite databases, one file a name, shared by all sessions; statements run one at a time.
    /// </summary>
    static class Databases
    {
        public static readonly object Sync = new object();
        static readonly Dictionary<string, SqliteConnection> open =
            new Dictionary<string, SqliteConnection>(StringComparer.OrdinalIgnoreCase);
        static string data, scripts;

        public static void Create(string dataFolder, string sqlFolder)
        {
            data = dataFolder;
            scripts = sqlFolder;
            Directory.CreateDirectory(data);
            lock (Sync)
            {
                foreach (string script in Directory.GetFiles(scripts, "*.sql"))
                    Get(Path.GetFileNameWithoutExtension(script));
            }
        }

        /// <summary>
        /// Opens database name, running its script when its file is new. A name with neither a
        /// file nor a script does not exist, as on SQL Server.
        /// </summary>
        public static SqliteConnection Get(string name)
        {
            SqliteConnection con;
            if (open.TryGetValue(name, out con))
                return con;
            string file = Path.Combine(data, name + ".db");
            string script = Path.Combine(scripts, name + ".sql");
            bool isNew = !File.Exists(file);
            if (isNew && !File.Exists(script))
                throw new ArgumentException("Cannot open database \"" + name + "\" requested by the login.");
            con = new SqliteConnection("Data Source=" + file);
            con.Open();
            if (isNew)
            {
                using (SqliteCommand cmd = new SqliteCommand(File.ReadAllText(script), con))
                    cmd.ExecuteNonQuery();
            }
            open[name] = con;
            return con;
        }

        /// <summary>
        /// The T-SQL that the project sends, in SQLite's words. CONVERT(DATETIME, @x, 9) reads @x
        /// as style 9 (mon dd yyyy hh:mi:ss:mmmAM) or, like a us_english login, any other form with
        /// the month first, whatever the client's culture, and becomes @x holding the datetime as
        /// it is kept here.
        /// </summary>
        public static string Translate(string sql, Dictionary<string, object> parameters)
        {
            Match top = Regex.Match(sql, @"^\s*select\s+top\s+(\d+)\s", RegexOptions.IgnoreCase);
            if (top.Success)
                sql = "select " + sql.Substring(top.Length) + " limit " + top.Groups[1].Value;
            sql = Regex.Replace(sql, @"\bconvert\s*\(\s*datetime\s*,\s*(@\w+)\s*,\s*9\s*\)", delegate(Match convert)
            {
                string name = convert.Groups[1].Value;
                DateTime value;
                string text = Convert.ToString(parameters[name]);
                if (!DateTime.TryParseExact(text, "MMM d yyyy h:mm:ss:ffftt", CultureInfo.InvariantCulture, DateTimeStyles.None, out value)
                    && !DateTime.TryParse(text, CultureInfo.InvariantCulture, DateTimeStyles.None, out value))
                    throw new FormatException("Conversion failed when converting date and/or time from character string.");
                parameters[name] = value.ToString(DatetimeText);
                return name;
            }, RegexOptions.IgnoreCase);
            return Regex.Replace(sql, @"\bcurrent_timestamp\b", "strftime('%Y-%m-%d %H:%M:%f', 'now', 'localtime')", RegexOptions.IgnoreCase);
        }

        /// <summary>
        /// How a datetime is kept in SQLite: sortable text, as Mono.Data.Sqlite reads it back.
        /// </summary>
        public const string DatetimeText = "yyyy-MM-dd HH:mm:ss.fff";
    }

    /// <summary>
    /// One client connection: reads TDS messages and answers each one.
    /// </summary>
    class TdsSession
    {
        // Packet types
        const byte SqlBatch = 0x01, Rpc = 0x03, Reply = 0x04, Attention = 0x06, Login7 = 0x10, Prelogin = 0x12;
        // Tokens
        const byte ColMetadata = 0x81, Row = 0xD1, Done = 0xFD, DoneProc = 0xFE, DoneInProc = 0xFF,
            ReturnStatus = 0x79, EnvChange = 0xE3, LoginAck = 0xAD, Error = 0xAA;
        // DONE status bits
        const ushort DoneMore = 0x01, DoneError = 0x02, DoneCount = 0x10, DoneAttention = 0x20;
        const ushort SelectCommand = 0xC1;
        // TYPE_INFO of the three column types
        const byte NVarChar = 0xE7, IntN = 0x26, DatetimeN = 0x6F;
        const ushort SpExecuteSql = 10;
        // Latin1_General, case-insensitive, sort order 52 (code page 1252)
        static readonly byte[] Collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 };
        static readonly DateTime SqlEpoch = new DateTime(1900, 1, 1);

        readonly TcpClient client;
        readonly Stream stream;
        int packetSize = 4096;
        SqliteConnection db;

        public TdsSession(TcpClient client)
        {
            this.client = client;
            stream = client.GetStream();
        }

        public void Run()
        {
            try
            {
                byte type;
                byte[] message;
                while ((message = ReadMessage(out type)) != null)
                {
                    if (type == Prelogin)
                        Send(PreloginReply());
                    else if (type == Login7)
                        Send(Login(message));
                    else if (type == SqlBatch)
                        Send(Batch(message));
                    else if (type == Rpc)
                        Send(ExecuteSql(message));
                    else if (type == Attention)
                        Send(Tokens(delegate(BinaryWriter w) { WriteDone(w, Done, DoneAttention, 0, 0); }));
                    else
                        break;
                }
            }
            catch (IOException)
            {
                // the client went away
            }
            finally
            {
                client.Close();
            }
        }

        /// <summary>
        /// Joins the packets of one message; null when the client has closed the connection. The
        /// reset flag of a pooled connection is ignored: sessions hold no state to reset.
        /// </summary>
        byte[] ReadMessage(out byte type)
        {
            MemoryStream message = new MemoryStream();
            byte[] header = new byte[8];
            do
            {
                if (!ReadFull(header))
                {
                    type = 0;
                    return null;
                }
                byte[] body = new byte[((header[2] << 8) | header[3]) - 8];
                if (!ReadFull(body))
                {
                    type = 0;
                    return null;
                }
                message.Write(body, 0, body.Length);
            } while ((header[1] & 0x01) == 0);
            type = header[0];
            return message.ToArray();
        }

        bool ReadFull(byte[] buffer)
        {
            int read = 0;
            while (read < buffer.Length)
            {
                int n = stream.Read(buffer, read, buffer.Length - read);
                if (n == 0)
                    return false;
                read += n;
            }
            return true;
        }

        /// <summary>
        /// Sends a reply in packets no larger than the size the client asked for.
        /// </summary>
        void Send(byte[] data)
        {
            int offset = 0;
            byte id = 1;
            do
            {
                int n = Math.Min(packetSize - 8, data.Length - offset);
                byte[] packet = new byte[n + 8];
                packet[0] = Reply;
                packet[1] = (byte)(offset + n == data.Length ? 1 : 0);
                packet[2] = (byte)((n + 8) >> 8);
                packet[3] = (byte)(n + 8);
                packet[6] = id++;
                Buffer.BlockCopy(data, offset, packet, 8, n);
                stream.Write(packet, 0, packet.Length);
                offset += n;
            } while (offset < data.Length);
        }

        static byte[] Tokens(Action<BinaryWriter> write)
        {
            MemoryStream buffer = new MemoryStream();
            BinaryWriter w = new BinaryWriter(buffer, Encoding.Unicode);
            write(w);
            w.Flush();
            return buffer.ToArray();
        }

        /// <summary>
        /// Version 11.0, encryption not supported (so no TLS follows), no instance, no MARS.
        /// </summary>
        static byte[] PreloginReply()
        {
            byte[] options = { 0x00, 0x01, 0x02, 0x04 };
            byte[][] values = { new byte[] { 11, 0, 0, 0, 0, 0 }, new byte[] { 0x02 }, new byte[] { 0 }, new byte[] { 0 } };
            MemoryStream reply = new MemoryStream();
            int offset = options.Length * 5 + 1;
            for (int i = 0; i < options.Length; i++)
            {
                reply.Write(new byte[] { options[i], (byte)(offset >> 8), (byte)offset, 0, (byte)values[i].Length }, 0, 5);
                offset += values[i].Length;
            }
            reply.WriteByte(0xFF);
            foreach (byte[] value in values)
                reply.Write(value, 0, value.Length);
            return reply.ToArray();
        }

        /// <summary>
        /// Takes the packet size and the database from LOGIN7; credentials are not checked.
        /// </summary>
        byte[] Login(byte[] login)
        {
            packetSize = BitConverter.ToInt32(login, 8);
            string database = Encoding.Unicode.GetString(login, BitConverter.ToUInt16(login, 68), BitConverter.ToUInt16(login, 70) * 2);
            try
            {
                lock (Databases.Sync)
                    db = Databases.Get(database);
            }
            catch (Exception ex)
            {
                return Tokens(delegate(BinaryWriter w)
                {
                    WriteError(w, 4060, 11, ex.Message);
                    WriteDone(w, Done, DoneError, 0, 0);
                });
            }
            return Tokens(delegate(BinaryWriter w)
            {
                WriteEnvChange(w, 1, BVarChar(database), BVarChar("master"));
                WriteEnvChange(w, 7, Concat(new byte[] { 5 }, Collation), new byte[] { 0 });
                WriteEnvChange(w, 4, BVarChar(packetSize.ToString()), BVarChar(packetSize.ToString()));
                byte[] name = BVarChar("SqlServerStub");
                w.Write(LoginAck);
                w.Write((ushort)(1 + 4 + name.Length + 4));
                w.Write((byte)1);
                w.Write(new byte[] { 0x74, 0x00, 0x00, 0x04 });
                w.Write(name);
                w.Write(new byte[] { 11, 0, 0, 0 });
                WriteDone(w, Done, 0, 0, 0);
            });
        }

        /// <summary>
        /// A SQL batch: the statement follows the ALL_HEADERS block.
        /// </summary>
        byte[] Batch(byte[] message)
        {
            int headers = BitConverter.ToInt32(message, 0);
            string sql = Encoding.Unicode.GetString(message, headers, message.Length - headers);
            return Execute(sql, new Dictionary<string, object>(), false);
        }

        /// <summary>
        /// An RPC, which SqlClient sends for a command with parameters: sp_executesql with the
        /// statement, the parameter declarations, then the parameters themselves.
        /// </summary>
        byte[] ExecuteSql(byte[] message)
        {
            int pos = BitConverter.ToInt32(message, 0);
            ushort nameLength = BitConverter.ToUInt16(message, pos);
            pos += 2;
            string procedure = "sp_executesql";
            if (nameLength == 0xFFFF)
            {
                if (BitConverter.ToUInt16(message, pos) != SpExecuteSql)
                    procedure = "#" + BitConverter.ToUInt16(message, pos);
                pos += 2;
            }
            else
            {
                procedure = Encoding.Unicode.GetString(message, pos, nameLength * 2);
                pos += nameLength * 2;
            }
            pos += 2;
            if (!procedure.Equals("sp_executesql", StringComparison.OrdinalIgnoreCase))
                return Failure(2812, "Could not find stored procedure '" + procedure + "'.", true);

            List<KeyValuePair<string, object>> values = new List<KeyValuePair<string, object>>();
            try
            {
                while (pos < message.Length)
                {
                    int length = message[pos++] * 2;
                    string name = Encoding.Unicode.GetString(message, pos, length);
                    pos += length + 1;
                    values.Add(new KeyValuePair<string, object>(name, ReadValue(message, ref pos)));
                }
            }
            catch (NotSupportedException ex)
            {
                return Failure(8016, ex.Message, true);
            }
            Dictionary<string, object> parameters = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
            for (int i = 2; i < values.Count; i++)
                parameters[values[i].Key] = values[i].Value;
            return Execute((string)values[0].Value, parameters, true);
        }

        /// <summary>
        /// One parameter's TYPE_INFO and value; SqlClient sends strings as NVARCHAR, inline up to
        /// 4000 characters and in chunks (PLP) beyond.
        /// </summary>
        static object ReadValue(byte[] message, ref int pos)
        {
            byte type = message[pos++];
            if (type != NVarChar)
                throw new NotSupportedException("The stand-in takes NVARCHAR parameters only, not type 0x" + type.ToString("X2") + ".");
            ushort maxLength = BitConverter.ToUInt16(message, pos);
            pos += 2 + Collation.Length;
            if (maxLength != 0xFFFF)
            {
                ushort length = BitConverter.ToUInt16(message, pos);
                pos += 2;
                if (length == 0xFFFF)
                    return DBNull.Value;
                pos += length;
                return Encoding.Unicode.GetString(message, pos - length, length);
            }
            ulong total = BitConverter.ToUInt64(message, pos);
            pos += 8;
            if (total == ulong.MaxValue)
                return DBNull.Value;
            MemoryStream text = new MemoryStream();
            int chunk;
            while ((chunk = BitConverter.ToInt32(message, pos)) != 0)
            {
                text.Write(message, pos + 4, chunk);
                pos += 4 + chunk;
            }
            pos += 4;
            return Encoding.Unicode.GetString(text.ToArray());
        }

        /// <summary>
        /// Runs one statement on the session's database and writes its result set or its row
        /// count; a failure becomes an ERROR token, which SqlClient throws as SqlException.
        /// </summary>
        byte[] Execute(string sql, Dictionary<string, object> parameters, bool rpc)
        {
            try
            {
                return Tokens(delegate(BinaryWriter w)
                {
                    lock (Databases.Sync)
                    {
                        using (SqliteCommand cmd = new SqliteCommand(Databases.Translate(sql, parameters), db))
                        {
                            foreach (KeyValuePair<string, object> parameter in parameters)
                                cmd.Parameters.AddWithValue(parameter.Key, parameter.Value);
                            using (SqliteDataReader reader = cmd.ExecuteReader())
                            {
                                bool query = reader.FieldCount > 0;
                                long rows = query ? WriteResult(w, reader) : reader.RecordsAffected;
                                WriteDone(w, rpc ? DoneInProc : Done, (ushort)(DoneCount | (rpc ? DoneMore : 0)),
                                    query ? SelectCommand : (ushort)0, rows);
                            }
                        }
                    }
                    if (rpc)
                    {
                        w.Write(ReturnStatus);
                        w.Write(0);
                        WriteDone(w, DoneProc, 0, 0, 0);
                    }
                });
            }
            catch (Exception ex)
            {
                return Failure(50000, ex.Message, rpc);
            }
        }

        static byte[] Failure(int number, string text, bool rpc)
        {
            return Tokens(delegate(BinaryWriter w)
            {
                WriteError(w, number, 16, text);
                WriteDone(w, rpc ? DoneProc : Done, DoneError, 0, 0);
            });
        }

        /// <summary>
        /// COLMETADATA and the ROWs. A column declared datetime is sent as DATETIME, one declared
        /// int, or holding only whole numbers, as INT, any other as NVARCHAR.
        /// </summary>
        static int WriteResult(BinaryWriter w, SqliteDataReader reader)
        {
            int count = reader.FieldCount;
            List<object[]> rows = new List<object[]>();
            while (reader.Read())
            {
                object[] row = new object[count];
                reader.GetValues(row);
                rows.Add(row);
            }
            byte[] types = new byte[count];
            w.Write(ColMetadata);
            w.Write((ushort)count);
            for (int i = 0; i < count; i++)
            {
                string declared = reader.GetDataTypeName(i).ToLowerInvariant();
                types[i] = declared.StartsWith("datetime") ? DatetimeN : declared.StartsWith("int") ? IntN : NVarChar;
                if (declared == "" && rows.Count > 0 && rows.TrueForAll(r => r[i] is long || r[i] is DBNull))
                    types[i] = IntN;
                w.Write(0);
                w.Write((ushort)0x0001);
                w.Write(types[i]);
                if (types[i] == NVarChar)
                {
                    w.Write((ushort)8000);
                    w.Write(Collation);
                }
                else
                    w.Write((byte)(types[i] == IntN ? 4 : 8));
                w.Write(BVarChar(reader.GetName(i)));
            }
            foreach (object[] row in rows)
            {
                w.Write(Row);
                for (int i = 0; i < count; i++)
                    WriteValue(w, types[i], row[i]);
            }
            return rows.Count;
        }

        static void WriteValue(BinaryWriter w, byte type, object value)
        {
            bool isNull = value == null || value is DBNull;
            if (type == NVarChar)
            {
                if (isNull)
                {
                    w.Write((ushort)0xFFFF);
                    return;
                }
                byte[] text = Encoding.Unicode.GetBytes(Convert.ToString(value, CultureInfo.InvariantCulture));
                w.Write((ushort)text.Length);
                w.Write(text);
            }
            else if (isNull)
                w.Write((byte)0);
            else if (type == IntN)
            {
                w.Write((byte)4);
                w.Write(Convert.ToInt32(value));
            }
            else
            {
                DateTime date = value is DateTime ? (DateTime)value
                    : DateTime.ParseExact(value.ToString(), Databases.DatetimeText, CultureInfo.InvariantCulture);
                w.Write((byte)8);
                w.Write((date.Date - SqlEpoch).Days);
                w.Write((int)(date.TimeOfDay.Ticks * 3 / 100000));
            }
        }

        static void WriteDone(BinaryWriter w, byte token, ushort status, ushort command, long rows)
        {
            w.Write(token);
            w.Write(status);
            w.Write(command);
            w.Write(rows);
        }

        static void WriteEnvChange(BinaryWriter w, byte type, byte[] newValue, byte[] oldValue)
        {
            w.Write(EnvChange);
            w.Write((ushort)(1 + newValue.Length + oldValue.Length));
            w.Write(type);
            w.Write(newValue);
            w.Write(oldValue);
        }

        static void WriteError(BinaryWriter w, int number, byte severity, string text)
        {
            byte[] server = BVarChar("SqlServerStub");
            w.Write(Error);
            w.Write((ushort)(4 + 1 + 1 + 2 + text.Length * 2 + server.Length + 1 + 4));
            w.Write(number);
            w.Write((byte)1);
            w.Write(severity);
            w.Write((ushort)text.Length);
            w.Write(Encoding.Unicode.GetBytes(text));
            w.Write(server);
            w.Write((byte)0);
            w.Write(1);
        }

        /// <summary>
        /// B_VARCHAR: a length in characters, then UTF-16.
        /// </summary>
        static byte[] BVarChar(string text)
        {
            return Concat(new byte[] { (byte)text.Length }, Encoding.Unicode.GetBytes(text));
        }

        static byte[] Concat(byte[] first, byte[] second)
        {
            byte[] both = new byte[first.Length + second.Length];
            Buffer.BlockCopy(first, 0, both, 0, first.Length);
            Buffer.BlockCopy(second, 0, both, first.Length, second.Length);
            return both;
        }
    }
}
