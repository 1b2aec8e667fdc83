// The stand-in for SQL Server: TDS packets, the reader of requests and the writer of reply tokens.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace SqlServerStandIn
{
    static class PacketType
    {
        public const byte SqlBatch = 1, Rpc = 3, Reply = 4, Attention = 6, TransactionManager = 14, Login7 = 16, PreLogin = 18;
    }

    static class Token
    {
        public const byte ReturnStatus = 0x79, ColMetadata = 0x81, Error = 0xAA, Info = 0xAB, ReturnValue = 0xAC,
            LoginAck = 0xAD, Row = 0xD1, EnvChange = 0xE3, Done = 0xFD, DoneProc = 0xFE, DoneInProc = 0xFF;
    }

    static class DoneStatus
    {
        public const ushort Final = 0, More = 1, Error = 2, Count = 0x10, Attention = 0x20;
    }

    /// <summary>One request as the client sent it: its packet type, the status bits of its first packet and its payload.</summary>
    sealed class TdsMessage
    {
        public byte Type;
        public byte Status;
        public byte[] Payload;
        public bool ResetConnection => (Status & 0x08) != 0;
        public bool ResetKeepTransaction => (Status & 0x10) != 0;
    }

    /// <summary>Cuts messages into packets and joins packets into messages.</summary>
    sealed class TdsStream
    {
        readonly Stream stream;
        public int PacketSize = 4096;
        public int Spid;
        byte packetId;

        public TdsStream(Stream s) { stream = s; }

        public TdsMessage Read()
        {
            var header = new byte[8];
            var body = new MemoryStream();
            TdsMessage msg = null;
            while (true)
            {
                if (!ReadExactly(header, 8)) return null;
                int length = (header[2] << 8) | header[3];
                if (length < 8) throw new IOException("bad TDS packet length");
                var data = new byte[length - 8];
                if (!ReadExactly(data, data.Length)) return null;
                if (msg == null) msg = new TdsMessage { Type = header[0], Status = header[1] };
                body.Write(data, 0, data.Length);
                if ((header[1] & 0x01) != 0) break;
            }
            msg.Payload = body.ToArray();
            return msg;
        }

        bool ReadExactly(byte[] buf, int count)
        {
            int got = 0;
            while (got < count)
            {
                int n = stream.Read(buf, got, count - got);
                if (n <= 0) return false;
                got += n;
            }
            return true;
        }

        public void Send(byte type, byte[] payload)
        {
            int max = PacketSize - 8;
            int offset = 0;
            do
            {
                int n = Math.Min(max, payload.Length - offset);
                bool last = offset + n >= payload.Length;
                var packet = new byte[n + 8];
                packet[0] = type;
                packet[1] = (byte)(last ? 1 : 0);
                packet[2] = (byte)((n + 8) >> 8);
                packet[3] = (byte)(n + 8);
                packet[4] = (byte)(Spid >> 8);
                packet[5] = (byte)Spid;
                packet[6] = ++packetId;
                Buffer.BlockCopy(payload, offset, packet, 8, n);
                stream.Write(packet, 0, packet.Length);
                offset += n;
            } while (offset < payload.Length);
            stream.Flush();
        }
    }

    /// <summary>Reads the little-endian fields of a request payload.</summary>
    sealed class TdsReader
    {
        readonly byte[] b;
        public int Pos;
        public TdsReader(byte[] data, int pos = 0) { b = data; Pos = pos; }
        public int Length => b.Length;
        public bool AtEnd => Pos >= b.Length;
        public byte Byte() => b[Pos++];
        public byte Peek() => b[Pos];
        public ushort UShort() { var v = BitConverter.ToUInt16(b, Pos); Pos += 2; return v; }
        public int Int() { var v = BitConverter.ToInt32(b, Pos); Pos += 4; return v; }
        public uint UInt() { var v = BitConverter.ToUInt32(b, Pos); Pos += 4; return v; }
        public long Long() { var v = BitConverter.ToInt64(b, Pos); Pos += 8; return v; }
        public ulong ULong() { var v = BitConverter.ToUInt64(b, Pos); Pos += 8; return v; }
        public byte[] Bytes(int n) { var v = new byte[n]; Buffer.BlockCopy(b, Pos, v, 0, n); Pos += n; return v; }
        public string Unicode(int chars) { var s = Encoding.Unicode.GetString(b, Pos, chars * 2); Pos += chars * 2; return s; }
        public string BVarChar() => Unicode(Byte());
        public string USVarChar() => Unicode(UShort());

        /// <summary>Skips ALL_HEADERS and returns the transaction descriptor it carried (0 when none).</summary>
        public long AllHeaders()
        {
            int start = Pos;
            int total = Int();
            long descriptor = 0;
            while (Pos < start + total)
            {
                int hstart = Pos;
                int hlen = Int();
                ushort htype = UShort();
                // In this stub only the transaction descriptor header (type 2) is read, and every
                // other ALL_HEADERS entry is skipped by its length. SQL Server also acts on other
                // entries, such as the query notification header.
                if (htype == 2) descriptor = Long();
                Pos = hstart + hlen;
            }
            Pos = start + total;
            return descriptor;
        }
    }

    /// <summary>Builds a reply: a sequence of tokens sent as one message.</summary>
    sealed class TdsWriter
    {
        readonly MemoryStream ms = new MemoryStream();
        public long Length => ms.Length;
        public void Byte(byte v) => ms.WriteByte(v);
        public void UShort(int v) { Byte((byte)v); Byte((byte)(v >> 8)); }
        public void Int(int v) => Bytes(BitConverter.GetBytes(v));
        public void UInt(uint v) => Bytes(BitConverter.GetBytes(v));
        public void Long(long v) => Bytes(BitConverter.GetBytes(v));
        public void Bytes(byte[] v) => ms.Write(v, 0, v.Length);
        public void Bytes(byte[] v, int offset, int count) => ms.Write(v, offset, count);
        public void BVarChar(string s) { s = s ?? ""; Byte((byte)s.Length); Bytes(Encoding.Unicode.GetBytes(s)); }
        public void USVarChar(string s) { s = s ?? ""; UShort(s.Length); Bytes(Encoding.Unicode.GetBytes(s)); }
        public byte[] ToArray() => ms.ToArray();
        public void Clear() => ms.SetLength(0);

        /// <summary>A token with a USHORT length: the body is written by fill and the length put before it.</summary>
        public void Sized(byte token, Action<TdsWriter> fill)
        {
            var inner = new TdsWriter();
            fill(inner);
            var body = inner.ToArray();
            Byte(token);
            UShort(body.Length);
            Bytes(body);
        }

        public void Message(byte token, int number, byte state, byte severity, string text, string server, string proc, int line)
        {
            Sized(token, w =>
            {
                w.Int(number);
                w.Byte(state);
                w.Byte(severity);
                w.USVarChar(text);
                w.BVarChar(server);
                w.BVarChar(proc);
                w.Int(line);
            });
        }

        public void EnvChange(byte type, string newValue, string oldValue)
        {
            Sized(Token.EnvChange, w => { w.Byte(type); w.BVarChar(newValue); w.BVarChar(oldValue); });
        }

        public void EnvChangeBytes(byte type, byte[] newValue, byte[] oldValue)
        {
            Sized(Token.EnvChange, w =>
            {
                w.Byte(type);
                w.Byte((byte)newValue.Length); w.Bytes(newValue);
                w.Byte((byte)oldValue.Length); w.Bytes(oldValue);
            });
        }

        public void Done(byte token, ushort status, ushort curCmd, long count)
        {
            Byte(token);
            UShort(status);
            UShort(curCmd);
            Long(count);
        }
    }
}
