// Part of the SQL Server stand-in: one TDS connection, served by its own PostgreSQL session.
// Stored procedure calls become calls of the PostgreSQL function of the same name (lower case, schema public):
// by position for sp_executesql statements (`proc @a, @b OUTPUT`), by name (`param => value`) for RPCs by name.
// OUTPUT parameters and the return status are read back from current_setting('out.<name>') after the call.
using System.Globalization;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using Npgsql;

namespace SqlServerStandIn;

public sealed class TdsSession
{
    sealed class Param { public string Name; public bool Output; public bool Default; public TdsType Type; public object Value; public int Ordinal; }
    sealed class Arg { public string Formal; public Param Param; public string Literal; public bool Output; }
    sealed class Function
    {
        public bool ReturnsVoid; public string ReturnType; public int Defaults;
        public List<(string Name, string Type)> Inputs = new();
        public Dictionary<string, string> Columns = new(StringComparer.OrdinalIgnoreCase);
    }

    static int nextSpid = 51;
    static long nextTransaction;
    static readonly bool trace = Environment.GetEnvironmentVariable("ELRALIN_TDS_TRACE") == "1";

    readonly TcpClient client;
    readonly NetworkStream stream;
    readonly string pgConnectionString;
    readonly int spid = Interlocked.Increment(ref nextSpid);
    NpgsqlConnection pg;
    int packetSize = 4096;
    byte packetId;
    byte[] transaction = new byte[8];
    bool inTransaction;

    public TdsSession(TcpClient client, string pgConnectionString)
    {
        this.client = client;
        stream = client.GetStream();
        this.pgConnectionString = pgConnectionString;
    }

    public void Run()
    {
        try
        {
            while (true)
            {
                var (type, status, payload) = ReadMessage();
                if (payload == null) break;
                switch (type)
                {
                    // The pre-login reply offers ENCRYPTION NOT_SUP, so neither the login nor any
                    // later packet is encrypted. SQL Server supports TLS for the connection.
                    case 0x12: Send(PreLoginReply()); break;
                    case 0x10: if (!Login(payload)) return; break;
                    case 0x01: case 0x03: case 0x0E: Request(type, status, payload); break;
                    // An attention is answered at once with a DONE carrying the attention flag.
                    // Requests here run to completion before the next packet is read, so nothing
                    // is cancelled, whereas SQL Server stops the request in progress.
                    case 0x06: { var w = new TdsWriter(); w.Done(TdsWriter.DONE, TdsWriter.Attn); Send(w.Finish()); break; }
                    // Other packet types, such as bulk load (0x07), end the session here. SQL
                    // Server accepts them.
                    default: throw new InvalidDataException($"TDS packet type {type} is not supported by the stand-in");
                }
            }
        }
        catch (Exception e) when (e is IOException || e is SocketException || e is ObjectDisposedException) { }
        catch (Exception e) { Console.WriteLine($"[{spid}] {e}"); }
        finally
        {
            try { pg?.Dispose(); } catch { }
            client.Dispose();
        }
    }

    // ---- packets ----

    (byte, byte, byte[]) ReadMessage()
    {
        var header = new byte[8];
        var body = new MemoryStream();
        byte type = 0, status = 0, first = 1;
        while (true)
        {
            if (!ReadExactly(header)) return (0, 0, null);
            int length = header[2] << 8 | header[3];
            var part = new byte[length - 8];
            if (!ReadExactly(part)) return (0, 0, null);
            body.Write(part);
            if (first == 1) { type = header[0]; status = header[1]; first = 0; }
            if ((header[1] & 0x01) != 0) return (type, status, body.ToArray());
        }
    }

    bool ReadExactly(byte[] buffer)
    {
        for (int n = 0; n < buffer.Length;)
        {
            int r = stream.Read(buffer, n, buffer.Length - n);
            if (r <= 0) return false;
            n += r;
        }
        return true;
    }

