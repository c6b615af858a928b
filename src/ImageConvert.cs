/*
 * Shrinks an image to fit inside a maximum width and height while keeping its aspect ratio, then
 * writes it to a file. The file-name overload loads the image and passes it on. The Image overload
 * gets the target size from NewSize, redraws into a new bitmap with high-quality bicubic scaling,
 * and saves with the first encoder described as JPEG at quality 100, or in the source format if
 * none matches. It disposes the image it is given.
 */
using System;
using System.Text;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;

namespace Obneza.Meal
{
    public static class ImageConvert
    {
        /// <summary>
        /// 按比例得到不高于最大值的比例尺寸
        /// </summary>
        /// <param name="maxWidth">最大长度</param>
        /// <param name="maxHeight">最大宽度</param>
        /// <param name="width">原始长度</param>
        /// <param name="height">原始宽度</param>
        /// <returns></returns>
        private static System.Drawing.Size NewSize(int maxWidth, int maxHeight, int width, int height)
        {
            double newWidth = 0;
            double newHeight = 0;
            
            double origWidth = System.Convert.ToDouble(width);
            double origHeight = System.Convert.ToDouble(height);

            double dMaxWidth = System.Convert.ToDouble(maxWidth);
            double dMaxHeight = System.Convert.ToDouble(maxHeight);

            //如果图片宽高均小于设定值，则返回则原始大小
            if (origWidth < dMaxWidth && origHeight < dMaxHeight)
            {
                // Only images strictly under both limits keep their size; one exactly at a limit
                // goes through scaling, which returns the same size.
                newWidth = origWidth;
                newHeight = origHeight;
            }
            //否则按原始比例转换最大值
            else if (origWidth / origHeight > dMaxWidth / dMaxHeight)
            {
                // Relatively wider than the box, so width is pinned: 800x400 into 200x200 gives 2
                // > 1, hence 200x100.
                newWidth = (double)maxWidth;
                newHeight = newWidth * origHeight / origWidth;
            }
            else
            {
                // Otherwise height is pinned: 300x600 into 200x200 gives 100x200.
                newHeight = maxHeight;
                newWidth = newHeight * origWidth / origHeight;
            }
            // Convert.ToInt32 rounds to nearest with ties to even, so 132.5 becomes 132.
            return new System.Drawing.Size(System.Convert.ToInt32(newWidth),System.Convert.ToInt32(newHeight));
        }

        public static void SendSmallImage(string fileName, string newFile, int maxHeight, int maxWidth)
        {
            System.Drawing.Image img = System.Drawing.Image.FromFile(fileName);
            Obneza.Meal.ImageConvert.SendSmallImage(img, newFile, maxHeight, maxWidth);
        }

        public static void SendSmallImage(System.Drawing.Image img, string newFile, int maxHeight, int maxWidth)
        {

            ImageFormat format = img.RawFormat;
            //计算比例大小
            Size newSize = ImageConvert.NewSize(maxWidth, maxHeight, img.Width, img.Height);
            // NewSize takes width first, the reverse of this method's maxHeight, maxWidth order.
            Bitmap bmp = new Bitmap(newSize.Width, newSize.Height);
            Graphics g = Graphics.FromImage(bmp);
            g.CompositingQuality = CompositingQuality.HighQuality;
            g.SmoothingMode = SmoothingMode.HighQuality;
            g.InterpolationMode = InterpolationMode.HighQualityBicubic;
            //在指定的坐标与大小进行图片压缩
            g.DrawImage(img, new Rectangle(0, 0, newSize.Width, newSize.Height), 0, 0, img.Width, img.Height, GraphicsUnit.Pixel);

            g.Dispose();

            EncoderParameters ep = new EncoderParameters();
            ep.Param[0] = new EncoderParameter(System.Drawing.Imaging.Encoder.Quality, 100L);

            ImageCodecInfo[] arrImageEncoders = ImageCodecInfo.GetImageEncoders();
            ImageCodecInfo codec = null;
            for (int i = 0; i < arrImageEncoders.Length; i++)
            {
                // Matching on the description text makes the output JPEG whenever that encoder
                // exists, whatever the source format or newFile's extension.
                if (arrImageEncoders[i].FormatDescription.Equals("JPEG"))
                {
                    codec = arrImageEncoders[i];
                    break;
                }
            }
            if (codec != null)
            {
                bmp.Save(newFile, codec, ep);
            }
            else
            {
                bmp.Save(newFile, format);
            }
            // Runs only if every earlier step succeeded; the caller's image is disposed too and
            // cannot be used after this call.
            img.Dispose();
           bmp.Dispose();
        }
    }
}
