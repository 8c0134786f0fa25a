// Part of the SQL Server stand-in: TDS 7.4 data types (TYPE_INFO and values) read from requests and written in replies.
using System.Globalization;
using System.Numerics;
using System.Text;

namespace SqlServerStandIn;

/// <summary>A column's or parameter's TYPE_INFO.</summary>
public sealed class TdsType
{
    public const byte Guid = 0x24, IntN = 0x26, DateN = 0x28, TimeN = 0x29, DateTime2N = 0x2A, DateTimeOffsetN = 0x2B,
        BitN = 0x68, DecimalN = 0x6A, NumericN = 0x6C, FltN = 0x6D, MoneyN = 0x6E, DateTimeN = 0x6F,
        BigVarBin = 0xA5, BigVarChr = 0xA7, BigBinary = 0xAD, BigChar = 0xAF, NVarChar = 0xE7, NChar = 0xEF,
        Image = 0x22, Text = 0x23, NText = 0x63, Tvp = 0xF3,
        Int1 = 0x30, Bit = 0x32, Int2 = 0x34, Int4 = 0x38, Int8 = 0x7F, DateTim4 = 0x3A, Flt4 = 0x3B, Money = 0x3C,
        DateTime = 0x3D, Flt8 = 0x3E, Money4 = 0x7A;

    public static readonly byte[] DefaultCollation = { 0x09, 0x04, 0xD0, 0x00, 0x34 }; // SQL_Latin1_General_CP1_CI_AS

    public byte Type;
    public int Length;          // byte-length types: size; var types: max length (0xFFFF = (max), sent as PLP)
    public byte Precision, Scale;
    public byte[] Collation;
    public string TvpTypeName;
    public List<TdsType> TvpColumns;

    public bool IsPlp => (Type == NVarChar || Type == BigVarChr || Type == BigVarBin || Type == BigBinary ||
                          Type == BigChar || Type == NChar) && Length == 0xFFFF;

    public static TdsType Of(byte type, int length = 0, byte precision = 0, byte scale = 0) =>
        new TdsType { Type = type, Length = length, Precision = precision, Scale = scale,
                      Collation = type == NVarChar || type == NChar || type == BigVarChr || type == BigChar ? DefaultCollation : null };

    static int FixedLength(byte t) => t switch
    {
        Int1 => 1, Bit => 1, Int2 => 2, Int4 => 4, Int8 => 8, DateTim4 => 4, Flt4 => 4, Money4 => 4,
        Money => 8, DateTime => 8, Flt8 => 8, _ => -1
    };

    static int TimeBytes(byte scale) => scale <= 2 ? 3 : scale <= 4 ? 4 : 5;

    // ---- reading (requests) ----

    public static TdsType Read(TdsReader r)
    {
        var t = new TdsType { Type = r.Byte() };
        switch (t.Type)
        {
            case Guid: case IntN: case BitN: case FltN: case MoneyN: case DateTimeN:
                t.Length = r.Byte(); break;
            case DecimalN: case NumericN:
                t.Length = r.Byte(); t.Precision = r.Byte(); t.Scale = r.Byte(); break;
            case DateN: break;
            case TimeN: case DateTime2N: case DateTimeOffsetN:
                t.Scale = r.Byte(); break;
            case BigVarBin: case BigBinary:
                t.Length = r.UShort(); break;
            case BigVarChr: case BigChar: case NVarChar: case NChar:
                t.Length = r.UShort(); t.Collation = r.Bytes(5); break;
            case Image:
                t.Length = r.Int(); break;
            case Text: case NText:
                t.Length = r.Int(); t.Collation = r.Bytes(5); break;
            case Tvp:
                // The table type's database and schema names are read and dropped, and only the
                // type name is kept, whereas SQL Server resolves the type by all three parts.
                r.BVarChar(); r.BVarChar(); t.TvpTypeName = r.BVarChar(); break;
            default:
                // Types not handled above, such as xml or sql_variant, throw here, whereas SQL
                // Server accepts them in requests.
                if (FixedLength(t.Type) < 0) throw new NotSupportedException($"TDS type 0x{t.Type:X2} is not supported by the stand-in");
                t.Length = FixedLength(t.Type); break;
        }
        return t;
    }

