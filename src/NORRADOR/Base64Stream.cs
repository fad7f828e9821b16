/*
 * Wraps another stream and converts between raw bytes and Base64 text. In write mode, written
 * bytes are gathered into three-byte packets, each encoded as four characters and written to the
 * wrapped stream, optionally broken into CRLF-ended lines. In read mode, Base64 characters are
 * pulled from the wrapped stream and decoded back into bytes. Each instance works in one direction
 * only, fixed by the constructor or by the first Read or Write, and both directions share one
 * three-byte buffer whose item count uses -1 for empty. Close or Dispose encodes the one or two
 * bytes still pending with '=' padding and then closes the wrapped stream, so the encoded output
 * is complete only after Close.
 */
#region program using directives

using System;
using System.IO;

#endregion

namespace NORRADOR
{
    #region Base64 class

    public sealed class Base64Stream : Stream, IDisposable
    {
        #region Base64 subclasses

        /// <summary>
        /// Direction of the stream; it stays Unknown until a constructor or the first Read or Write
        /// sets it, and every public member branches on it.
        /// </summary>
        private enum ReadWrite : byte
        {
            Unknown,
            Read,
            Write
        }

        #endregion

        #region private Data members

        /// <summary>
        ///   Default number of characters per encoded line
        /// </summary>
        private const int LINE_LENGTH = 76;

        /// <summary>
        ///   Base64 encodes the a packet of three bytes
        /// </summary>
        private const int BYTE_PACKET_SIZE = 3;

        /// <summary>
        ///   Number of characters in an encoded packet
        /// </summary>
        private const int CHAR_PACKET_SIZE = 4;

        /// <summary>
        /// Sentinel item count meaning the shared buffer is empty: in read mode it makes the next
        /// ReadDecodedByte decode a new group, and in write mode it means no partial packet is
        /// pending.
        /// </summary>
        private const int REFRESH_BUFFER = -1;

        private Stream wrappedStream;
        /// <summary>
        /// Index of the next decoded byte to hand out from decodedBuffer in read mode.
        /// </summary>
        private int positionInDecodedBuffer;
        private ReadWrite status;

        /// <summary>
        ///   Tells whether we called the Dispose method explicitly
        /// </summary>
        private bool bDisposed;

        /// <summary>
        /// Characters per output line before a CRLF; 0, which the stream-only and stream-plus-bool
        /// constructors leave in place, means no line breaks at all.
        /// </summary>
        private int lineLength;
        /// <summary>
        /// Characters already written on the current output line, used by WriteEncodedPacket to
        /// place the next CRLF.
        /// </summary>
        private int curCharCount;
        private byte[] crlf = new byte[] {0x0D, 0x0A};
        /// <summary>
        /// Receives up to four characters from the wrapped stream per Read call while one group is
        /// decoded.
        /// </summary>
        private byte[] encodedBuffer = new byte[CHAR_PACKET_SIZE];
        /// <summary>
        /// Shared by both directions: decoded bytes waiting to be returned, or raw bytes waiting to
        /// be encoded.
        /// </summary>
        private byte[] decodedBuffer = new byte[BYTE_PACKET_SIZE];
        private int numItemsInDecodedBuffer = REFRESH_BUFFER;

        #endregion

        #region Base64

        private Base64Stream()
            : base()
        {
        }

        /// <summary>
        /// The direction stays Unknown here and is fixed by whichever of Read or Write is called
        /// first.
        /// </summary>
        public Base64Stream(Stream stream)
            : base()
        {
            wrappedStream = stream;
        }

        /// <summary>
        /// Fixes the direction up front; line length stays 0, so encoded output has no line breaks.
        /// </summary>
        public Base64Stream(Stream stream, bool read)
            : base()
        {
            wrappedStream = stream;
            if (read)
            {
                status = ReadWrite.Read;
            }
            else
            {
                status = ReadWrite.Write;
            }
        }

        public Base64Stream(Stream stream, int lineLen)
            : base()
        {
            wrappedStream = stream;
            status = ReadWrite.Write;

            // For example, 0 gives 76 characters, i.e. 19 packets per line; a negative value fails
            // the lineLength > 0 test later, so no breaks are written.
            if (lineLen == 0)
            {
                // default
                lineLength = LINE_LENGTH;
            }
            else
            {
                // user-specified, take it
                lineLength = lineLen;
            }
        }

        #endregion

        #region IDisposable Members

        public override void Close()
        {
            if (!bDisposed)
            {
                IDisposable i = this;
                i.Dispose();
            }
        }

