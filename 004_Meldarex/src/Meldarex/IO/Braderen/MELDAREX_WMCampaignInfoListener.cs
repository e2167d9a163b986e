using System;
using Android.Runtime;
using Java.Interop;
namespace Meldarex.IO.Braderen {
	public partial class MELDAREX {
		// Metadata.xml XPath interface reference: path="/api/package[@name='meldarex.io.braderen']/interface[@name='MELDAREX.WMCampaignInfoListener']"
		[Register ("meldarex/io/braderen/MELDAREX$WMCampaignInfoListener", "", "Meldarex.IO.Braderen.MELDAREX/IWMCampaignInfoListenerInvoker")]
		public interface IWMCampaignInfoListener : IJavaObject, IDisposable, IJavaPeerable {
			// Metadata.xml XPath method reference: path="/api/package[@name='meldarex.io.braderen']/interface[@name='MELDAREX.WMCampaignInfoListener']/method[@name='onCampaignDismissed' and count(parameter)=1 and parameter[1][@type='meldarex.io.braderen.info.WMCampaignInfo']]"
			[Register ("onCampaignDismissed", "(Labbi/io/braderen/info/WMCampaignInfo;)V", "GetOnCampaignDismissed_Labbi_io_braderen_info_WMCampaignInfo_Handler:Meldarex.IO.Braderen.MELDAREX/IWMCampaignInfoListenerInvoker, ZensaTro")]
			void OnCampaignDismissed (global::Meldarex.IO.Braderen.Info.WMCampaignInfo? p0);

			// Metadata.xml XPath method reference: path="/api/package[@name='meldarex.io.braderen']/interface[@name='MELDAREX.WMCampaignInfoListener']/method[@name='onCampaignPresented' and count(parameter)=1 and parameter[1][@type='meldarex.io.braderen.info.WMCampaignInfo']]"
			[Register ("onCampaignPresented", "(Labbi/io/braderen/info/WMCampaignInfo;)V", "GetOnCampaignPresented_Labbi_io_braderen_info_WMCampaignInfo_Handler:Meldarex.IO.Braderen.MELDAREX/IWMCampaignInfoListenerInvoker, ZensaTro")]
			void OnCampaignPresented (global::Meldarex.IO.Braderen.Info.WMCampaignInfo? p0);

		}
	}
}