    /// <summary>Reads a value of this type and gives it as the CLR value handed to Npgsql (DBNull for NULL).</summary>
    public object ReadValue(TdsReader r)
    {
        int fixedLen = FixedLength(Type);
        if (fixedLen > 0) return Decode(r.Bytes(fixedLen));
        switch (Type)
        {
            case Tvp: return ReadTvp(r);
            case Image: case Text: case NText:
            {
                int n = r.Int();
                return n < 0 ? DBNull.Value : Decode(r.Bytes(n));
            }
            case BigVarBin: case BigBinary: case BigVarChr: case BigChar: case NVarChar: case NChar:
            {
                if (IsPlp) return ReadPlp(r);
                int n = r.UShort();
                return n == 0xFFFF ? DBNull.Value : Decode(r.Bytes(n));
            }
            default:
            {
                int n = r.Byte();
                return n == 0 ? DBNull.Value : Decode(r.Bytes(n));
            }
        }
    }

    object ReadPlp(TdsReader r)
    {
        ulong total = r.ULong();
        if (total == ulong.MaxValue) return DBNull.Value;
        var ms = new MemoryStream();
        for (uint n = r.UInt(); n != 0; n = r.UInt()) ms.Write(r.Bytes((int)n));
        return Decode(ms.ToArray());
    }

    object ReadTvp(TdsReader r)
    {
        int count = r.UShort();
        var cols = new List<TdsType>();
        if (count != 0xFFFF)
            for (int i = 0; i < count; i++) { r.UInt(); r.UShort(); cols.Add(Read(r)); r.BVarChar(); }
        while (r.Peek() == 0x10 || r.Peek() == 0x11)
        {
            byte tok = r.Byte();
            int n = r.UShort();
            r.Bytes(tok == 0x10 ? n * 2 : n * 3);
        }
        r.Byte(); // TVP_END_TOKEN after the metadata
        var values = new List<object>();
        while (r.Byte() == 0x01)
        {
            object first = null;
            // Every column is read so the reader advances past the row, but only the first
            // column's value of each row is kept, unlike SQL Server, which receives the whole
            // table.
            for (int i = 0; i < cols.Count; i++) { var v = cols[i].ReadValue(r); if (i == 0) first = v; }
            values.Add(first);
        }
        bool integers = cols.Count > 0 && (cols[0].Type == IntN || cols[0].Type == Int4 || cols[0].Type == Int2 || cols[0].Type == Int1);
        bool longs = cols.Count > 0 && (cols[0].Type == Int8 || (cols[0].Type == IntN && cols[0].Length == 8));
        if (longs) return values.Where(v => v != DBNull.Value).Select(Convert.ToInt64).ToArray();
        if (integers) return values.Where(v => v != DBNull.Value).Select(Convert.ToInt32).ToArray();
        return values.Select(v => v == DBNull.Value ? null : Convert.ToString(v, CultureInfo.InvariantCulture)).ToArray();
    }

    object Decode(byte[] b)
    {
        switch (Type)
        {
            case IntN: case Int1: case Int2: case Int4: case Int8:
                return b.Length switch
                {
                    1 => (short)b[0], 2 => BitConverter.ToInt16(b), 4 => BitConverter.ToInt32(b), _ => (object)BitConverter.ToInt64(b)
                };
            case BitN: case Bit: return b[0] != 0;
            case FltN: case Flt4: case Flt8: return b.Length == 4 ? BitConverter.ToSingle(b) : (object)BitConverter.ToDouble(b);
            case MoneyN: case Money: case Money4:
                return b.Length == 4 ? BitConverter.ToInt32(b) / 10000m
                    : (((long)BitConverter.ToInt32(b, 0) << 32) | BitConverter.ToUInt32(b, 4)) / 10000m;
            case Guid: return new System.Guid(b);
            case DecimalN: case NumericN:
            {
                var mant = new BigInteger(b.AsSpan(1), isUnsigned: true);
                decimal d = (decimal)mant / (decimal)BigInteger.Pow(10, Scale);
                return b[0] == 1 ? d : -d;
            }
            case DateTimeN: case DateTime: case DateTim4:
                if (b.Length == 4)
                    return new System.DateTime(1900, 1, 1).AddDays(BitConverter.ToUInt16(b, 0)).AddMinutes(BitConverter.ToUInt16(b, 2));
                return new System.DateTime(1900, 1, 1).AddDays(BitConverter.ToInt32(b, 0))
                    .AddMilliseconds((int)(BitConverter.ToUInt32(b, 4) * 10 / 3.0 + 0.5)); // as SqlDateTime reads it
            case DateN: return new System.DateTime(Int(b, 0, 3) * TimeSpan.TicksPerDay);
            case TimeN: return new TimeSpan(TimeTicks(b, 0));
            case DateTime2N:
            {
                int tb = TimeBytes(Scale);
                return new System.DateTime(Int(b, tb, 3) * TimeSpan.TicksPerDay + TimeTicks(b, 0));
            }
            case DateTimeOffsetN:
            {
                int tb = TimeBytes(Scale);
                // The two trailing offset bytes are not read, so the value comes back as a UTC
                // DateTime and the offset that SQL Server keeps with a datetimeoffset is lost.
                return new System.DateTime(Int(b, tb, 3) * TimeSpan.TicksPerDay + TimeTicks(b, 0), DateTimeKind.Utc);
            }
            case NVarChar: case NChar: case NText: return Encoding.Unicode.GetString(b);
            // Single-byte text is decoded as Latin-1 whatever collation came with the type,
            // whereas SQL Server uses the code page of that collation.
            case BigVarChr: case BigChar: case Text: return Encoding.Latin1.GetString(b);
            default: return b;
        }
    }