        /// <summary>
        /// Pending bytes are encoded before the wrapped stream is closed, since afterwards there is
        /// nowhere to write them; the field is then nulled and bDisposed stops a second run, so
        /// repeated Close calls do nothing.
        /// </summary>
        void IDisposable.Dispose()
        {
            if (!bDisposed)
            {
                if (ReadWrite.Write == status)
                {
                    FlushEncodedBytes();
                }
                wrappedStream.Close();
                wrappedStream = null;
                bDisposed = true;
            }
        }

        #endregion

        #region Stream Members

        public override bool CanRead
        {
            get
            {
                // Before a direction is chosen this reports what the wrapped stream allows; after
                // Dispose the null check makes it false.
                if (ReadWrite.Unknown == status)
                {
                    return wrappedStream != null && wrappedStream.CanRead;
                }
                return (ReadWrite.Read == status);
            }
        }

        public override bool CanWrite
        {
            get
            {
                if (ReadWrite.Unknown == status)
                {
                    return wrappedStream != null && wrappedStream.CanWrite;
                }
                return (ReadWrite.Write == status);
            }
        }

        public override bool CanSeek
        {
            get { return false; }
        }

        public override long Length
        {
            get
            {
                switch (status)
                {
                    // Integer arithmetic on the wrapped stream's length, which also counts CRLF
                    // and '=' characters; e.g. 8 characters give 6.
                    case ReadWrite.Read:
                    case ReadWrite.Write:
                        // three decoded bytes stand for four encoded characters
                        return (wrappedStream.Length*3/4);

                    default:
                        throw new NotSupportedException("Cannot seek in this stream");
                }
            }
        }


        public override long Position
        {
            get { throw new NotSupportedException("Cannot seek in this stream"); }
            set { throw new NotSupportedException("Cannot seek in this stream"); }
        }

        public override void Flush()
        {
            if (bDisposed)
            {
                throw new ObjectDisposedException("stream has been disposed");
            }

            // Nothing is held back that could be written now. In write mode the bytes of an
            // incomplete packet wait for Close, which pads them; padding them here would end the
            // encoded data in the middle of the stream. In read mode the decoded bytes still
            // buffered are returned by the next Read; the source isn't rewound, as part of a
            // 4-character packet can't be handed back.
        }

        public override void Write(byte[] buffer, int offset, int count)
        {
            if (bDisposed)
            {
                throw new ObjectDisposedException("stream has been disposed");
            }

            if (status == ReadWrite.Read)
            {
                throw new InvalidOperationException("stream is read-only");
            }
            else if (status == ReadWrite.Unknown)
            {
                // The first Write on an Unknown stream locks it into write mode, after which Read
                // throws.
                if (!wrappedStream.CanWrite)
                {
                    throw new InvalidOperationException("wrapped stream is read-only");
                }
                else
                {
                    status = ReadWrite.Write;
                }
            }

            if (offset + count > buffer.Length)
            {
                throw new ArgumentException("offset and count point to beyond the end of buffer");
            }

            // Each byte goes through the three-byte packet buffer, so nothing reaches the wrapped
            // stream until a packet of three is complete.
            int n = offset;
            while (n < offset + count)
            {
                WriteAsEncodedByte(buffer[n++]);
            }
        }

        public override int Read(byte[] buffer, int offset, int count)
        {
            if (bDisposed)
            {
                throw new ObjectDisposedException("stream has been disposed");
            }

            if (status == ReadWrite.Write)
            {
                throw new InvalidOperationException("stream is write-only");
            }
            else if (status == ReadWrite.Unknown)
            {
                // The first Read on an Unknown stream locks it into read mode, after which Write
                // throws.
                if (!wrappedStream.CanRead)
                {
                    throw new InvalidOperationException("wrapped stream is write-only");
                }
                else
                {
                    status = ReadWrite.Read;
                }
            }

            int bytes = 0;

            // Stops early only when the decoder reports the end of the source, so a short count
            // means end of data and 0 means nothing was left.
            while (count > bytes)
            {
                int val = ReadDecodedByte();
                if (val == -1)
                {
                    // end of stream
                    break;
                }
                else
                {
                    buffer[offset + bytes] = ((byte) val);
                    bytes++;
                }
            }

            return bytes;
        }

        public override long Seek(long offset, SeekOrigin origin)
        {
            throw new NotSupportedException("Cannot seek in this stream");
        }

