/*
 * On Android 6.0 (API 23) and later, camera access counts as granted only if the camera can
 * actually be opened and released again. Older versions fall back to the base permission check.
 */
using System.Threading.Tasks;
using Android.Hardware;
using Android.OS;
using Common.Infrastructure.Interfaces;
using Plugin.Permissions.Abstractions;

namespace Common.Droid.DependencyService;

public class CameraValidationService : Services.CameraValidationService
{
    /// <summary>
    /// Evaluated once, when the type is first used.
    /// </summary>
    private static readonly bool IsPermissionSupported = Build.VERSION.SdkInt >= global::Android.OS.BuildVersionCodes.M;

    public override async Task<PermissionStatus> CheckCameraStatus()
    {
        if (IsPermissionSupported)
        {
            Camera? cam = null;
            try
            {
                cam = Camera.Open(); // this call is checking whether camera is blocked by another app
                cam?.Release();
            }
            catch
            {
                // ignored
            }

            // cam stays null when Open throws, and Open also returns null on a device without a
            // back camera; both cases report Denied.
            return cam is not null ? PermissionStatus.Granted : PermissionStatus.Denied;
        }
        return await base.CheckCameraStatus().ConfigureAwait(false);
    }
}