    void Send(byte[] data)
    {
        int max = packetSize - 8, offset = 0;
        var output = new MemoryStream();
        do
        {
            int n = Math.Min(max, data.Length - offset);
            bool last = offset + n >= data.Length;
            output.WriteByte(0x04); output.WriteByte((byte)(last ? 1 : 0));
            output.WriteByte((byte)((n + 8) >> 8)); output.WriteByte((byte)(n + 8));
            output.WriteByte((byte)(spid >> 8)); output.WriteByte((byte)spid);
            output.WriteByte(++packetId); output.WriteByte(0);
            output.Write(data, offset, n);
            offset += n;
        } while (offset < data.Length);
        stream.Write(output.ToArray());
    }

    // ---- pre-login and login ----

    static byte[] PreLoginReply()
    {
        // VERSION, ENCRYPTION (NOT_SUP), INSTOPT, THREADID, MARS (off), terminator
        var options = new (byte Token, byte[] Data)[]
        {
            (0, new byte[] { 10, 50, 0x06, 0x40, 0, 0 }), (1, new byte[] { 2 }), (2, new byte[] { 0 }), (3, new byte[0]), (4, new byte[] { 0 })
        };
        var w = new MemoryStream();
        int offset = options.Length * 5 + 1;
        foreach (var o in options)
        {
            w.WriteByte(o.Token); w.WriteByte((byte)(offset >> 8)); w.WriteByte((byte)offset);
            w.WriteByte(0); w.WriteByte((byte)o.Data.Length);
            offset += o.Data.Length;
        }
        w.WriteByte(0xFF);
        foreach (var o in options) w.Write(o.Data);
        return w.ToArray();
    }

    bool Login(byte[] p)
    {
        // The login's user name and password are never read, so any login succeeds once PostgreSQL
        // opens. SQL Server authenticates the login and refuses a wrong one.
        int requested = BitConverter.ToInt32(p, 8);
        string database = Encoding.Unicode.GetString(p, BitConverter.ToUInt16(p, 68), BitConverter.ToUInt16(p, 70) * 2);
        // The requested database is only echoed back in the ENVCHANGE and info message. The
        // PostgreSQL database of the connection string is used whatever name was asked for, while
        // SQL Server switches to the named database or fails with error 4060.
        if (database.Length == 0) database = "ELRALIN";
        var w = new TdsWriter();
        try
        {
            pg = new NpgsqlConnection(pgConnectionString);
            pg.Open();
        }
        catch (Exception e)
        {
            w.Message(true, 4060, 11, "Cannot open database \"" + database + "\" requested by the login. " + e.Message);
            w.Done(TdsWriter.DONE, TdsWriter.Error);
            Send(w.Finish());
            return false;
        }
        w.EnvChange(1, database, "master");
        w.Message(false, 5701, 0, "Changed database context to '" + database + "'.");
        w.EnvChange(2, "us_english", "");
        w.EnvChangeBytes(7, TdsType.DefaultCollation, new byte[0]);
        w.Sized(0xAD, t =>
        {
            t.Byte(1); t.Bytes(new byte[] { 0x74, 0x00, 0x00, 0x04 });
            t.BVarChar("Microsoft SQL Server"); t.Bytes(new byte[] { 10, 50, 0x06, 0x40 });
        });
        packetSize = requested >= 512 && requested <= 32767 ? requested : 4096;
        w.EnvChange(4, packetSize.ToString(CultureInfo.InvariantCulture), "4096");
        w.Done(TdsWriter.DONE, 0);
        Send(w.Finish());
        return true;
    }

    // ---- requests ----

