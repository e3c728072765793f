/*
 * Reads the header of a Flash (SWF) file named by a URL and returns its version, file length,
 * stage rectangle in pixels, frame rate field and frame count as a read-only SwfHandle.
 * GetSwfHandle first fetches the file to check its three-byte signature. For a compressed ("CWS")
 * file it downloads the whole file again and inflates it into memory with a rewritten "FWS"
 * header. For an uncompressed file it opens a fresh stream. Either way it reads the first 21 bytes
 * and decodes them with one layout, so each call makes two requests to the URL.
 */
using System;
using System.Text;
using System.IO;
using System.Drawing;
using System.Net;
using ICSharpCode.SharpZipLib.Zip.Compression;

namespace Alrolix
{
    /// <summary>
    /// 除了原有的SWF控制柄类，增加了压缩SWF的头信息。
    /// </summary>
    public class SwfHandle
    {
        #region 属性
        // Flash版本
        private Byte _Version;
        /// <summary>
        /// Flash版本
        /// </summary>
        public Byte Version
        {
            get { return _Version; }
        }
        // 文件长度
        private UInt32 _Length;
        /// <summary>
        /// 文件长度
        /// </summary>
        public UInt32 Length
        {
            // Taken from header bytes 4-7, low byte first; for a compressed file this is the
            // header value as stored, not the download size.
            get { return _Length; }
        }
        // 最小宽度
        private Int16 _MinWidth;
        /// <summary>
        /// 最小宽度
        /// </summary>
        public Int16 MinWidth
        {
            get { return _MinWidth; }
        }
        // 最小高度
        private Int16 _MinHeight;
        /// <summary>
        /// 最小高度
        /// </summary>
        public Int16 MinHeight
        {
            get { return _MinHeight; }
        }
        // 宽度
        private Int16 _Width;
        /// <summary>
        /// 宽度
        /// </summary>
        public Int16 Width
        {
            get { return _Width; }
        }
        // 高度
        private Int16 _Height;
        /// <summary>
        /// 高度
        /// </summary>
        public Int16 Height
        {
            get { return _Height; }
        }
        /// <summary>
        /// 最小大小
        /// </summary>
        public Size MinSize
        {
            // Built fresh on each call from the stored fields, which GetSwfHandle has already
            // turned from twips into pixels.
            get { return new Size(_MinWidth, _MinHeight); }
        }
        /// <summary>
        /// 大小
        /// </summary>
        public Size Size
        {
            get { return new Size(_Width, _Height); }
        }
        // 帧比例
        private UInt16 _FrameProportion;
        /// <summary>
        /// 帧比例
        /// </summary>
        public UInt16 FrameProportion
        {
            get { return _FrameProportion; }
        }
        // 帧数
        private UInt16 _FrameCount;
        /// <summary>
        /// 帧数
        /// </summary>
        public UInt16 FrameCount
        {
            get { return _FrameCount; }
        }
        #endregion

        #region 构造函数
        /// <summary>
        /// 使用swf控制柄
        /// </summary>
        public SwfHandle(Byte Version, UInt32 Length, Int16 MinWidth, Int16 MinHeight, Int16 Width, Int16 Height, UInt16 FrameProportion, UInt16 FrameCount)
        {
            // Stores the values without any checks; GetSwfHandle is the only shown caller and
            // passes pixel sizes.
            _Version = Version;
            _Length = Length;
            _MinWidth = MinWidth;
            _MinHeight = MinHeight;
            _Width = Width;
            _Height = Height;
            _FrameProportion = FrameProportion;
            _FrameCount = FrameCount;
        }
        #endregion

