using System.IO;

namespace Motor.Protocol.IO
{
	/// <summary>
	/// A read-only stream over one slice of a buffer, moved to the next slice by SetBuffer.
	/// </summary>
	public class BufferMessageStream : Stream
	{
		private byte[] _buffer;
		private int _offset;
		private int _count;
		private int _position;

		public void SetBuffer(byte[] buffer, int offset, int count)
		{
			_buffer = buffer;
			_offset = offset;
			_count = count;
			_position = 0;
		}

		public override bool CanRead { get { return true; } }
		public override bool CanSeek { get { return true; } }
		public override bool CanWrite { get { return false; } }
		public override long Length { get { return _count; } }

		public override long Position
		{
			get { return _position; }
			set { _position = (int) value; }
		}

		public override int Read(byte[] buffer, int offset, int count)
		{
			var readCount = System.Math.Max(0, System.Math.Min(count, _count - _position));
			System.Buffer.BlockCopy(_buffer, _offset + _position, buffer, offset, readCount);
			_position += readCount;
			return readCount;
		}

		public override long Seek(long offset, SeekOrigin origin)
		{
			Position = origin == SeekOrigin.Begin ? offset : origin == SeekOrigin.Current ? _position + offset : _count + offset;
			return _position;
		}

		public override void Flush()
		{
		}

		public override void SetLength(long value)
		{
			throw new System.NotSupportedException();
		}

		public override void Write(byte[] buffer, int offset, int count)
		{
			throw new System.NotSupportedException();
		}
	}
}