    void Request(byte type, byte status, byte[] payload)
    {
        var w = new TdsWriter();
        var r = new TdsReader(payload);
        r.Pos = BitConverter.ToInt32(payload, 0); // skip ALL_HEADERS
        try
        {
            if (pg.FullState.HasFlag(System.Data.ConnectionState.Broken) || pg.State == System.Data.ConnectionState.Closed)
            {
                pg.Dispose(); // e.g. the database was made again: a new session
                pg = new NpgsqlConnection(pgConnectionString);
                pg.Open();
                inTransaction = false;
            }
            // The reset-connection flags are served by a ROLLBACK (unless the transaction is kept)
            // and PostgreSQL's RESET ALL, not by SQL Server's own reset of session state,
            // temporary objects and options.
            if ((status & 0x18) != 0) ResetConnection(w, (status & 0x10) != 0);
            if (type == 0x01) Batch(w, r.Chars((payload.Length - r.Pos) / 2));
            else if (type == 0x03) Rpc(w, r);
            else TransactionManager(w, r);
        }
        catch (Exception e)
        {
            w.Reset();
            Console.WriteLine($"[{spid}] error: {(trace ? e.ToString() : e.Message)}");
            // Only a PostgreSQL unique violation gets a SQL Server number, always 2601, even where
            // SQL Server would give 2627 for a primary key or unique constraint. Every other
            // failure comes back as error 50000 at severity 16 instead of SQL Server's own number.
            if (e is PostgresException pe && pe.SqlState == PostgresErrorCodes.UniqueViolation)
                w.Message(true, 2601, 14, "Cannot insert duplicate key row. " + pe.MessageText + (pe.Detail != null ? " " + pe.Detail : ""));
            else
                w.Message(true, 50000, 16, e is PostgresException pe2 ? pe2.MessageText : e.Message);
            w.Done(type == 0x03 ? TdsWriter.DONEPROC : TdsWriter.DONE, TdsWriter.Error);
        }
        Send(w.Finish());
    }

    void ResetConnection(TdsWriter w, bool keepTransaction)
    {
        if (!keepTransaction && inTransaction) { Exec("ROLLBACK"); inTransaction = false; }
        if (!inTransaction) Exec("RESET ALL");
        w.EnvChangeBytes(18, new byte[0], new byte[0]);
    }

    void Exec(string sql)
    {
        if (trace) Console.WriteLine($"[{spid}] {sql}");
        using var cmd = new NpgsqlCommand(sql, pg);
        cmd.ExecuteNonQuery();
    }

    static readonly Regex SetStatement = new(@"^\s*(SET\s[^;]*;?\s*)+$", RegexOptions.IgnoreCase | RegexOptions.Singleline);

    void Batch(TdsWriter w, string sql)
    {
        if (trace) Console.WriteLine($"[{spid}] batch: {sql}");
        // A batch made only of SET statements is acknowledged without being run, so options such
        // as NOCOUNT, XACT_ABORT or the isolation level have no effect. SQL Server applies them to
        // the session.
        if (SetStatement.IsMatch(sql)) { w.Done(TdsWriter.DONE, 0); return; }
        if (TryParseCall(sql, null, out var name, out var args, out bool exec) && (exec || FindFunction(name) != null))
        {
            Call(w, name, args, false);
            w.Done(TdsWriter.DONE, 0);
            return;
        }
        PassThrough(w, sql, new List<Param>(), TdsWriter.DONE);
    }

    void Rpc(TdsWriter w, TdsReader r)
    {
        while (r.More)
        {
            int nameLength = r.UShort();
            // Of the well-known procedure ids, only 10 (sp_executesql) is recognised. Others that
            // SQL Server serves, such as sp_prepare, sp_execute and sp_prepexec, become
            // "sp_unknown" here and then fail as a call of a function of that name.
            string proc = nameLength == 0xFFFF ? (r.UShort() == 10 ? "sp_executesql" : "sp_unknown") : r.Chars(nameLength);
            r.UShort(); // option flags
            var parameters = new List<Param>();
            while (r.More && r.Peek() != 0x80 && r.Peek() != 0xFF && r.Peek() != 0xFE)
            {
                var prm = new Param { Ordinal = parameters.Count, Name = r.BVarChar() };
                byte flags = r.Byte();
                prm.Output = (flags & 0x01) != 0; prm.Default = (flags & 0x02) != 0;
                prm.Type = TdsType.Read(r);
                prm.Value = prm.Type.ReadValue(r);
                parameters.Add(prm);
            }
            if (r.More) r.Byte(); // batch separator
            if (trace) Console.WriteLine($"[{spid}] rpc {proc}: " + string.Join(", ", parameters.Select(x => $"{x.Name}={Show(x.Value)}{(x.Output ? " OUT" : "")}")));

            if (Regex.IsMatch(proc, @"^(\[?(sys|dbo)\]?\.)?\[?sp_executesql\]?$", RegexOptions.IgnoreCase))
            {
                string statement = Convert.ToString(parameters[0].Value);
                var named = parameters.Skip(2).ToList();
                if (TryParseCall(statement, named, out var name, out var args, out _))
                    Call(w, name, args, true);
                else
                    PassThrough(w, statement, named, TdsWriter.DONEINPROC);
            }
            else
            {
                var args = parameters.Where(x => !x.Default).Select(x => new Arg
                {
                    Formal = x.Name.Length > 0 ? x.Name.TrimStart('@') : null, Param = x, Output = x.Output
                }).ToList();
                Call(w, StripName(proc), args, true);
            }
            w.Done(TdsWriter.DONEPROC, 0);
        }
    }

