/*
 * Converts image data between base64 text and streams or images. Strings dropped from a web page
 * carry a "data:image/...;base64," prefix, and both FixedBase64 methods strip it.
 * FixedBase64ToStreamV2 then decodes block by block through DecodeFromBase64String.
 * FixedBase64ToStream instead decodes fixed-size slices with Convert. Base64StringToThumbnailImage
 * passes the stream from FixedBase64ToStream to ImageConvertorTool for a 100 by 100 decode, and
 * ImageToBase64 goes the other way, re-encoding an image file as JPEG base64.
 */
using System;
using System.Collections.Generic;
using RalteTec.WpfForm.PublicClass.KDLogger;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Media.Imaging;

namespace RalteTec.WpfForm.HelpToolClass
{
    class Base64ConvertorTool
    {

        //网页拖拽接收到的base64转化为可以用的stream
        public static Stream FixedBase64ToStreamV2(string base64StringWithPicturePrefix)
        {
            // The lazy \w+? still matches the whole type name, because ";base64," must follow it;
            // Regex.Replace then removes every occurrence of the prefix, not only the first.
            var pattern = @"data:image/\w+?;base64,";
            if (Regex.IsMatch(base64StringWithPicturePrefix, pattern))
            {
                var normalBase64String = Regex.Replace(base64StringWithPicturePrefix, pattern, "");
                return DecodeFromBase64String(normalBase64String);
            }
            // A string without the prefix is still decoded here as plain base64, where
            // FixedBase64ToStream returns null instead.
            return DecodeFromBase64String(base64StringWithPicturePrefix);
        }

        //网页拖拽接收到的base64转化为可以用的stream
        public static Stream FixedBase64ToStream(string base64StringWithPicturePrefix)
        {
            var pattern = @"data:image/\w+?;base64,";
            // 1600 is a multiple of 4, so each slice ends on a whole base64 group and decodes on
            // its own. Example: 4000 characters give size = ceil(4000 / 1600) = 3 slices of 1600,
            // 1600 and 800 characters.
            int count = 1600;
            List<byte[]> arr = new List<byte[]>();
            // A null argument is tested as "", fails the match and returns null, the same as a
            // string without the prefix.
            if (Regex.IsMatch(base64StringWithPicturePrefix ?? "", pattern))
            {
                var normalBase64String = Regex.Replace(base64StringWithPicturePrefix, pattern, "");
                // An empty payload after the prefix gives size 0, so no slice is decoded and an
                // empty stream is returned.
                double size = Math.Ceiling(normalBase64String.Length * 1.0 / count);
                for (int i = 0; i < size; i++)
                {
                    string curBase64;
                    // The last slice takes the rest of the string, which may be shorter than
                    // count.
                    if (i == size - 1)
                    {
                        curBase64 = normalBase64String.Substring(i * count);
                    }
                    else
                    {
                        curBase64 = normalBase64String.Substring(i * count, count);
                    }
                    arr.Add(Convert.FromBase64String(curBase64));

                }

                MemoryStream ms = new MemoryStream();
                for (int i = 0; i < arr.Count; i++)
                {
                    ms.Write(arr[i], 0, arr[i].Length);
                }

                ms.Flush();
                // Rewound so the reader starts at the first decoded byte; the stream is handed to
                // the caller as is.
                ms.Seek(0, SeekOrigin.Begin);
                return ms;


            }

            return null;
        }


        public static BitmapImage Base64StringToThumbnailImage(string base64StringWithPicturePrefix)
        {
            // Only prefixed strings give an image; anything else yields null from
            // FixedBase64ToStream and therefore null here.
            var ms = FixedBase64ToStream(base64StringWithPicturePrefix);
            if (ms != null)
            {
                return ImageConvertorTool.ByteArrayToImage(ms);
            }

            return null;

        }


        public static string ImageToBase64(string ImageFileName)
        {
            try
            {
                byte[] imageBytes;
                using (var image = System.Drawing.Image.FromFile(ImageFileName))
                using (var bitmap = new System.Drawing.Bitmap(image.Width, image.Height))
                using (var ms = new MemoryStream())
                {
                    // The new bitmap has the same size and keeps the source DPI, and it is cleared
                    // to white first, so transparent areas come out white in the JPEG, which has
                    // no alpha channel.
                    bitmap.SetResolution(image.HorizontalResolution, image.VerticalResolution);
                    using (var graph = System.Drawing.Graphics.FromImage(bitmap))
                    {
                        graph.Clear(System.Drawing.Color.White);
                        graph.DrawImageUnscaled(image, 0, 0);
                    }

                    bitmap.Save(ms, System.Drawing.Imaging.ImageFormat.Jpeg);
                    imageBytes = new byte[ms.Length];
                    ms.Position = 0;
                    ms.Read(imageBytes, 0, (int)ms.Length);
                }
                return Convert.ToBase64String(imageBytes);
            }
            catch (Exception ex)
            {
                // On any failure, including a failed load or save, the source file is deleted and
                // null is returned.
                File.Delete(ImageFileName);
                return null;
            }

        }

        /// <summary>
        /// Decode the normal base64 string without picture prefix such as "xxxxxxxxxx" to a stream.
        /// </summary>
        public static Stream DecodeFromBase64String(string base64String)
        {
            var outputBytes = new MemoryStream();
            using (var base64Transform = new FromBase64Transform(FromBase64TransformMode.IgnoreWhiteSpaces))
            {
                // Four base64 characters form one group of at most three bytes, so OutputBlockSize
                // bytes are enough for each TransformBlock call.
                byte[] outputBytesInTransforming = new byte[base64Transform.OutputBlockSize];
                byte[] inputBytes = Encoding.UTF8.GetBytes(base64String);
                int readCount = 0;
                int blockSize;
                // The strict > keeps between one and four characters for TransformFinalBlock,
                // which handles the padding. Example: 12 characters run the loop at offsets 0 and
                // 4, and the final block gets the last 4.
                while ((inputBytes.Length - readCount) > 4)
                {
                    blockSize = base64Transform.TransformBlock(inputBytes, readCount, 4, outputBytesInTransforming, 0);
                    readCount += 4;
                    outputBytes.Write(outputBytesInTransforming, 0, blockSize);
                }

                outputBytesInTransforming = base64Transform.TransformFinalBlock(inputBytes, readCount, inputBytes.Length - readCount);
                outputBytes.Write(outputBytesInTransforming, 0, outputBytesInTransforming.Length);
                base64Transform.Clear();
            }
            outputBytes.Position = 0;
            return outputBytes;
        }



    }
}