    long TimeTicks(byte[] b, int offset)
    {
        long units = Int(b, offset, TimeBytes(Scale));
        for (int s = Scale; s < 7; s++) units *= 10;
        return units;
    }

    static long Int(byte[] b, int offset, int n)
    {
        long v = 0;
        for (int i = n - 1; i >= 0; i--) v = (v << 8) | b[offset + i];
        return v;
    }

    // ---- writing (replies) ----

    public void WriteInfo(TdsWriter w)
    {
        w.Byte(Type);
        switch (Type)
        {
            case Guid: case IntN: case BitN: case FltN: case MoneyN: case DateTimeN: w.Byte((byte)Length); break;
            case DecimalN: case NumericN: w.Byte((byte)Length); w.Byte(Precision); w.Byte(Scale); break;
            case DateN: break;
            case TimeN: case DateTime2N: case DateTimeOffsetN: w.Byte(Scale); break;
            case BigVarBin: case BigBinary: w.UShort(Length); break;
            case BigVarChr: case BigChar: case NVarChar: case NChar: w.UShort(Length); w.Bytes(Collation ?? DefaultCollation); break;
            // Only the nullable and variable forms above can be described in a reply, while SQL
            // Server also sends fixed-length types such as int or datetime in column metadata.
            default: throw new NotSupportedException($"TDS type 0x{Type:X2} can't be sent by the stand-in");
        }
    }

