/*
 * A fake device as a Stream. Each Write is copied and recorded, and the Reply function turns that
 * write into the bytes that later Reads return. Only the reply to the latest write can be read. A
 * new write replaces any unread remainder and starts reading from its beginning again.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace CAM.Tests.Devices
{
    /// <summary>
    /// Stands where a device would be: records every write, answers reads with Reply(last write).
    /// </summary>
    public class DeviceStream : Stream
    {
        public readonly List<byte[]> Writes = new List<byte[]>();
        /// <summary>
        /// By default the reply is empty, so every Read returns 0.
        /// </summary>
        public Func<byte[], byte[]> Reply = command => new byte[0];
        private byte[] _pending = new byte[0];
        private int _offset;

        public override void Write(byte[] buffer, int offset, int count)
        {
            var written = new byte[count];
            Array.Copy(buffer, offset, written, 0, count);
            // The list is locked while adding, so writes from several threads do not interleave.
            lock (Writes) Writes.Add(written);
            _pending = Reply(written);
            _offset = 0;
        }

        public override int Read(byte[] buffer, int offset, int count)
        {
            // n drops to 0 once the reply is used up. For example, a 5-byte reply read with count
            // 3 gives 3 bytes, then 2, then 0.
            int n = Math.Min(count, _pending.Length - _offset);
            Array.Copy(_pending, _offset, buffer, offset, n);
            _offset += n;
            return n;
        }

        public override bool CanRead => true;
        public override bool CanSeek => false;
        public override bool CanWrite => true;
        public override long Length => throw new NotSupportedException();
        public override long Position { get => 0; set => throw new NotSupportedException(); }
        public override void Flush() { }
        public override long Seek(long offset, SeekOrigin origin) => throw new NotSupportedException();
        public override void SetLength(long value) => throw new NotSupportedException();
    }
}
