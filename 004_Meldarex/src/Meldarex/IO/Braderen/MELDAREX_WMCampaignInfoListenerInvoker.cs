/*
 * Wraps a Java object that implements the campaign listener interface, so C# can call it, and
 * supplies the native callbacks that let Java call a C# implementation. C# calls go through
 * OnCampaignDismissed and OnCampaignPresented, which look up the Java method ID on the object's
 * class once, cache it and call it through JNI. Java calls arrive through the delegates returned
 * by the static Get…Handler methods, which turn raw handles back into managed objects and dispatch
 * to the C# implementation. The constructor validates the handle and holds a global reference to
 * its class until Dispose releases it.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Meldarex.IO.Braderen {
	public partial class MELDAREX {

		[Register ("meldarex/io/braderen/MELDAREX$WMCampaignInfoListener", DoNotGenerateAcw=true)]
		internal class IWMCampaignInfoListenerInvoker : global::Java.Lang.Object, global::Meldarex.IO.Braderen.MELDAREX.IWMCampaignInfoListener {
			internal static readonly JniPeerMembers _members = new XAPeerMembers ("meldarex/io/braderen/MELDAREX$WMCampaignInfoListener", typeof (IWMCampaignInfoListenerInvoker));

			static IntPtr java_class_ref {
				get { return _members.JniPeerType.PeerReference.Handle; }
			}

			public override global::Java.Interop.JniPeerMembers JniPeerMembers {
				get { return _members; }
			}

			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}

			protected override global::System.Type ThresholdType {
				get { return _members.ManagedPeerType; }
			}

			/// <summary>
			/// Global reference to the wrapped object's runtime class, set in the constructor; the
			/// method ID lookups below run against it, and ThresholdClass reports it.
			/// </summary>
			IntPtr class_ref;

			public static global::Meldarex.IO.Braderen.MELDAREX.IWMCampaignInfoListener GetObject (IntPtr handle, JniHandleOwnership transfer)
			{
				return global::Java.Lang.Object.GetObject<global::Meldarex.IO.Braderen.MELDAREX.IWMCampaignInfoListener> (handle, transfer);
			}

			/// <summary>
			/// Runs before the base constructor, so a handle whose object doesn't implement the
			/// interface throws InvalidCastException instead of producing a wrapper; the message
			/// names the object's actual Java class.
			/// </summary>
			static IntPtr Validate (IntPtr handle)
			{
				if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
					throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
							JNIEnv.GetClassNameFromInstance (handle), "meldarex.io.braderen.MELDAREX.WMCampaignInfoListener"));
				return handle;
			}

			/// <summary>
			/// Deletes the global class reference and zeroes it, so a second Dispose skips the
			/// delete; the base then releases the object handle.
			/// </summary>
			protected override void Dispose (bool disposing)
			{
				if (this.class_ref != IntPtr.Zero)
					JNIEnv.DeleteGlobalRef (this.class_ref);
				this.class_ref = IntPtr.Zero;
				base.Dispose (disposing);
			}

			public IWMCampaignInfoListenerInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
			{
				// GetObjectClass returns a local reference, so it is promoted to a global one that
				// stays valid for later method lookups, and the local one is deleted.
				IntPtr local_ref = JNIEnv.GetObjectClass (Handle);
				this.class_ref = JNIEnv.NewGlobalRef (local_ref);
				JNIEnv.DeleteLocalRef (local_ref);
			}

			static Delegate cb_onCampaignDismissed_Labbi_io_braderen_info_WMCampaignInfo_;
#pragma warning disable 0169
			/// <summary>
			/// Creates the native callback delegate on first request and reuses it afterwards;
			/// JNINativeWrapper wraps the static method for calls coming from Java.
			/// </summary>
			static Delegate GetOnCampaignDismissed_Labbi_io_braderen_info_WMCampaignInfo_Handler ()
			{
				if (cb_onCampaignDismissed_Labbi_io_braderen_info_WMCampaignInfo_ == null)
					cb_onCampaignDismissed_Labbi_io_braderen_info_WMCampaignInfo_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_OnCampaignDismissed_Labbi_io_braderen_info_WMCampaignInfo_);
				return cb_onCampaignDismissed_Labbi_io_braderen_info_WMCampaignInfo_;
			}

			/// <summary>
			/// Entry point from Java: resolves the receiver and argument handles with
			/// DoNotTransfer, borrowing the caller's references, then calls the C# implementation.
			/// </summary>
			static void n_OnCampaignDismissed_Labbi_io_braderen_info_WMCampaignInfo_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
			{
				global::Meldarex.IO.Braderen.MELDAREX.IWMCampaignInfoListener __this = global::Java.Lang.Object.GetObject<global::Meldarex.IO.Braderen.MELDAREX.IWMCampaignInfoListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
				global::Meldarex.IO.Braderen.Info.WMCampaignInfo? p0 = global::Java.Lang.Object.GetObject<global::Meldarex.IO.Braderen.Info.WMCampaignInfo> (native_p0, JniHandleOwnership.DoNotTransfer)!;
				__this.OnCampaignDismissed (p0);
			}
#pragma warning restore 0169

			IntPtr id_onCampaignDismissed_Labbi_io_braderen_info_WMCampaignInfo_;
			public unsafe void OnCampaignDismissed (global::Meldarex.IO.Braderen.Info.WMCampaignInfo? p0)
			{
				// The method ID is looked up once per instance against class_ref and reused on
				// later calls; the argument travels as a JValue built from p0.
				if (id_onCampaignDismissed_Labbi_io_braderen_info_WMCampaignInfo_ == IntPtr.Zero)
					id_onCampaignDismissed_Labbi_io_braderen_info_WMCampaignInfo_ = JNIEnv.GetMethodID (class_ref, "onCampaignDismissed", "(Labbi/io/braderen/info/WMCampaignInfo;)V");
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (p0);
				JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, id_onCampaignDismissed_Labbi_io_braderen_info_WMCampaignInfo_, __args);
			}

			static Delegate cb_onCampaignPresented_Labbi_io_braderen_info_WMCampaignInfo_;
#pragma warning disable 0169
			/// <summary>
			/// Same caching of the native delegate as the dismissed handler, for
			/// onCampaignPresented.
			/// </summary>
			static Delegate GetOnCampaignPresented_Labbi_io_braderen_info_WMCampaignInfo_Handler ()
			{
				if (cb_onCampaignPresented_Labbi_io_braderen_info_WMCampaignInfo_ == null)
					cb_onCampaignPresented_Labbi_io_braderen_info_WMCampaignInfo_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_OnCampaignPresented_Labbi_io_braderen_info_WMCampaignInfo_);
				return cb_onCampaignPresented_Labbi_io_braderen_info_WMCampaignInfo_;
			}

			static void n_OnCampaignPresented_Labbi_io_braderen_info_WMCampaignInfo_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
			{
				global::Meldarex.IO.Braderen.MELDAREX.IWMCampaignInfoListener __this = global::Java.Lang.Object.GetObject<global::Meldarex.IO.Braderen.MELDAREX.IWMCampaignInfoListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
				global::Meldarex.IO.Braderen.Info.WMCampaignInfo? p0 = global::Java.Lang.Object.GetObject<global::Meldarex.IO.Braderen.Info.WMCampaignInfo> (native_p0, JniHandleOwnership.DoNotTransfer)!;
				__this.OnCampaignPresented (p0);
			}
#pragma warning restore 0169

			IntPtr id_onCampaignPresented_Labbi_io_braderen_info_WMCampaignInfo_;
			public unsafe void OnCampaignPresented (global::Meldarex.IO.Braderen.Info.WMCampaignInfo? p0)
			{
				// Same per-instance ID caching and call as OnCampaignDismissed, for
				// onCampaignPresented.
				if (id_onCampaignPresented_Labbi_io_braderen_info_WMCampaignInfo_ == IntPtr.Zero)
					id_onCampaignPresented_Labbi_io_braderen_info_WMCampaignInfo_ = JNIEnv.GetMethodID (class_ref, "onCampaignPresented", "(Labbi/io/braderen/info/WMCampaignInfo;)V");
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (p0);
				JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, id_onCampaignPresented_Labbi_io_braderen_info_WMCampaignInfo_, __args);
			}

		}
	}
}