    /// <summary>Writes value (any CLR value, or text read back from PostgreSQL) as this type.</summary>
    public void WriteValue(TdsWriter w, object v)
    {
        bool isNull = v == null || v == DBNull.Value || (v is string s0 && s0.Length == 0 && Type != NVarChar && Type != NChar && Type != BigVarChr && Type != BigChar);
        var inv = CultureInfo.InvariantCulture;
        switch (Type)
        {
            case IntN:
                if (isNull) { w.Byte(0); return; }
                long l = v is string s ? (s == "t" || s.Equals("true", StringComparison.OrdinalIgnoreCase) ? 1 : s == "f" || s.Equals("false", StringComparison.OrdinalIgnoreCase) ? 0 : long.Parse(s, inv))
                    : v is bool bo ? (bo ? 1 : 0) : Convert.ToInt64(v, inv);
                w.Byte((byte)Length);
                for (int i = 0; i < Length; i++) w.Byte((byte)(l >> (8 * i)));
                return;
            case BitN:
                if (isNull) { w.Byte(0); return; }
                bool bit = v is string sb ? sb == "1" || sb == "t" || sb.Equals("true", StringComparison.OrdinalIgnoreCase) : Convert.ToBoolean(v, inv);
                w.Byte(1); w.Byte((byte)(bit ? 1 : 0));
                return;
            case FltN:
                if (isNull) { w.Byte(0); return; }
                double dbl = Convert.ToDouble(v, inv);
                w.Byte((byte)Length);
                w.Bytes(Length == 4 ? BitConverter.GetBytes((float)dbl) : BitConverter.GetBytes(dbl));
                return;
            case Guid:
                if (isNull) { w.Byte(0); return; }
                w.Byte(16); w.Bytes((v is System.Guid g ? g : System.Guid.Parse(Convert.ToString(v, inv))).ToByteArray());
                return;
            case DecimalN: case NumericN:
            {
                if (isNull) { w.Byte(0); return; }
                decimal d = Convert.ToDecimal(v, inv);
                int[] bits = decimal.GetBits(d);
                var mant = ((BigInteger)(uint)bits[2] << 64) | ((BigInteger)(uint)bits[1] << 32) | (uint)bits[0];
                int valueScale = (bits[3] >> 16) & 0xFF;
                mant = Scale >= valueScale ? mant * BigInteger.Pow(10, Scale - valueScale) : mant / BigInteger.Pow(10, valueScale - Scale);
                var bytes = new byte[Length - 1];
                mant.TryWriteBytes(bytes, out _, isUnsigned: true);
                w.Byte((byte)Length); w.Byte((byte)(d < 0 ? 0 : 1)); w.Bytes(bytes);
                return;
            }
            case DateTimeN:
            {
                if (isNull) { w.Byte(0); return; }
                var dt = ToDateTime(v);
                var day = dt.Date;
                w.Byte(8);
                w.Int((int)(day - new System.DateTime(1900, 1, 1)).TotalDays);
                w.Int((int)Math.Round((dt - day).Ticks / (TimeSpan.TicksPerSecond / 300.0)));
                return;
            }
            case DateN: case DateTime2N: case DateTimeOffsetN:
            {
                if (isNull) { w.Byte(0); return; }
                var dt = ToDateTime(v);
                int tb = Type == DateN ? 0 : TimeBytes(Scale);
                w.Byte((byte)(tb + 3 + (Type == DateTimeOffsetN ? 2 : 0)));
                long units = dt.TimeOfDay.Ticks;
                for (int k = Scale; k < 7; k++) units /= 10;
                for (int i = 0; i < tb; i++) w.Byte((byte)(units >> (8 * i)));
                long days = dt.Ticks / TimeSpan.TicksPerDay;
                for (int i = 0; i < 3; i++) w.Byte((byte)(days >> (8 * i)));
                // The time-zone offset is always sent as zero minutes, so a client never receives
                // a non-zero offset.
                if (Type == DateTimeOffsetN) w.UShort(0);
                return;
            }
            case NVarChar: case NChar: case BigVarChr: case BigChar: case BigVarBin: case BigBinary:
            {
                byte[] data = null;
                if (!isNull)
                {
                    if (Type == BigVarBin || Type == BigBinary) data = v as byte[] ?? Encoding.UTF8.GetBytes(Convert.ToString(v, inv));
                    else
                    {
                        string str = v is byte[] raw ? Convert.ToHexString(raw) : v is System.DateTime dtv ? dtv.ToString("yyyy-MM-dd HH:mm:ss.fffffff", inv) : Convert.ToString(v, inv);
                        data = (Type == NVarChar || Type == NChar ? Encoding.Unicode : Encoding.Latin1).GetBytes(str);
                    }
                }
                if (IsPlp)
                {
                    if (data == null) { w.ULong(ulong.MaxValue); return; }
                    w.ULong((ulong)data.Length);
                    if (data.Length > 0) { w.UInt((uint)data.Length); w.Bytes(data); }
                    w.UInt(0);
                }
                else if (data == null) w.UShort(0xFFFF);
                else { w.UShort(data.Length); w.Bytes(data); }
                return;
            }
            default: throw new NotSupportedException($"TDS type 0x{Type:X2} can't be sent by the stand-in");
        }
    }

    static System.DateTime ToDateTime(object v) => v switch
    {
        System.DateTime dt => dt,
        DateTimeOffset dto => dto.UtcDateTime,
        DateOnly d => d.ToDateTime(TimeOnly.MinValue),
        _ => System.DateTime.Parse(Convert.ToString(v, CultureInfo.InvariantCulture), CultureInfo.InvariantCulture)
    };
}

