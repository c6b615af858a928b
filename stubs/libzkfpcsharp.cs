// Stand-in for the ZKTeco fingerprint SDK (libzkfpcsharp.dll and its native library), which
// frmCardLogin uses when fingerprints authorise. The SDK starts, but no fingerprint reader is
// connected: the device count is 0, opening a device gives no handle, and every other call
// answers the SDK's failure code.
using System;

namespace libzkfpcsharp
{
    public static class zkfperrdef
    {
        public const int ZKFP_ERR_OK = 0;
        public const int ZKFP_ERR_FAIL = -17;
    }

    public class zkfp
    {
        public const int ZKFP_ERR_OK = zkfperrdef.ZKFP_ERR_OK;

        public static byte[] Base64String2Blob(string base64)
        {
            return Convert.FromBase64String(base64);
        }
    }

    public static class zkfp2
    {
        public static int Init()
        {
            return zkfperrdef.ZKFP_ERR_OK;
        }

        public static int Terminate()
        {
            return zkfperrdef.ZKFP_ERR_OK;
        }

        public static int GetDeviceCount()
        {
            return 0;
        }

        public static IntPtr OpenDevice(int index)
        {
            return IntPtr.Zero;
        }

        public static int CloseDevice(IntPtr devHandle)
        {
            return zkfperrdef.ZKFP_ERR_OK;
        }

        public static IntPtr DBInit()
        {
            return IntPtr.Zero;
        }

        public static int DBFree(IntPtr dbHandle)
        {
            return zkfperrdef.ZKFP_ERR_OK;
        }

        public static int DBMerge(IntPtr dbHandle, byte[] temp1, byte[] temp2, byte[] temp3, byte[] regTemp, ref int regTempLen)
        {
            return zkfperrdef.ZKFP_ERR_FAIL;
        }

        public static int DBAdd(IntPtr dbHandle, int fid, byte[] regTemp)
        {
            return zkfperrdef.ZKFP_ERR_FAIL;
        }

        public static int DBIdentify(IntPtr dbHandle, byte[] temp, ref int fid, ref int score)
        {
            return zkfperrdef.ZKFP_ERR_FAIL;
        }

        public static int GetParameters(IntPtr devHandle, int code, byte[] paramValue, ref int size)
        {
            return zkfperrdef.ZKFP_ERR_FAIL;
        }

        public static bool ByteArray2Int(byte[] buf, ref int value)
        {
            return false;
        }

        public static int AcquireFingerprint(IntPtr devHandle, byte[] imgBuffer, byte[] template, ref int size)
        {
            return zkfperrdef.ZKFP_ERR_FAIL;
        }
    }
}
