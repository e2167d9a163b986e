/*
 * Reports the current camera permission status from the permissions plugin without asking the
 * user; the method is virtual, so a subclass can supply a different status.
 */
using System;
using System.Threading.Tasks;
using Plugin.Media;
using Plugin.Media.Abstractions;

using Xamarin.Essentials;
using Xamarin.Forms;

using Plugin.Permissions.Abstractions;
using Plugin.Permissions;
using Common.Resources.Multilingual;

namespace Common.Services
{
	public class CameraValidationService
	{		
		public virtual async Task<PermissionStatus> CheckCameraStatus()
		{
			var cameraStatus = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Camera).ConfigureAwait(false);
			return cameraStatus;
		}
	}
}