/// <summary>Reads little-endian TDS fields from a request's payload.</summary>
public sealed class TdsReader
{
    readonly byte[] b;
    public int Pos;
    public TdsReader(byte[] data, int pos = 0) { b = data; Pos = pos; }
    public bool More => Pos < b.Length;
    public byte Peek() => b[Pos];
    public byte Byte() => b[Pos++];
    public int UShort() { int v = b[Pos] | b[Pos + 1] << 8; Pos += 2; return v; }
    public int Int() { int v = BitConverter.ToInt32(b, Pos); Pos += 4; return v; }
    public uint UInt() { uint v = BitConverter.ToUInt32(b, Pos); Pos += 4; return v; }
    public ulong ULong() { ulong v = BitConverter.ToUInt64(b, Pos); Pos += 8; return v; }
    public byte[] Bytes(int n) { var r = new byte[n]; Array.Copy(b, Pos, r, 0, n); Pos += n; return r; }
    public string Chars(int n) { var s = Encoding.Unicode.GetString(b, Pos, n * 2); Pos += n * 2; return s; }
    public string BVarChar() => Chars(Byte());
}

/// <summary>Writes a reply's token stream.</summary>
public sealed class TdsWriter
{
    public readonly MemoryStream Ms = new MemoryStream();
    int lastDoneStatusPos = -1;
    public void Byte(byte v) => Ms.WriteByte(v);
    public void Bytes(byte[] v) => Ms.Write(v);
    public void UShort(int v) { Byte((byte)v); Byte((byte)(v >> 8)); }
    public void Int(int v) => Bytes(BitConverter.GetBytes(v));
    public void UInt(uint v) => Bytes(BitConverter.GetBytes(v));
    public void ULong(ulong v) => Bytes(BitConverter.GetBytes(v));
    public void BVarChar(string s) { Byte((byte)s.Length); Bytes(Encoding.Unicode.GetBytes(s)); }
    public void UsVarChar(string s) { UShort(s.Length); Bytes(Encoding.Unicode.GetBytes(s)); }
    public void Reset() { Ms.SetLength(0); lastDoneStatusPos = -1; }

    public const byte DONE = 0xFD, DONEPROC = 0xFE, DONEINPROC = 0xFF;
    public const int More = 0x01, Error = 0x02, Count = 0x10, Attn = 0x20;

    /// <summary>A DONE token; every one is written with the MORE bit, which Finish() clears on the last.</summary>
    public void Done(byte token, int status, long rows = 0)
    {
        Byte(token);
        lastDoneStatusPos = (int)Ms.Position;
        // CurCmd is the same fixed value in every DONE token, whereas SQL Server sends the code of
        // the statement that actually ran.
        UShort(status | More); UShort(0xC1); ULong((ulong)rows);
    }

    public byte[] Finish()
    {
        var data = Ms.ToArray();
        if (lastDoneStatusPos >= 0) data[lastDoneStatusPos] &= 0xFE;
        return data;
    }

    // A token with a USHORT length before its body.
    public void Sized(byte token, Action<TdsWriter> body)
    {
        var inner = new TdsWriter();
        body(inner);
        Byte(token); UShort((int)inner.Ms.Length); Bytes(inner.Ms.ToArray());
    }

    public void EnvChange(byte type, string newValue, string oldValue) =>
        Sized(0xE3, t => { t.Byte(type); t.BVarChar(newValue); t.BVarChar(oldValue); });

    public void EnvChangeBytes(byte type, byte[] newValue, byte[] oldValue) =>
        Sized(0xE3, t => { t.Byte(type); t.Byte((byte)newValue.Length); t.Bytes(newValue); t.Byte((byte)oldValue.Length); t.Bytes(oldValue); });

    public void Message(bool error, int number, byte severity, string text, string proc = "") =>
        Sized(error ? (byte)0xAA : (byte)0xAB, t =>
        {
            t.Int(number); t.Byte(1); t.Byte(severity); t.UsVarChar(text.Length > 4000 ? text.Substring(0, 4000) : text);
            // The server name, the state byte and the line number are fixed for every message,
            // unlike SQL Server, which fills them in from the batch that raised it.
            t.BVarChar("ELRALIN"); t.BVarChar(proc.Length > 128 ? proc.Substring(0, 128) : proc); t.Int(1);
        });

    public void ColMetadata(IList<(string Name, TdsType Type)> cols)
    {
        Byte(0x81); UShort(cols.Count);
        foreach (var c in cols)
        {
            // Every column gets the same UserType and Flags, whereas SQL Server sets nullability
            // and the other flags per column.
            UInt(0); UShort(0x0001 | 0x0008);
            c.Type.WriteInfo(this);
            BVarChar(c.Name.Length > 128 ? c.Name.Substring(0, 128) : c.Name);
        }
    }
}