        public override void SetLength(long value)
        {
            throw new NotSupportedException("Cannot seek in this stream");
        }

        #endregion

        #region private Methods

        /// <summary>
        ///   Decodes the next byte from the Base64 characters
        /// of the wrapped stream.
        /// </summary>
        private int ReadDecodedByte()
        {
            // A refill gathers four significant characters (24 bits), or as many as remain before
            // the source ends.
            if (numItemsInDecodedBuffer == REFRESH_BUFFER)
            {
                uint dword = 0;
                int bits = 0;
                int bytes;

                while (true)
                {
                    // Asks only for the characters still missing, (24 - bits) / 6: 4 at the start,
                    // 2 after 12 bits. Skipped whitespace or '=' therefore lowers the request
                    // instead of reading into the next group.
                    bytes = wrappedStream.Read(encodedBuffer, 0, (24 - bits)/6);
                    if (bytes == 0)
                    {
                        break;
                    }

                    for (int n = 0; n < bytes; n++)
                    {
                        uint sx = DecodeBase64Char(encodedBuffer[n]);
                        // Whitespace and '=' come back as 0xFFFF and add no bits.
                        if (sx != 0xFFFF)
                        {
                            dword <<= 6;
                            dword |= sx;
                            bits += 6;
                        }
                    }
                    if (bits == 24) break;
                }

                // Left-aligns a short group to 24 bits. For "QQ==", the two 'Q' characters give 16
                // and 16, i.e. 1040 in 12 bits, and shifting by 12 yields 0x410000.
                dword <<= (24 - bits);
                // 24 bits give 3 bytes, 18 give 2, 12 give 1; 6 or 0 bits give 0, which reports
                // end of stream.
                numItemsInDecodedBuffer = bits/8;
                if (numItemsInDecodedBuffer == 0)
                {
                    numItemsInDecodedBuffer = REFRESH_BUFFER;
                    return -1;
                }

                for (int n = 0; n < numItemsInDecodedBuffer; n++)
                {
                    // Takes bits 16 to 23 each time, then shifts the next byte into that place; in
                    // the "QQ==" example the single byte is 0x41.
                    decodedBuffer[n] = (byte) ((dword & 0xFF0000) >> 16);
                    dword <<= 8;
                }

                positionInDecodedBuffer = 0;
            }

            int val = decodedBuffer[positionInDecodedBuffer++];
            // Once the last byte of the group is handed out, the sentinel is restored so the next
            // call decodes a fresh group.
            if (positionInDecodedBuffer >= numItemsInDecodedBuffer)
            {
                numItemsInDecodedBuffer = REFRESH_BUFFER;
            }

            return val;
        }

        private void WriteAsEncodedByte(byte value)
        {
            // A sentinel here means a new packet is starting, so counting begins at zero.
            if (numItemsInDecodedBuffer == REFRESH_BUFFER)
            {
                numItemsInDecodedBuffer = 0;
            }

            decodedBuffer[numItemsInDecodedBuffer++] = value;
            // A full packet is encoded at once without padding, and the buffer is marked empty
            // again.
            if (numItemsInDecodedBuffer >= BYTE_PACKET_SIZE)
            {
                WriteEncodedPacket(false);
                numItemsInDecodedBuffer = REFRESH_BUFFER;
            }
        }

        private void WriteEncodedPacket(bool pad)
        {
            if (numItemsInDecodedBuffer > 0)
            {
                uint dword = 0;
                int n;

                // Shifting after every slot, present or not, leaves the bytes in bits 8 to 31 with
                // missing bytes as zero; one byte 0x4D gives 0x4D000000.
                for (n = 0; n < BYTE_PACKET_SIZE; n++)
                {
                    if (n < numItemsInDecodedBuffer)
                    {
                        dword |= decodedBuffer[n];
                    }
                    dword <<= 8;
                }

                byte[] bytes = new byte[CHAR_PACKET_SIZE];
                // n bytes need n + 1 characters; each is the top 6 bits (>> 26) before a 6-bit
                // shift, so 0x4D000000 gives 19 ('T') and then 16 ('Q').
                for (n = 0; n <= numItemsInDecodedBuffer; n++)
                {
                    byte b = ((byte) (dword >> 26));
                    bytes[n] = Base64EncodingTable[b];
                    dword <<= 6;
                }

                // Fills the remaining positions, starting where the loop left n: one byte gets
                // "==" and two bytes get "=", so 0x4D becomes "TQ==".
                if (pad)
                {
                    // pad string
                    int len = (numItemsInDecodedBuffer == REFRESH_BUFFER)
                                  ? 0
                                  : CHAR_PACKET_SIZE - numItemsInDecodedBuffer - 1;
                    for (int i = 0; i < len; i++)
                    {
                        bytes[n + i] = (byte) '=';
                    }
                }

                // When the packet would reach or pass the line end, the CRLF goes at the exact
                // column, even inside a packet. With lineLength 10 and 8 characters written, eol
                // is 2, giving "ab\r\ncd" and a new count of 2. With 76 and 72 written, the CRLF
                // follows the packet and the count becomes 0.
                if (lineLength > 0 && (curCharCount + bytes.Length >= lineLength))
                {
                    byte[] b = new byte[bytes.Length + 2];
                    int eol = lineLength - curCharCount;
                    Array.Copy(bytes, 0, b, 0, eol);
                    Array.Copy(crlf, 0, b, eol, crlf.Length);
                    Array.Copy(bytes, eol, b, eol + crlf.Length, bytes.Length - eol);
                    curCharCount = bytes.Length - eol;
                    bytes = b;
                }
                else
                {
                    curCharCount += bytes.Length;
                }

                wrappedStream.Write(bytes, 0, bytes.Length);
            }
        }

