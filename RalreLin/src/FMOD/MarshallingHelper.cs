/*
 * Turns a zero-terminated UTF-8 string in native memory into a managed string. The length helper
 * scans byte by byte for the first zero byte, and the converter then copies and decodes exactly
 * that many bytes.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace FMOD
{
    namespace Studio
    {
        class MarshallingHelper
        {
            public static Int32 stringLengthUtf8(IntPtr nativeUtf8)
            {
                Int32 len = 0;
                while (Marshal.ReadByte(nativeUtf8, len) != 0) ++len;
                return len;
            }

            public static string stringFromNativeUtf8(IntPtr nativeUtf8)
            {
                Int32 len = stringLengthUtf8(nativeUtf8);
                // A zero byte at the very start returns an empty string without allocating. The
                // terminator is never copied, because len stops before it.
                if (len == 0)
                {
                    return String.Empty;
                }
                Byte[] buffer = new Byte[len];
                Marshal.Copy(nativeUtf8, buffer, 0, buffer.Length);
                return Encoding.UTF8.GetString(buffer, 0, len);
            }
        }
    }
}
