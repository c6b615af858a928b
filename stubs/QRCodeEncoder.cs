// ThoughtWorks.QRCode's encoder under its own names, handed on to the QRCoder package, which
// makes the QR code image: the code's version, error correction and scale (pixels per module)
// are kept; text given with UTF-8 is encoded as UTF-8 bytes.
using System.Drawing;
using System.Text;
using QRCoder;

namespace ThoughtWorks.QRCode.Codec
{
    public class QRCodeEncoder
    {
        public enum ENCODE_MODE
        {
            ALPHA_NUMERIC,
            NUMERIC,
            BYTE,
        }

        public enum ERROR_CORRECTION
        {
            L,
            M,
            Q,
            H,
        }

        public QRCodeEncoder()
        {
            QRCodeEncodeMode = ENCODE_MODE.BYTE;
            QRCodeErrorCorrect = ERROR_CORRECTION.M;
            QRCodeScale = 4;
            QRCodeVersion = 7;
            QRCodeBackgroundColor = Color.White;
            QRCodeForegroundColor = Color.Black;
        }

        public ENCODE_MODE QRCodeEncodeMode { get; set; }
        public ERROR_CORRECTION QRCodeErrorCorrect { get; set; }
        public int QRCodeScale { get; set; }

        /// <summary>
        /// The symbol's version (1-40); 0 lets the content choose the smallest one.
        /// </summary>
        public int QRCodeVersion { get; set; }

        public Color QRCodeBackgroundColor { get; set; }
        public Color QRCodeForegroundColor { get; set; }

        public Bitmap Encode(string content)
        {
            return Encode(content, Encoding.Default);
        }

        public Bitmap Encode(string content, Encoding encoding)
        {
            QRCodeGenerator.ECCLevel level = QRCodeErrorCorrect == ERROR_CORRECTION.L ? QRCodeGenerator.ECCLevel.L
                : QRCodeErrorCorrect == ERROR_CORRECTION.Q ? QRCodeGenerator.ECCLevel.Q
                : QRCodeErrorCorrect == ERROR_CORRECTION.H ? QRCodeGenerator.ECCLevel.H
                : QRCodeGenerator.ECCLevel.M;
            using (QRCodeGenerator generator = new QRCodeGenerator())
            using (QRCodeData data = generator.CreateQrCode(content, level, encoding is UTF8Encoding, false, QRCodeGenerator.EciMode.Default, QRCodeVersion > 0 ? QRCodeVersion : -1))
            using (QRCoder.QRCode code = new QRCoder.QRCode(data))
            {
                return code.GetGraphic(QRCodeScale, QRCodeForegroundColor, QRCodeBackgroundColor, true);
            }
        }
    }
}
