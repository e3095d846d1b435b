using System;
using System.Net;
using System.Threading.Tasks;
using Android.Graphics;
using FFImageLoading.Views;

namespace ERP
{
    /// <summary>
    /// Loads images from URLs into image views. A bad URL or a failed download leaves the view as
    /// it was and never throws.
    /// </summary>
    public class ImageHelper
    {
        public void Load_Image(string url, ImageViewAsync view)
        {
            Set_Image_FromUrl_Async(url, view);
        }

        /// <summary>
        /// Downloads without blocking; the view is set when the bytes arrive, back on the thread
        /// that called (the UI thread for screens and adapters).
        /// </summary>
        public async Task Set_Image_FromUrl_Async(string url, ImageViewAsync view)
        {
            try
            {
                using (WebClient webClient = new WebClient())
                {
                    byte[] data = await webClient.DownloadDataTaskAsync(new Uri(url));
                    if (data != null && data.Length > 0)
                    {
                        view.SetImageBitmap(BitmapFactory.DecodeByteArray(data, 0, data.Length));
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Blocking download; returns null when the image cannot be had, so the caller can show a
        /// default picture.
        /// </summary>
        public static Bitmap GetImageBitmapFromUrl(string url)
        {
            Bitmap imageBitmap = null;
            try
            {
                using (WebClient webClient = new WebClient())
                {
                    byte[] data = webClient.DownloadData(url);
                    if (data != null && data.Length > 0)
                    {
                        imageBitmap = BitmapFactory.DecodeByteArray(data, 0, data.Length);
                    }
                }
            }
            catch (Exception)
            {
            }
            return imageBitmap;
        }
    }
}