    static string Show(object v) => v switch
    {
        DBNull => "NULL", byte[] b => $"0x{Convert.ToHexString(b)}", Array a => "[" + string.Join(",", a.Cast<object>()) + "]",
        string s when s.Length > 200 => s.Substring(0, 200) + "...", _ => Convert.ToString(v, CultureInfo.InvariantCulture)
    };

    void TransactionManager(TdsWriter w, TdsReader r)
    {
        int request = r.UShort();
        switch (request)
        {
            case 5: // TM_BEGIN_XACT
                r.Byte(); r.BVarChar();
                Begin(w);
                break;
            case 7: case 8: // TM_COMMIT_XACT, TM_ROLLBACK_XACT
            {
                string name = r.BVarChar();
                byte flags = r.More ? r.Byte() : (byte)0;
                if (request == 8 && name.Length > 0) { Exec("ROLLBACK TO SAVEPOINT " + Quote(name)); break; }
                Exec(request == 7 ? "COMMIT" : "ROLLBACK");
                inTransaction = false;
                w.EnvChangeBytes(request == 7 ? (byte)9 : (byte)10, new byte[0], transaction);
                if ((flags & 0x01) != 0) { if (r.More) { r.Byte(); r.BVarChar(); } Begin(w); }
                break;
            }
            case 9: // TM_SAVE_XACT
                Exec("SAVEPOINT " + Quote(r.BVarChar()));
                break;
            // Distributed-transaction requests (get DTC address, propagate, promote) throw here.
            // SQL Server supports them.
            default: throw new NotSupportedException($"Transaction manager request {request} is not supported by the stand-in");
        }
        w.Done(TdsWriter.DONE, 0);
    }

    void Begin(TdsWriter w)
    {
        Exec("BEGIN");
        inTransaction = true;
        transaction = BitConverter.GetBytes(Interlocked.Increment(ref nextTransaction));
        w.EnvChangeBytes(8, transaction, new byte[0]);
    }

    // ---- calls ----

    static readonly Regex CallText = new(
        @"^\s*(?<exec>EXEC(UTE)?\s+)?(?<name>(\[[^\]]+\]|[A-Za-z_][\w$#]*)(\.(\[[^\]]+\]|[A-Za-z_][\w$#]*))*)(?<args>(\s.*)?)$",
        RegexOptions.IgnoreCase | RegexOptions.Singleline);
    static readonly Regex ArgText = new(
        @"^\s*((?<formal>@\w+)\s*=\s*)?(?<value>@\w+|N?'([^']|'')*'|[-+]?\d+(\.\d+)?|NULL|DEFAULT)(\s+(?<out>OUT|OUTPUT))?\s*$",
        RegexOptions.IgnoreCase | RegexOptions.Singleline);
    static readonly HashSet<string> Keywords = new(StringComparer.OrdinalIgnoreCase)
    {
        "select", "insert", "update", "delete", "with", "set", "declare", "if", "begin", "commit", "rollback", "create",
        "drop", "alter", "truncate", "merge", "values", "table", "show", "explain", "do", "call", "grant", "use", "print", "while"
    };

