/*
 * Holds the server path, client file name and byte count of one uploaded file. SaveAs moves the
 * temporary file and repoints FullName to the new path, so a second SaveAs moves the file again
 * from there.
 */
using System;
using System.IO;

namespace Alrolix.WebControls.Upload
{
    /// <summary>
    /// 一个上传的文件，已存入服务器上的临时文件。
    /// </summary>
    public class UploadFile
    {
        private string _FullName;
        private string _FullNameOnClient;
        private long _Length;

        public UploadFile(string fullName, string fullNameOnClient, long length)
        {
            _FullName = fullName;
            _FullNameOnClient = fullNameOnClient;
            _Length = length;
        }

        /// <summary>
        /// 服务器上的文件全名；没有上传文件时为空字符串。
        /// </summary>
        public string FullName
        {
            get { return _FullName; }
        }

        /// <summary>
        /// 客户端上的文件名。
        /// </summary>
        public string FullNameOnClient
        {
            get { return _FullNameOnClient; }
        }

        /// <summary>
        /// 文件的字节数。
        /// </summary>
        public long Length
        {
            get { return _Length; }
        }

        /// <summary>
        /// 把文件移到指定位置，已有同名文件时覆盖。
        /// </summary>
        public void SaveAs(string fileName)
        {
            // An existing target is deleted first because File.Move throws when the destination
            // already exists.
            if (File.Exists(fileName))
                File.Delete(fileName);
            File.Move(_FullName, fileName);
            _FullName = fileName;
        }
    }
}
