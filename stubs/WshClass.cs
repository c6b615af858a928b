// Stand-in for the member service's client SDK (WshClass), which FrmWshSettings' test button
// calls. The member service is an outside server that cannot be had here, and its local
// replacement is not joined yet: each call fails as an unreachable service does.
using System;

namespace Obneza.Meal
{
    public class WshClass
    {
        public WshClass(string appId, string appKey, string shopId)
        {
        }

        public string QueryOperatorInfo()
        {
            throw new InvalidOperationException("会员服务无法连接");
        }

        public void SerializerOperatorJson(string json)
        {
        }
    }
}
