using System;
using System.IO;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Widget;
using AndroidX.Core.App;
using AndroidX.Core.Content;
using BO;

namespace ERP
{
    /// <summary>
    /// Writes report bytes to a file and opens it in an external viewer app.
    /// </summary>
    public class ReportViewer : Activity
    {
        /// <summary>
        /// report_format "1" gives a PDF, anything else an Xls file; the result is true when the
        /// viewer was launched.
        /// </summary>
        public Result_BO Show_Report(byte[] bytes, string file_name, string report_format)
        {
            Result_BO _result = new Result_BO();
            try
            {
                try
                {
                    if (ContextCompat.CheckSelfPermission(Application.Context, Android.Manifest.Permission.WriteExternalStorage) != Android.Content.PM.Permission.Granted)
                    {
                        ActivityCompat.RequestPermissions(this,
                                                      new String[] { Android.Manifest.Permission.WriteExternalStorage },
                                                      1);

                        // When permission is missing it is requested and the report still goes on:
                        // the app's own folder below needs no permission.
                    }
                }
                catch (Exception e) { }
                Intent objIntent = new Intent(Intent.ActionView);
                objIntent.SetFlags(ActivityFlags.NewTask | ActivityFlags.ClearWhenTaskReset);
                string location = Application.Context.GetExternalFilesDir(Android.OS.Environment.DirectoryPictures)?.ToString();

                // The file goes into the app's own external Pictures folder, for example
                // ".../Pictures/Sales.PDF" for file "Sales" and format "1".
                string files = location + "/" + file_name + "." + (report_format == "1" ? "PDF" : "Xls");
                System.IO.File.WriteAllBytes(files, bytes);
                var file = new Java.IO.File(files);
                file.SetReadable(true);
                Android.Net.Uri uri = null;
                try
                {
                    uri = Android.Net.Uri.FromFile(file);
                }
                catch (Exception e) { }
                try
                {
                    // From API 24 a content URI from the FileProvider replaces the file URI; the
                    // authority is the package name plus ".provider" and must match the manifest.
                    if (Build.VERSION.SdkInt >= BuildVersionCodes.N)
                    {
                        uri = AndroidX.Core.Content.FileProvider.GetUriForFile(Application.Context, Application.Context.ApplicationContext.PackageName + ".provider", file);
                    }
                    // Added to the NewTask and ClearWhenTaskReset flags, which starting from the
                    // application context needs.
                    objIntent.AddFlags(ActivityFlags.GrantReadUriPermission);
                }
                catch (Exception ex)
                {
                    ;
                }
                // Only formats "1" and "2" set a data type; any other value starts the intent
                // without data.
                if (report_format == "1")
                {
                    objIntent.SetDataAndType(uri, "application/pdf");
                }
                else if (report_format == "2")
                {
                    objIntent.SetDataAndType(uri, "application/vnd.ms-excel");
                }
                Application.Context.StartActivity(objIntent);
                _result._Result = true;
            }
            catch (Exception e)
            {
                _result._Result = false;
                // Appends the exception text to the install hint shown to the user.
                _result._Message = "For report view please install another (WPS Office for excel and adobe reader for pdf) apps from google play store." + e.Message;
            }

            return _result;
        }

    }
}
