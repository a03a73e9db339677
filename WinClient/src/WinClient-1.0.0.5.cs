/*
 * BinaryReaderS decodes UTF-8 strings from a stream, either by a given byte count or up to the
 * stream's end; the form and Actor have no members yet.
 */
using System;
using System.Data;
using System.Text;
using System.IO;
using System.Windows.Forms;

namespace WinClient
{
    public class formSelectChar : Form
    {
        public formSelectChar()
        {
        }
    }
}

namespace WinClient
{
    class BinaryReaderS : BinaryReader
    {
        public BinaryReaderS(Stream stream)
            : base(stream)
        { 
        }

        public string ReadRemainingString()
        { 
            // The stream must report its Length; when nothing remains, an empty string is returned
            // without reading.
            int length = (int)(BaseStream.Length - BaseStream.Position);
            if (length == 0) return "";

            byte[] bytes = ReadBytes(length);
            return System.Text.Encoding.UTF8.GetString(bytes);
        }

        public string ReadString(int bytes)
        {
            // Near the end of the stream ReadBytes may return fewer bytes, and whatever was read
            // is decoded.
            byte[] x = ReadBytes(bytes);
            return System.Text.Encoding.UTF8.GetString(x); 
        }
    }
}

namespace WinClient
{
    public class Actor
    {
    }
}
