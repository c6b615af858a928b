using System;
using System.Security.Cryptography;
using System.Text;

namespace Obneza.Common
{
    /// <summary>
    /// Turns a password into the form kept in Employees.Password and on member cards.
    /// </summary>
    public static class HotelPassword
    {
        private static readonly byte[] DesKey = Encoding.ASCII.GetBytes("MealDES8");

        public static string EncryptPasswordDES(string password)
        {
            byte[] data = Encoding.UTF8.GetBytes(password ?? string.Empty);
            using (DES des = DES.Create())
            using (ICryptoTransform encryptor = des.CreateEncryptor(DesKey, DesKey))
            {
                return Convert.ToBase64String(encryptor.TransformFinalBlock(data, 0, data.Length));
            }
        }
    }
}