    /// <summary>Reads `[EXEC] proc arg, arg OUTPUT, @formal = arg, ...`; parameters are looked up by the names used.</summary>
    bool TryParseCall(string text, List<Param> parameters, out string name, out List<Arg> args, out bool exec)
    {
        name = null; args = new List<Arg>(); exec = false;
        text = text.Trim().TrimEnd(';');
        var m = CallText.Match(text);
        if (!m.Success) return false;
        exec = m.Groups["exec"].Success;
        if (!exec && Keywords.Contains(m.Groups["name"].Value)) return false;
        name = StripName(m.Groups["name"].Value);
        string rest = m.Groups["args"].Value;
        foreach (var piece in SplitArgs(rest))
        {
            var a = ArgText.Match(piece);
            if (!a.Success) return false;
            var arg = new Arg { Output = a.Groups["out"].Success };
            if (a.Groups["formal"].Success) arg.Formal = a.Groups["formal"].Value.TrimStart('@');
            string value = a.Groups["value"].Value;
            if (value.StartsWith("@"))
            {
                arg.Param = parameters?.FirstOrDefault(x => string.Equals(x.Name, value, StringComparison.OrdinalIgnoreCase));
                if (arg.Param == null) return false;
            }
            else if (value.Equals("DEFAULT", StringComparison.OrdinalIgnoreCase)) continue;
            else arg.Literal = value.StartsWith("N", StringComparison.OrdinalIgnoreCase) ? value.Substring(1) : value;
            args.Add(arg);
        }
        return true;
    }

    static List<string> SplitArgs(string s)
    {
        var result = new List<string>();
        if (s.Trim().Length == 0) return result;
        var current = new StringBuilder();
        bool quoted = false;
        foreach (char c in s)
        {
            if (c == '\'') quoted = !quoted;
            if (c == ',' && !quoted) { result.Add(current.ToString()); current.Clear(); }
            else current.Append(c);
        }
        result.Add(current.ToString());
        return result;
    }

    static string StripName(string name) =>
        name.Split('.').Last().Trim('[', ']').ToLowerInvariant();

    static string Quote(string identifier) => "\"" + identifier.Replace("\"", "\"\"") + "\"";

    Function FindFunction(string name, List<Arg> args = null)
    {
        const string sql = @"select p.prorettype::regtype::text, p.pronargdefaults, p.proargtypes::oid[]::regtype[]::text[],
              p.proargnames, p.proargmodes::text[], p.proallargtypes::regtype[]::text[]
            from pg_proc p join pg_namespace n on n.oid = p.pronamespace where n.nspname = 'public' and p.proname = $1";
        var found = new List<Function>();
        using (var cmd = new NpgsqlCommand(sql, pg))
        {
            cmd.Parameters.Add(new NpgsqlParameter { Value = name });
            using var reader = cmd.ExecuteReader();
            while (reader.Read())
            {
                var f = new Function { ReturnType = reader.GetString(0), Defaults = reader.GetInt16(1) };
                f.ReturnsVoid = f.ReturnType == "void";
                var inTypes = reader.GetFieldValue<string[]>(2);
                var names = reader.IsDBNull(3) ? null : reader.GetFieldValue<string[]>(3);
                var modes = reader.IsDBNull(4) ? null : reader.GetFieldValue<string[]>(4);
                var allTypes = reader.IsDBNull(5) ? inTypes : reader.GetFieldValue<string[]>(5);
                for (int i = 0; i < allTypes.Length; i++)
                {
                    string mode = modes?[i] ?? "i", n = names != null && i < names.Length ? names[i] : "";
                    if (mode == "i" || mode == "b" || mode == "v") f.Inputs.Add((n, allTypes[i]));
                    if (mode == "t" || mode == "o" || mode == "b") f.Columns[n] = allTypes[i];
                }
                found.Add(f);
            }
        }
        if (args == null || found.Count <= 1) return found.FirstOrDefault();
        int positional = args.TakeWhile(a => a.Formal == null).Count();
        return found.FirstOrDefault(f => f.Inputs.Count >= positional && f.Inputs.Count - f.Defaults <= args.Count
                                         && args.Skip(positional).All(a => f.Inputs.Any(i => i.Name.Equals(a.Formal, StringComparison.OrdinalIgnoreCase))))
               ?? found[0];
    }

