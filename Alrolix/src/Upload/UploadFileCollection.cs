using System.Collections;

namespace Alrolix.WebControls.Upload
{
    /// <summary>
    /// 上传文件（UploadFile）的集合。
    /// </summary>
    public class UploadFileCollection : ArrayList
    {
    }
}