        #region 判断Flash是否是压缩包并解压缩它
        /// <summary>
        /// 从URL打开文件流
        /// </summary>
        /// <param name="FileUrl">Url的文件流</param>
        /// <returns>文件流</returns>
        static System.IO.Stream OpenFile(string FileUrl)
        {
            // The caller owns the returned stream and must close it; both callers here do so in a
            // finally block.
            System.Net.WebClient wc = new WebClient();
            return wc.OpenRead(FileUrl);
        }
        /// <summary>
        /// 获取Flash流的类型
        /// </summary>
        /// <param name="srcStream">Flash流</param>
        /// <returns>CWS 压缩的Flash,FWS 未压缩的Flash.</returns>
        static string GetFlashType(System.IO.Stream srcStream)
        {
            Byte[] bytes = new Byte[3];
            int iRead = 0;
            // A single Read call, so if the stream hands back fewer than 3 bytes the method
            // returns null even for a valid file.
            iRead = srcStream.Read(bytes, 0, bytes.Length);
            //FWS=  未压缩数据
            //CWS=  压缩数据
            if (iRead == 3)
            {
                // Each byte becomes one char and ToUpper runs before the compare, so "cws" or
                // "fws" is accepted as well.
                string sTypeHeader = new String(new Char[] { (Char)bytes[0], (Char)bytes[1], (Char)bytes[2] }).ToUpper();
                if (sTypeHeader == "CWS" || sTypeHeader == "FWS")
                {
                    return sTypeHeader;
                }
            }
            return null;
        }
        /// <summary>
        /// 获取Flash流的类型
        /// </summary>
        /// <param name="FileUrl">URL地址</param>
        /// <returns>CWS 压缩的Flash,FWS 未压缩的Flash.</returns>
        static string GetFlashType(string FileUrl)
        {
            // Opens its own connection just for the signature and closes it, so later reads of the
            // same URL start again from byte 0.
            System.IO.Stream srcStream = OpenFile(FileUrl);
            try
            {
                return GetFlashType(srcStream);
            }
            finally
            {
                srcStream.Close();
            }
        }
        /// <summary>
        /// 判断URL指定的文件类型是否是SWF魔法文件
        /// </summary>
        /// <param name="FileUrl">URL</param>
        /// <returns>是否是Flash</returns>
        public static bool IsFlash(string FileUrl)
        {
            string ft = SwfHandle.GetFlashType(FileUrl);
            if (ft == "FWS" || ft == "CWS")
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// 解压缩Flash成流
        /// </summary>
        /// <param name="FileUrl">Flash文件url</param>
        /// <returns>解压缩后的流</returns>
        private static System.IO.Stream DeCompressSwf(string FileUrl)
        {
            System.Net.WebClient wc = new WebClient();
            // The whole file is held in memory, because the compressed body must be inflated from
            // offset 8 onward.
            Byte[] bytes = wc.DownloadData(FileUrl);
            if (bytes.Length > 9)
            {
                //解压缩的头
                string Mark = new String(new Char[] { (Char)bytes[0], (Char)bytes[1], (Char)bytes[2] }).ToUpper();
                Byte Version = bytes[3];
                if (Mark == "CWS")
                {
                    // Files that do not start with CWS, have version below 6 or have 9 bytes or
                    // fewer fall through to the null return at the end.
                    if (Version >= 6)
                    {
                        //压缩SWF
                        int intFileLength = Convert.ToInt32(
                            ((bytes[7] << 8 | bytes[6]) << 8 | bytes[5]) << 8 | bytes[4]);
                        // The length is read little-endian from bytes 4-7, so bytes 10 27 00 00
                        // give 10000. When byte 7 is 0x80 or more the int comes out negative and
                        // the method returns null.
                        if (intFileLength < 8)
                        {
                            return null;
                        }
                        System.IO.MemoryStream Stream = new System.IO.MemoryStream();
                        // 重新设置压缩SWF的头
                        Stream.WriteByte((byte)'F');
                        // 'F' plus bytes 1-7 gives "FWS", the same version and the same length, so
                        // the output has the uncompressed layout that GetSwfHandle parses.
                        Stream.Write(bytes, 1, 7);
                        //解压缩
                        ICSharpCode.SharpZipLib.Zip.Compression.Inflater inflater = new Inflater();
                        // Compressed data starts right after the 8-byte header.
                        inflater.SetInput(bytes, 8, bytes.Length - 8);
                        byte[] buffer = new byte[4096];
                        // Output is capped at the header length minus the 8 header bytes already
                        // written; the loop also stops once the inflater finishes or yields
                        // nothing more.
                        int remaining = intFileLength - 8;
                        while (remaining > 0 && !inflater.IsFinished)
                        {
                            int count = inflater.Inflate(buffer, 0, Math.Min(buffer.Length, remaining));
                            if (count <= 0)
                            {
                                break;
                            }
                            Stream.Write(buffer, 0, count);
                            remaining -= count;
                        }
                        // Rewinding lets the caller read from the rewritten header.
                        Stream.Position = 0;
                        Stream.Flush();
                        return Stream;
                    }
                }
            }
            return null;
        }
        #endregion

        #region 获取SWF文件的控制柄
        /// <summary>
        /// 获取SWF文件的控制柄
        /// </summary>
        /// <param name="FileUrl">Flash文件url</param>
        public static SwfHandle GetSwfHandle(string FileUrl)
        {
            Byte[] bytes = null;
            string ft=SwfHandle.GetFlashType(FileUrl);
            // A null signature, such as from a short first read, also ends here.
            if (ft != "FWS" && ft != "CWS")
            {
                return null;
            }
            if (ft == "CWS")
            {
                // This downloads the file a second time; null means the header was too short, the
                // version was below 6 or the length field was under 8.
                System.IO.Stream DecompStream= SwfHandle.DeCompressSwf(FileUrl);
                if (DecompStream == null)
                {
                    return null;
                }
                try
                {
                    // 从流中获取数据
                    System.IO.BinaryReader ImportReader = new System.IO.BinaryReader(DecompStream, System.Text.Encoding.Default);
                    // Only 21 bytes are needed: the 8-byte header, up to 9 bytes of rectangle,
                    // then 2 bytes of frame rate and 2 of frame count.
                    DecompStream.Position = 0;
                    bytes = ImportReader.ReadBytes(21);
                }
                finally
                {
                    DecompStream.Close();
                }
            }
            else
            {
                System.IO.Stream srcStream = OpenFile(FileUrl);
                try
                {
                    // 从流中获取数据
                    System.IO.BinaryReader ImportReader = new System.IO.BinaryReader(srcStream, System.Text.Encoding.Default);
                    // ReadBytes keeps reading until it has 21 bytes or the stream ends, so a
                    // shorter array means the file is truncated.
                    bytes = ImportReader.ReadBytes(21);
                }
                finally
                {
                    srcStream.Close();
                }
            }
            //判断读取的数据长度是否足够，检查文件是否已损坏
            if (bytes.Length != 21)
                return null;
            //获取并储存Version
            byte Version = bytes[3];

            //获取并储存文件长度
            UInt32 Length = (((UInt32)bytes[7] << 8 | bytes[6]) << 8 | bytes[5]) << 8 | bytes[4];

            // 取出文件的宽度和高度
            // 宽度高度用 rectangle 结构进行保存
            // 具体算法为读取第一个字节的前5位，该5位的数值指出xmin、xmax、ymin、ymax等
            // int 值数据个数（在这 4 个int值的个数都是一样的）
            // 从flash文件的第9个byte 指针开始读取5bit 数据得到 “nBits” 的值, 
            // 从bit 指针（flash头包括制定bit的具体方向）
            // 每次读取“nBits” 位长的数值依次为 xmin, xmax, ymin, ymax; 
            // 计算每一个int值占了几个byte 进而可确定最大宽度、高度。
            int Index = 8;
            // The top 5 bits of byte 8 give the bit width of each rectangle field; byte 0x78 gives
            // 15.
            int nBits = bytes[Index] >> 3;
            // Builds a 64-bit window: the low 3 bits of byte 8, bytes 9-15 and the top 5 bits of
            // byte 16, 3 + 56 + 5 = 64 bits, so the first rectangle bit sits at bit 63.
            ulong nBitArray = (ulong)(bytes[Index++] & 7);
            nBitArray = (nBitArray << 8) | bytes[Index++];
            nBitArray = (nBitArray << 8) | bytes[Index++];
            nBitArray = (nBitArray << 8) | bytes[Index++];
            nBitArray = (nBitArray << 8) | bytes[Index++];
            nBitArray = (nBitArray << 8) | bytes[Index++];
            nBitArray = (nBitArray << 8) | bytes[Index++];
            nBitArray = (nBitArray << 8) | bytes[Index++];
            nBitArray = (nBitArray << 5) | (byte)(bytes[Index] >> 3);
            // 处理获得的bits数值 
            // 将该bits 值右移动（64-既确保他的值为真实值 nbits）
            // 这里为什么用64，因为该方法使用的是ulong 用64位储存的。
            short MinWidth = 0;
            short Width = 0;
            short MinHeight = 0;
            short Height = 0;

            //获取MinWidth
            MinWidth = (short)(nBitArray >> 64 - nBits);
            //运算后清楚获得的数据，使数据从新排列
            nBitArray <<= nBits;
            // 获取Width
            Width = (short)(nBitArray >> 64 - nBits);
            //运算后清楚获得的数据，使数据从新排列
            nBitArray <<= nBits;
            //和上面方法相同
            MinHeight = (short)(nBitArray >> 64 - nBits);
            // Each field is read as the top nBits of the window (subtraction binds tighter than
            // shift, so it is >> (64 - nBits)), then the window shifts left by nBits to drop it.
            // With nBits 15, bits 63-49 give MinWidth and the next 15 give Width. Values are cast
            // to short.
            nBitArray <<= nBits;
            //和上面方法相同
            Height = (short)(nBitArray >> 64 - nBits);

            //获取FrameProportion
            // rectangle 结构之后紧接着帧比例和帧数
            int RateIndex = Math.Min(8 + (5 + 4 * nBits + 7) / 8, 17);
            // The rectangle takes 5 + 4*nBits bits, rounded up to whole bytes after offset 8;
            // nBits 15 gives 8 + 72/8 = 17. The cap of 17 keeps RateIndex + 3 inside the 21-byte
            // array. The rate takes the first byte as the high byte, so bytes 00 18 give 24.
            ushort FrameProportion = (ushort)((ushort)bytes[RateIndex] << 8 | (ushort)bytes[RateIndex + 1]);

            // 获取帧数
            ushort FrameCount =
                (ushort)((ushort)bytes[RateIndex + 3] << 8 | (ushort)bytes[RateIndex + 2]);
            // The frame count is little-endian, at RateIndex + 2 (low) and RateIndex + 3 (high).
            // Each size is divided by 20 to turn twips into pixels, so 11000 gives 550.
            return new SwfHandle(Version, Length,
                (short)(MinWidth / 20), (short)(MinHeight / 20),
                (short)(Width / 20), (short)(Height / 20),
                FrameProportion, FrameCount);

        }
        #endregion
    }
}