    /// <summary>Calls function `name` with args (positional first, then named), sends its rows, return status and outputs.</summary>
    void Call(TdsWriter w, string name, List<Arg> args, bool rpc)
    {
        var fn = FindFunction(name, args);
        var values = new List<object>();
        var sql = new StringBuilder();
        for (int i = 0; i < args.Count; i++)
        {
            var a = args[i];
            if (i > 0) sql.Append(", ");
            string type = null;
            if (fn != null)
            {
                if (a.Formal == null) type = i < fn.Inputs.Count ? fn.Inputs[i].Type : null;
                else type = fn.Inputs.FirstOrDefault(x => x.Name.Equals(a.Formal, StringComparison.OrdinalIgnoreCase)).Type;
            }
            if (a.Formal != null) sql.Append(Quote(a.Formal.ToLowerInvariant())).Append(" => ");
            if (a.Param != null) { values.Add(a.Param.Value); sql.Append('$').Append(values.Count); }
            else sql.Append(a.Literal);
            if (type != null) sql.Append("::").Append(type);
        }
        string call = "public." + Quote(name) + "(" + sql + ")";
        using (var cmd = new NpgsqlCommand(fn != null && fn.ReturnsVoid ? "select " + call : "select * from " + call, pg))
        {
            foreach (var v in values) cmd.Parameters.Add(new NpgsqlParameter { Value = v });
            if (trace) Console.WriteLine($"[{spid}] {cmd.CommandText}");
            if (fn != null && fn.ReturnsVoid) cmd.ExecuteNonQuery();
            else
            {
                using var reader = cmd.ExecuteReader();
                SendResults(w, reader, fn, rpc ? TdsWriter.DONEINPROC : TdsWriter.DONE);
            }
        }

        // Return status and OUTPUT parameters, per the convention set_config('out.<name>', value, false).
        var outputs = args.Where(a => a.Output && a.Param != null).ToList();
        var keys = new List<string> { "returnvalue" };
        keys.AddRange(outputs.Select(a => (a.Formal ?? a.Param.Name.TrimStart('@')).ToLowerInvariant()));
        var read = new List<object>();
        using (var cmd = new NpgsqlCommand(string.Join(", ", keys.Select((k, i) => $"current_setting(${i + 1}, true)")).Insert(0, "select "), pg))
        {
            foreach (var k in keys) cmd.Parameters.Add(new NpgsqlParameter { Value = "out." + k });
            using var reader = cmd.ExecuteReader();
            reader.Read();
            for (int i = 0; i < keys.Count; i++) read.Add(reader.GetValue(i) is string v && v.Length > 0 ? v : DBNull.Value); // '' = not set
        }
        using (var cmd = new NpgsqlCommand("select " + string.Join(", ", keys.Select((k, i) => $"set_config(${i + 1}, '', false)")), pg))
        {
            foreach (var k in keys) cmd.Parameters.Add(new NpgsqlParameter { Value = "out." + k });
            cmd.ExecuteNonQuery();
        }
        if (!rpc) return;
        w.Byte(0x79);
        w.Int(read[0] is string rs ? (int)decimal.Parse(rs, CultureInfo.InvariantCulture) : 0);
        for (int i = 0; i < outputs.Count; i++)
        {
            var p = outputs[i].Param;
            w.Byte(0xAC); w.UShort(p.Ordinal); w.BVarChar(p.Name); w.Byte(0x01); w.UInt(0); w.UShort(0x0001);
            p.Type.WriteInfo(w);
            p.Type.WriteValue(w, read[i + 1]);
        }
    }

