namespace Obneza.Common
{
    /// <summary>
    /// The operation log of the hotel layer; UploadCRMForYDL holds one and writes nothing to it.
    /// </summary>
    public class OperateLog
    {
    }
}
