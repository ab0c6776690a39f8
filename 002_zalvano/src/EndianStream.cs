/*
 * Holds one growable byte array with a write length and a separate read cursor. A stream can be
 * filled with put or write and then read back with get, or filled from received bytes and parsed.
 * Every multi-byte value goes through BinaryPrimitives in the byte order chosen at construction.
 * Signed and floating values travel as their unsigned bit patterns. Reading past the written
 * length throws rather than returning spare bytes.
 */
using System;
using System.Buffers.Binary;

namespace zalvano
{
	/// <summary>
	/// Byte buffer for RPC bodies: put appends at the end, get reads from a cursor, both in the
	/// stream's byte order.
	/// </summary>
	public class EndianStream
	{
		public enum STREAM_ENDIAN { ENDIAN_BIG, ENDIAN_LITTLE }

		private readonly bool m_Big;
		/// <summary>
		/// The buffer starts at 64 bytes; Grow enlarges it.
		/// </summary>
		private byte[] m_Buf = new byte[64];
		private int m_Len;
		private int m_Pos;

		public EndianStream(STREAM_ENDIAN endian) { m_Big = endian == STREAM_ENDIAN.ENDIAN_BIG; }

		public int Length { get { return m_Len; } }
		/// <summary>
		/// Position may be set freely; only Take checks it against the length.
		/// </summary>
		public int Position { get { return m_Pos; } set { m_Pos = value; } }
		/// <summary>
		/// Copies only the written bytes, not the spare capacity.
		/// </summary>
		public byte[] ToArray() { byte[] b = new byte[m_Len]; Array.Copy(m_Buf, b, m_Len); return b; }

		public void write(byte[] data, int size)
		{
			Span<byte> s = Grow(size);
			data.AsSpan(0, size).CopyTo(s);
		}
		public void write(byte[] data, uint size) { write(data, (int)size); }

		private Span<byte> Grow(int n)
		{
			// Capacity doubles, or jumps straight to the needed size. A 64-byte buffer holding 60
			// bytes asked for 10 more becomes 128; asked for 200 more, it becomes 260.
			if (m_Len + n > m_Buf.Length) Array.Resize(ref m_Buf, Math.Max(m_Buf.Length * 2, m_Len + n));
			Span<byte> s = m_Buf.AsSpan(m_Len, n);
			// Advancing the length here makes each put append after the previous one.
			m_Len += n;
			return s;
		}

		private ReadOnlySpan<byte> Take(int n)
		{
			// Reading 4 bytes at position 62 with a length of 64 throws.
			if (m_Pos + n > m_Len) throw new IndexOutOfRangeException("EndianStream: read past end");
			ReadOnlySpan<byte> s = m_Buf.AsSpan(m_Pos, n);
			m_Pos += n;
			return s;
		}

		public void put(byte v) { Grow(1)[0] = v; }
		public void put(sbyte v) { Grow(1)[0] = (byte)v; }
		public void put(bool v) { Grow(1)[0] = (byte)(v ? 1 : 0); }
		public void put(short v) { put((ushort)v); }
		/// <summary>
		/// Big order writes 0x1234 as 12 34, little order as 34 12.
		/// </summary>
		public void put(ushort v) { if (m_Big) BinaryPrimitives.WriteUInt16BigEndian(Grow(2), v); else BinaryPrimitives.WriteUInt16LittleEndian(Grow(2), v); }
		public void put(int v) { put((uint)v); }
		public void put(uint v) { if (m_Big) BinaryPrimitives.WriteUInt32BigEndian(Grow(4), v); else BinaryPrimitives.WriteUInt32LittleEndian(Grow(4), v); }
		public void put(long v) { put((ulong)v); }
		public void put(ulong v) { if (m_Big) BinaryPrimitives.WriteUInt64BigEndian(Grow(8), v); else BinaryPrimitives.WriteUInt64LittleEndian(Grow(8), v); }
		/// <summary>
		/// Stores the float's IEEE 754 bit pattern, so get(out float) restores it exactly.
		/// </summary>
		public void put(float v) { put((uint)BitConverter.SingleToInt32Bits(v)); }
		public void put(double v) { put((ulong)BitConverter.DoubleToInt64Bits(v)); }

		public void get(out byte v) { v = Take(1)[0]; }
		public void get(ref sbyte v) { v = (sbyte)Take(1)[0]; }
		public void get(out bool v) { v = Take(1)[0] != 0; }
		public void get(out ushort v) { v = m_Big ? BinaryPrimitives.ReadUInt16BigEndian(Take(2)) : BinaryPrimitives.ReadUInt16LittleEndian(Take(2)); }
		public void get(out short v) { ushort u; get(out u); v = (short)u; }
		public void get(out uint v) { v = m_Big ? BinaryPrimitives.ReadUInt32BigEndian(Take(4)) : BinaryPrimitives.ReadUInt32LittleEndian(Take(4)); }
		public void get(out int v) { uint u; get(out u); v = (int)u; }
		public void get(out ulong v) { v = m_Big ? BinaryPrimitives.ReadUInt64BigEndian(Take(8)) : BinaryPrimitives.ReadUInt64LittleEndian(Take(8)); }
		public void get(out long v) { ulong u; get(out u); v = (long)u; }
		public void get(out float v) { uint u; get(out u); v = BitConverter.Int32BitsToSingle((int)u); }
		public void get(out double v) { ulong u; get(out u); v = BitConverter.Int64BitsToDouble((long)u); }

		/// <summary>
		/// Reads size bytes at the cursor into the start of dst.
		/// </summary>
		public void getBytes(byte[] dst, int size) { Take(size).CopyTo(dst); }
	}
}