    /// <summary>Other SQL goes to PostgreSQL as it is, @name parameters becoming $n.</summary>
    void PassThrough(TdsWriter w, string sql, List<Param> parameters, byte doneToken)
    {
        var values = new List<object>();
        string text = Regex.Replace(sql, @"@\w+", m =>
        {
            var p = parameters.FirstOrDefault(x => string.Equals(x.Name, m.Value, StringComparison.OrdinalIgnoreCase));
            if (p == null) return m.Value;
            int i = values.IndexOf(p);
            if (i < 0) { values.Add(p); i = values.Count - 1; }
            return "$" + (i + 1);
        });
        if (trace) Console.WriteLine($"[{spid}] {text}");
        using var cmd = new NpgsqlCommand(text, pg);
        foreach (Param p in values) cmd.Parameters.Add(new NpgsqlParameter { Value = p.Value });
        using var reader = cmd.ExecuteReader();
        if (!SendResults(w, reader, null, doneToken)) w.Done(doneToken, TdsWriter.Count, Math.Max(0, reader.RecordsAffected));
    }

    bool SendResults(TdsWriter w, NpgsqlDataReader reader, Function fn, byte doneToken)
    {
        bool any = false;
        do
        {
            if (reader.FieldCount == 0) continue;
            any = true;
            var rows = new List<object[]>();
            while (reader.Read())
            {
                var row = new object[reader.FieldCount];
                reader.GetValues(row);
                rows.Add(row);
            }
            var cols = new List<(string, TdsType)>();
            for (int i = 0; i < reader.FieldCount; i++)
            {
                string colName = reader.GetName(i);
                var clr = reader.GetFieldType(i);
                string declared = null;
                if (fn != null && !fn.Columns.TryGetValue(colName, out declared) && reader.FieldCount == 1) declared = fn.ReturnType;
                cols.Add((colName, MapType(clr, declared, rows, i)));
            }
            w.ColMetadata(cols);
            foreach (var row in rows)
            {
                w.Byte(0xD1);
                for (int i = 0; i < row.Length; i++) cols[i].Item2.WriteValue(w, row[i]);
            }
            w.Done(doneToken, TdsWriter.Count, rows.Count);
        } while (reader.NextResult());
        return any;
    }

    static TdsType MapType(Type clr, string declared, List<object[]> rows, int column)
    {
        if (clr == typeof(short) && declared == "tinyint") return TdsType.Of(TdsType.IntN, 1);
        if (clr == typeof(short)) return TdsType.Of(TdsType.IntN, 2);
        if (clr == typeof(int)) return TdsType.Of(TdsType.IntN, 4);
        if (clr == typeof(long)) return TdsType.Of(TdsType.IntN, 8);
        if (clr == typeof(bool)) return TdsType.Of(TdsType.BitN, 1);
        if (clr == typeof(double)) return TdsType.Of(TdsType.FltN, 8);
        if (clr == typeof(float)) return TdsType.Of(TdsType.FltN, 4);
        if (clr == typeof(Guid)) return TdsType.Of(TdsType.Guid, 16);
        // Dates, timestamps and timestamps with zone are all sent as datetime2(7), so a
        // DateTimeOffset column does not arrive as datetimeoffset with its offset, as a SQL Server
        // datetimeoffset column would.
        if (clr == typeof(DateTime) || clr == typeof(DateOnly) || clr == typeof(DateTimeOffset)) return TdsType.Of(TdsType.DateTime2N, 0, 0, 7);
        if (clr == typeof(byte[])) return TdsType.Of(TdsType.BigVarBin, 0xFFFF);
        if (clr == typeof(decimal))
        {
            int scale = rows.Select(r => r[column] is decimal d ? (decimal.GetBits(d)[3] >> 16) & 0xFF : 0).DefaultIfEmpty(0).Max();
            return TdsType.Of(TdsType.DecimalN, 17, 38, (byte)Math.Min(scale, 28));
        }
        // Any other type, text included, is sent as nvarchar(max) rather than the column's
        // declared SQL Server type and length.
        return TdsType.Of(TdsType.NVarChar, 0xFFFF);
    }
}
