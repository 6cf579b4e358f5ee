using System;

namespace Server.Net
{
	/// <summary>
	/// Growable byte buffer for the socket frames. Integers are written big-endian (network order),
	/// so ServerCmd's int32 10 becomes 00 00 00 0A, the marker JsonCoder looks for.
	/// </summary>
	public class ByteBuffer
	{
		private byte[] buf;
		private int writeIndex;

		private ByteBuffer(int capacity)
		{
			buf = new byte[Math.Max(capacity, 0)];
		}

		public static ByteBuffer Allocate(int capacity)
		{
			return new ByteBuffer(capacity);
		}

		private void Ensure(int more)
		{
			if (writeIndex + more <= buf.Length) return;
			int size = Math.Max(buf.Length * 2, writeIndex + more);
			Array.Resize(ref buf, size);
		}

		public void WriteByte(byte value)
		{
			Ensure(1);
			buf[writeIndex++] = value;
		}

		public void WriteInt(int value)
		{
			Ensure(4);
			buf[writeIndex++] = (byte)(value >> 24);
			buf[writeIndex++] = (byte)(value >> 16);
			buf[writeIndex++] = (byte)(value >> 8);
			buf[writeIndex++] = (byte)value;
		}

		public void WriteBytes(byte[] values)
		{
			Ensure(values.Length);
			System.Buffer.BlockCopy(values, 0, buf, writeIndex, values.Length);
			writeIndex += values.Length;
		}

		/// <summary>
		/// A copy of the written bytes only, not the spare capacity.
		/// </summary>
		public byte[] ToArray()
		{
			byte[] result = new byte[writeIndex];
			System.Buffer.BlockCopy(buf, 0, result, 0, writeIndex);
			return result;
		}
	}
}
