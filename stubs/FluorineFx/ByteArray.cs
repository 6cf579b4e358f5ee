// Stand-in for FluorineFx (FluorineFx.AMF3): ByteArray, with ActionScript's big-endian reads.
using System;
using System.Text;

namespace FluorineFx.AMF3
{
	public class ByteArray
	{
		readonly byte[] buffer;

		public ByteArray(byte[] buffer) { this.buffer = buffer; }

		public uint Position { get; set; }
		public uint Length { get { return (uint)buffer.Length; } }

		byte Next()
		{
			if (Position >= buffer.Length) throw new System.IO.EndOfStreamException();
			return buffer[Position++];
		}

		public byte ReadByte() { return Next(); }
		public short ReadShort() { return (short)((Next() << 8) | Next()); }
		public int ReadInt() { return (Next() << 24) | (Next() << 16) | (Next() << 8) | Next(); }

		// A 16-bit big-endian byte count followed by that many bytes of UTF-8.
		public string ReadUTF()
		{
			int n = (ushort)ReadShort();
			if (Position + n > buffer.Length) throw new System.IO.EndOfStreamException();
			string s = Encoding.UTF8.GetString(buffer, (int)Position, n);
			Position += (uint)n;
			return s;
		}
	}
}