        /// <summary>
        ///   Base64 encodes three bytes and translates the value into
        /// a 4-character buffer, writes the resulting buffer to
        /// the wrapped stream if character count exceeds the limit of
        /// LINE_LENGTH
        /// </summary>
        private void FlushEncodedBytes()
        {
            // Only one or two bytes can be pending here, since full packets are written as soon as
            // they fill.
            if (numItemsInDecodedBuffer != REFRESH_BUFFER)
            {
                WriteEncodedPacket(true);
                numItemsInDecodedBuffer = REFRESH_BUFFER;
            }
        }

        /// <summary>
        /// Maps ASCII 'A'-'Z' to 0-25, 'a'-'z' to 26-51 and '0'-'9' to 52-61, with '+' as 62 and
        /// '/' as 63. Any other unlisted byte throws ArgumentException, which surfaces from Read.
        /// </summary>
        private static uint DecodeBase64Char(byte ch)
        {
            if (ch >= 0x41 && ch <= 0x5A)
            {
                return ch - 0x41u;
            }

            if (ch >= 0x61 && ch <= 0x7a)
            {
                return ch - 0x61u + 26;
            }

            if (ch >= 0x30 && ch <= 0x39)
            {
                return ch - 0x30u + 52;
            }

            if (ch == 0x2B)
            {
                return 62;
            }

            if (ch == 0x2F)
            {
                return 63;
            }

            if (ch == 0x09 || ch == 0x20 || ch == 0x0A || ch == 0x0D || ch == 0x3D)
            {
                //
                //	Silently skip spaces CR,LF,HT & padding
                //
                return 0xffff;
            }

            throw new ArgumentException("invalid character in base64 string");
        }

        /// <summary>
        /// Indexed by a 6-bit value, 0 to 63, and gives the Base64 output character for it.
        /// </summary>
        private static byte[] Base64EncodingTable = new byte[64]
            {
                (byte) 'A', (byte) 'B', (byte) 'C', (byte) 'D', (byte) 'E', (byte) 'F', (byte) 'G', (byte) 'H',
                (byte) 'I', (byte) 'J', (byte) 'K', (byte) 'L', (byte) 'M', (byte) 'N', (byte) 'O', (byte) 'P',
                (byte) 'Q', (byte) 'R', (byte) 'S', (byte) 'T', (byte) 'U', (byte) 'V', (byte) 'W', (byte) 'X',
                (byte) 'Y', (byte) 'Z',
                (byte) 'a', (byte) 'b', (byte) 'c', (byte) 'd', (byte) 'e', (byte) 'f', (byte) 'g', (byte) 'h',
                (byte) 'i', (byte) 'j', (byte) 'k', (byte) 'l', (byte) 'm', (byte) 'n', (byte) 'o', (byte) 'p',
                (byte) 'q', (byte) 'r', (byte) 's', (byte) 't', (byte) 'u', (byte) 'v', (byte) 'w', (byte) 'x',
                (byte) 'y', (byte) 'z', (byte) '0', (byte) '1', (byte) '2', (byte) '3', (byte) '4', (byte) '5',
                (byte) '6', (byte) '7', (byte) '8', (byte) '9', (byte) '+', (byte) '/',
            };

        #endregion
    }

    #endregion
}
