/*
 * Builds an ACTION_SEND intent of type message/rfc822 with the subject and body. If an attachment
 * is given, its bytes are written to the public Downloads folder and the file is attached by file
 * URI. The intent is started from the current activity. The method returns true whenever it
 * completes, even when no activity was available to start the intent.
 */
using Android.App;
using Android.Content;
using Android.Net;
using Android.OS;
using Common.Infrastructure.Interfaces;
using Environment = Android.OS.Environment;
using File = Java.IO.File;
using FileOutputStream = Java.IO.FileOutputStream;

namespace Common.Droid.DependencyService;

public class EmailService : IEmailService
{
    public bool SendEmail(string subject, string body, string? attachmentName = null, byte[]? attachment = null)
    {
        const string intentType = "message/rfc822";
        var emailIntent = new Intent(Intent.ActionSend);
        emailIntent.PutExtra(Intent.ExtraSubject, subject);
        emailIntent.PutExtra(Intent.ExtraText, body);
        // The attachment is added only when both a name and bytes are given; an empty byte array
        // still writes an empty file.
        if (!string.IsNullOrEmpty(attachmentName) && attachment != null)
        {
            // FileOutputStream does not append, so an existing file with the same name is
            // overwritten.
            var file = new File($"{Environment.GetExternalStoragePublicDirectory(Environment.DirectoryDownloads)}/{attachmentName}");
            var fileOutputStream = new FileOutputStream(file);
            fileOutputStream.Write(attachment);
            fileOutputStream.Close();
            // Readable by everyone (ownerOnly is false), so the app that handles the intent can
            // open the file.
            file.SetReadable(true, false);
            emailIntent.PutExtra(Intent.ExtraStream, Uri.FromFile(file));
        }
        emailIntent.SetType(intentType);
        MainApplication.GetCurrentActivity()?.StartActivity(emailIntent);
        return true;
    }
}
