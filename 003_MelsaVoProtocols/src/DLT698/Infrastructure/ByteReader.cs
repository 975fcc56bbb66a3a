/*
 * Reads bytes forward from one array and moves Position after each read. Every read or skip first
 * calls EnsureAvailable. On a shortfall that throws InvalidOperationException before anything is
 * read, so Position does not change.
 */
using System;
using MelsaVo.Protocols.DLT698.Model;

namespace MelsaVo.Protocols.DLT698.Infrastructure
{
    /// <summary>
    /// 顺序读取字节数组。
    /// </summary>
    public sealed class ByteReader
    {
        /// <summary>
        /// 字节缓冲区。
        /// </summary>
        private readonly byte[] buffer;

        /// <summary>
        /// 初始化顺序字节读取器。
        /// </summary>
        /// <param name="buffer">输入缓冲区。</param>
        /// <param name="startIndex">开始读取位置。</param>
        public ByteReader(byte[] buffer, int startIndex = 0)
        {
            // A null buffer becomes empty and a negative start becomes 0. A start past the end is
            // kept as is; Remaining then reports 0, so any non-zero read throws.
            this.buffer = buffer ?? Array.Empty<byte>();
            Position = Math.Max(0, startIndex);
        }

        /// <summary>
        /// 当前读取位置。
        /// </summary>
        public int Position { get; private set; }

        /// <summary>
        /// 剩余可读取字节数。
        /// </summary>
        public int Remaining =>
            Math.Max(0, buffer.Length - Position);

        /// <summary>
        /// 读取底层缓冲区。
        /// </summary>
        public byte[] Buffer => buffer;

        /// <summary>
        /// 读取一个字节。
        /// </summary>
        public byte ReadByte()
        {
            EnsureAvailable(1);
            return buffer[Position++];
        }

        /// <summary>
        /// 以 Little Endian 顺序读取 UInt16。
        /// </summary>
        public ushort ReadUInt16LittleEndian()
        {
            EnsureAvailable(2);

            // The low byte comes first: the bytes 0x34, 0x12 give 0x1234.
            ushort value =
                (ushort)(
                    buffer[Position] |
                    (buffer[Position + 1] << 8));

            Position += 2;
            return value;
        }

        /// <summary>
        /// 读取指定数量的字节。
        /// </summary>
        public byte[] ReadBytes(int count)
        {
            // ReadBytes(0) returns an empty array without moving Position.
            EnsureAvailable(count);

            var result = new byte[count];
            Array.Copy(buffer, Position, result, 0, count);
            Position += count;
            return result;
        }

        /// <summary>
        /// 跳过指定数量的字节。
        /// </summary>
        public void Skip(int count)
        {
            EnsureAvailable(count);
            Position += count;
        }

        /// <summary>
        /// 确认当前剩余缓冲区满足读取长度。
        /// </summary>
        private void EnsureAvailable(int count)
        {
            // Negative counts are rejected, so Skip can never move Position backwards.
            if (count < 0 || Remaining < count)
            {
                throw new InvalidOperationException(
                    Dlt698Messages.Dlt698SequentialReadBeyond);
            }
        }
    }
}
