/*
 * Wraps a Java options object as a Java.Lang.Object peer. Each property getter, setter and method
 * forwards to the Java method named in its Register attribute through the shared _members table,
 * converting strings, lists and objects to and from JNI references on the way. Calls can also come
 * from the Java side: each Get...Handler lazily builds and caches a delegate to a static n_
 * method, and the runtime can bind that delegate to the Java method so Java calls reach the
 * managed member, including overrides in managed subclasses. Instances come either from the two
 * public constructors, which build the Java object from two strings and an Activity or
 * Application, or from the protected handle constructor when an existing Java object is wrapped.
 * The CampaignDismissed and CampaignPresented events share one listener implementor, held through
 * a weak reference and installed through the CampaignInfoListener property.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Android.Runtime;
using Java.Interop;


namespace Meldarex.IO.Braderen {

	/// <summary>
	/// Maps this managed type to the Java class named here. DoNotGenerateAcw means no Java callable
	/// wrapper is produced for this type, so the Java class must already exist at runtime.
	/// </summary>
	[global::Android.Runtime.Register ("meldarex/io/braderen/WMStartOptions", DoNotGenerateAcw=true)]
	public class WMStartOptions : global::Java.Lang.Object {

		/// <summary>
		/// Per-class cache of the JNI class reference and of method IDs, keyed by the __id strings
		/// used below. Every member of this class resolves its Java method through this one
		/// instance.
		/// </summary>
		internal static readonly JniPeerMembers _members = new XAPeerMembers ("meldarex/io/braderen/WMStartOptions", typeof (WMStartOptions));

		/// <summary>
		/// Raw JNI class handle, read from the same peer type that _members resolves.
		/// </summary>
		internal static IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// Lets the Java.Interop base route its member lookups to this class's table instead of the
		/// base Object's table.
		/// </summary>
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// Together with ThresholdType, this tells the base Object which Java class this binding
		/// declares, so an exact instance can be told apart from a managed subclass when calls are
		/// dispatched.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Used when the runtime wraps a Java object that already exists. The transfer value says
		/// whether this wrapper takes over the passed reference or leaves it with the caller.
		/// </summary>
		protected WMStartOptions (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		/// <summary>
		/// Creates the Java object from two strings and an Activity.
		/// </summary>
		[Register (".ctor", "(Ljava/lang/String;Ljava/lang/String;Landroid/app/Activity;)V", "")]
		public unsafe WMStartOptions (string p0, string p1, global::Android.App.Activity p2)
			: base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// JNI signature of the Java constructor: two String parameters, an Activity, and a
			// void return.
			const string __id = "(Ljava/lang/String;Ljava/lang/String;Landroid/app/Activity;)V";

			// A non-zero handle means a Java peer is already attached (for example, when the Java
			// side started the construction of a managed subclass), so a second Java object must
			// not be created.
			if (((global::Java.Lang.Object) this).Handle != IntPtr.Zero)
				return;

			// Each managed string becomes a local JNI reference, which stays valid only until the
			// finally block deletes it.
			IntPtr native_p0 = JNIEnv.NewString (p0);
			IntPtr native_p1 = JNIEnv.NewString (p1);
			try {
				// Argument slots must follow the signature order: p0, p1, then the Activity.
				JniArgumentValue* __args = stackalloc JniArgumentValue [3];
				__args [0] = new JniArgumentValue (native_p0);
				__args [1] = new JniArgumentValue (native_p1);
				// A null Activity is passed as a null JNI reference rather than throwing here.
				__args [2] = new JniArgumentValue ((p2 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p2).Handle);
				// StartCreateInstance is given the runtime type, so a managed subclass can be
				// created through its own Java class instead of this one.
				var __r = _members.InstanceMethods.StartCreateInstance (__id, ((object) this).GetType (), __args);
				// The wrapper takes the local reference returned by StartCreateInstance, and this
				// must happen before FinishCreateInstance, which runs the Java constructor on this
				// peer.
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance (__id, this, __args);
			} finally {
				// Both string references are released even if creation throws. The Activity handle
				// is not deleted because it belongs to p2.
				JNIEnv.DeleteLocalRef (native_p0);
				JNIEnv.DeleteLocalRef (native_p1);
			}
		}

		/// <summary>
		/// Same construction path as the Activity overload, but it selects the Java constructor
		/// whose third parameter is an Application.
		/// </summary>
		[Register (".ctor", "(Ljava/lang/String;Ljava/lang/String;Landroid/app/Application;)V", "")]
		public unsafe WMStartOptions (string p0, string p1, global::Android.App.Application p2)
			: base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// Differs from the Activity signature only in the third parameter type, and that
			// difference is what selects the Java overload.
			const string __id = "(Ljava/lang/String;Ljava/lang/String;Landroid/app/Application;)V";

			// Skips construction when a Java peer is already attached to this wrapper.
			if (((global::Java.Lang.Object) this).Handle != IntPtr.Zero)
				return;

			IntPtr native_p0 = JNIEnv.NewString (p0);
			IntPtr native_p1 = JNIEnv.NewString (p1);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [3];
				__args [0] = new JniArgumentValue (native_p0);
				__args [1] = new JniArgumentValue (native_p1);
				// Passes a null JNI reference when p2 is null.
				__args [2] = new JniArgumentValue ((p2 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p2).Handle);
				var __r = _members.InstanceMethods.StartCreateInstance (__id, ((object) this).GetType (), __args);
				// Takes the new Java object's local reference before the constructor runs in
				// FinishCreateInstance.
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance (__id, this, __args);
			} finally {
				// Releases the two string references on both the success and the failure path.
				JNIEnv.DeleteLocalRef (native_p0);
				JNIEnv.DeleteLocalRef (native_p1);
			}
		}

		/// <summary>
		/// Cached delegate for getActivity. It stays null until the handler below first runs, and
		/// later calls reuse it.
		/// </summary>
		static Delegate cb_getActivity;
#pragma warning disable 0169
		/// <summary>
		/// This method is named in the Register attribute on the Activity getter, and the runtime
		/// calls it when it binds Java's getActivity to managed code for a subclass.
		/// </summary>
		static Delegate GetGetActivityHandler ()
		{
			if (cb_getActivity == null)
				cb_getActivity = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetActivity);
			return cb_getActivity;
		}

		/// <summary>
		/// Entry point for Java calls. It finds the managed wrapper without taking over the
		/// caller's reference, reads the Activity property (which may be overridden), and returns
		/// it as a new local reference.
		/// </summary>
		static IntPtr n_GetActivity (IntPtr jnienv, IntPtr native__this)
		{
			global::Meldarex.IO.Braderen.WMStartOptions __this = global::Java.Lang.Object.GetObject<global::Meldarex.IO.Braderen.WMStartOptions> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.Activity);
		}
#pragma warning restore 0169

		/// <summary>
		/// The getter calls Java getActivity. GetObject takes over the returned local reference and
		/// returns an existing or new managed wrapper, or null for a null handle.
		/// </summary>
		public virtual unsafe global::Android.App.Activity Activity {
			[global::Android.Runtime.Register ("getActivity", "()Landroid/app/Activity;", "GetGetActivityHandler")]
			get {
				const string __id = "getActivity.()Landroid/app/Activity;";
				return global::Java.Lang.Object.GetObject<global::Android.App.Activity> (_members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null).Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Cached delegate for getApp, built on first request.
		/// </summary>
		static Delegate cb_getApp;
#pragma warning disable 0169
		/// <summary>
		/// Bound by the runtime to Java getApp, through the name given in the App getter's Register
		/// attribute.
		/// </summary>
		static Delegate GetGetAppHandler ()
		{
			if (cb_getApp == null)
				cb_getApp = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetApp);
			return cb_getApp;
		}

		/// <summary>
		/// Returns the managed App value to Java as a new local reference.
		/// </summary>
		static IntPtr n_GetApp (IntPtr jnienv, IntPtr native__this)
		{
			global::Meldarex.IO.Braderen.WMStartOptions __this = global::Java.Lang.Object.GetObject<global::Meldarex.IO.Braderen.WMStartOptions> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.App);
		}
#pragma warning restore 0169

		/// <summary>
		/// Reads the Application through Java getApp, converting the returned reference in the same
		/// way as the Activity getter.
		/// </summary>
		public virtual unsafe global::Android.App.Application App {
			[global::Android.Runtime.Register ("getApp", "()Landroid/app/Application;", "GetGetAppHandler")]
			get {
				const string __id = "getApp.()Landroid/app/Application;";
				return global::Java.Lang.Object.GetObject<global::Android.App.Application> (_members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null).Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Cached delegate for getAppKey.
		/// </summary>
		static Delegate cb_getAppKey;
#pragma warning disable 0169
		static Delegate GetGetAppKeyHandler ()
		{
			if (cb_getAppKey == null)
				cb_getAppKey = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetAppKey);
			return cb_getAppKey;
		}

		/// <summary>
		/// Converts the managed AppKey string into a new Java string for the Java caller.
		/// </summary>
		static IntPtr n_GetAppKey (IntPtr jnienv, IntPtr native__this)
		{
			global::Meldarex.IO.Braderen.WMStartOptions __this = global::Java.Lang.Object.GetObject<global::Meldarex.IO.Braderen.WMStartOptions> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.NewString (__this.AppKey);
		}
#pragma warning restore 0169

		/// <summary>
		/// Read-only here: the class declares no setter for this value.
		/// </summary>
		public virtual unsafe string AppKey {
			[global::Android.Runtime.Register ("getAppKey", "()Ljava/lang/String;", "GetGetAppKeyHandler")]
			get {
				const string __id = "getAppKey.()Ljava/lang/String;";
				// GetString copies the Java string into a managed string and deletes the local
				// reference because of TransferLocalRef.
				return JNIEnv.GetString (_members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null).Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Cached delegate for getAppSecret.
		/// </summary>
		static Delegate cb_getAppSecret;
#pragma warning disable 0169
		static Delegate GetGetAppSecretHandler ()
		{
			if (cb_getAppSecret == null)
				cb_getAppSecret = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetAppSecret);
			return cb_getAppSecret;
		}

		/// <summary>
		/// Returns AppSecret to Java as a newly created Java string.
		/// </summary>
		static IntPtr n_GetAppSecret (IntPtr jnienv, IntPtr native__this)
		{
			global::Meldarex.IO.Braderen.WMStartOptions __this = global::Java.Lang.Object.GetObject<global::Meldarex.IO.Braderen.WMStartOptions> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.NewString (__this.AppSecret);
		}
#pragma warning restore 0169

		/// <summary>
		/// Read-only string value that goes through the same string conversion as AppKey.
		/// </summary>
		public virtual unsafe string AppSecret {
			[global::Android.Runtime.Register ("getAppSecret", "()Ljava/lang/String;", "GetGetAppSecretHandler")]
			get {
				const string __id = "getAppSecret.()Ljava/lang/String;";
				return JNIEnv.GetString (_members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null).Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Cached delegate for the Java getApplicationType callback.
		/// </summary>
		static Delegate cb_getApplicationType;
#pragma warning disable 0169
		static Delegate GetGetApplicationTypeHandler ()
		{
			if (cb_getApplicationType == null)
				cb_getApplicationType = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetApplicationType);
			return cb_getApplicationType;
		}

		/// <summary>
		/// Hands the managed ApplicationType value back to Java as a local reference.
		/// </summary>
		static IntPtr n_GetApplicationType (IntPtr jnienv, IntPtr native__this)
		{
			global::Meldarex.IO.Braderen.WMStartOptions __this = global::Java.Lang.Object.GetObject<global::Meldarex.IO.Braderen.WMStartOptions> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.ApplicationType);
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached delegate for setApplicationType. The field name encodes the Java parameter type.
		/// </summary>
		static Delegate cb_setApplicationType_Labbi_io_braderen_MELDAREXFlags_;
#pragma warning disable 0169
		static Delegate GetSetApplicationType_Labbi_io_braderen_MELDAREXFlags_Handler ()
		{
			if (cb_setApplicationType_Labbi_io_braderen_MELDAREXFlags_ == null)
				cb_setApplicationType_Labbi_io_braderen_MELDAREXFlags_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetApplicationType_Labbi_io_braderen_MELDAREXFlags_);
			return cb_setApplicationType_Labbi_io_braderen_MELDAREXFlags_;
		}

		/// <summary>
		/// The argument is wrapped with DoNotTransfer because the reference belongs to the Java
		/// caller, and it is then passed to the managed setter, which may be overridden.
		/// </summary>
		static void n_SetApplicationType_Labbi_io_braderen_MELDAREXFlags_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Meldarex.IO.Braderen.WMStartOptions __this = global::Java.Lang.Object.GetObject<global::Meldarex.IO.Braderen.WMStartOptions> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Meldarex.IO.Braderen.MELDAREXFlags p0 = global::Java.Lang.Object.GetObject<global::Meldarex.IO.Braderen.MELDAREXFlags> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.ApplicationType = p0;
		}
#pragma warning restore 0169

		/// <summary>
		/// Read and write access to the flags object, through Java getApplicationType and
		/// setApplicationType.
		/// </summary>
		public virtual unsafe global::Meldarex.IO.Braderen.MELDAREXFlags ApplicationType {
			[global::Android.Runtime.Register ("getApplicationType", "()Labbi/io/braderen/MELDAREXFlags;", "GetGetApplicationTypeHandler")]
			get {
				const string __id = "getApplicationType.()Labbi/io/braderen/MELDAREXFlags;";
				// Returns null when the Java getter returns a null reference.
				return global::Java.Lang.Object.GetObject<global::Meldarex.IO.Braderen.MELDAREXFlags> (_members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null).Handle, JniHandleOwnership.TransferLocalRef);
			}

			[global::Android.Runtime.Register ("setApplicationType", "(Labbi/io/braderen/MELDAREXFlags;)V", "GetSetApplicationType_Labbi_io_braderen_MELDAREXFlags_Handler")]
			set {
				const string __id = "setApplicationType.(Labbi/io/braderen/MELDAREXFlags;)V";
				// One argument slot, which carries the flags object's handle.
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// Assigning null passes a null JNI reference to Java.
				__args [0] = new JniArgumentValue ((value == null) ? IntPtr.Zero : ((global::Java.Lang.Object) value).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			}
		}

		/// <summary>
		/// Cached delegate for getAutomationEnabled.
		/// </summary>
		static Delegate cb_getAutomationEnabled;
#pragma warning disable 0169
		static Delegate GetGetAutomationEnabledHandler ()
		{
			if (cb_getAutomationEnabled == null)
				cb_getAutomationEnabled = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetAutomationEnabled);
			return cb_getAutomationEnabled;
		}

		static IntPtr n_GetAutomationEnabled (IntPtr jnienv, IntPtr native__this)
		{
			global::Meldarex.IO.Braderen.WMStartOptions __this = global::Java.Lang.Object.GetObject<global::Meldarex.IO.Braderen.WMStartOptions> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Returns the boxed Boolean to Java as a local reference.
			return JNIEnv.ToLocalJniHandle (__this.AutomationEnabled);
		}
#pragma warning restore 0169

		/// <summary>
		/// A java.lang.Boolean object, not a bool, so the value can be null. Writes go through
		/// SetAutomationEnabled, which takes a primitive bool.
		/// </summary>
		public virtual unsafe global::Java.Lang.Boolean AutomationEnabled {
			[global::Android.Runtime.Register ("getAutomationEnabled", "()Ljava/lang/Boolean;", "GetGetAutomationEnabledHandler")]
			get {
				const string __id = "getAutomationEnabled.()Ljava/lang/Boolean;";
				return global::Java.Lang.Object.GetObject<global::Java.Lang.Boolean> (_members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null).Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Cached delegate for the Java getCampaignInfoListener callback.
		/// </summary>
		static Delegate cb_getCampaignInfoListener;
#pragma warning disable 0169
		static Delegate GetGetCampaignInfoListenerHandler ()
		{
			if (cb_getCampaignInfoListener == null)
				cb_getCampaignInfoListener = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetCampaignInfoListener);
			return cb_getCampaignInfoListener;
		}

		/// <summary>
		/// Returns the managed listener to Java as a local reference.
		/// </summary>
		static IntPtr n_GetCampaignInfoListener (IntPtr jnienv, IntPtr native__this)
		{
			global::Meldarex.IO.Braderen.WMStartOptions __this = global::Java.Lang.Object.GetObject<global::Meldarex.IO.Braderen.WMStartOptions> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.CampaignInfoListener);
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached delegate for setCampaignInfoListener.
		/// </summary>
		static Delegate cb_setCampaignInfoListener_Labbi_io_braderen_MELDAREX_WMCampaignInfoListener_;
#pragma warning disable 0169
		static Delegate GetSetCampaignInfoListener_Labbi_io_braderen_MELDAREX_WMCampaignInfoListener_Handler ()
		{
			if (cb_setCampaignInfoListener_Labbi_io_braderen_MELDAREX_WMCampaignInfoListener_ == null)
				cb_setCampaignInfoListener_Labbi_io_braderen_MELDAREX_WMCampaignInfoListener_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetCampaignInfoListener_Labbi_io_braderen_MELDAREX_WMCampaignInfoListener_);
			return cb_setCampaignInfoListener_Labbi_io_braderen_MELDAREX_WMCampaignInfoListener_;
		}

		/// <summary>
		/// Wraps the Java listener reference without taking it over and assigns it through the
		/// managed setter.
		/// </summary>
		static void n_SetCampaignInfoListener_Labbi_io_braderen_MELDAREX_WMCampaignInfoListener_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Meldarex.IO.Braderen.WMStartOptions __this = global::Java.Lang.Object.GetObject<global::Meldarex.IO.Braderen.WMStartOptions> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Meldarex.IO.Braderen.MELDAREX.IWMCampaignInfoListener p0 = global::Java.Lang.Object.GetObject<global::Meldarex.IO.Braderen.MELDAREX.IWMCampaignInfoListener> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.CampaignInfoListener = p0;
		}
#pragma warning restore 0169

		/// <summary>
		/// The single Java listener slot. Setting this property directly replaces whatever
		/// implementor the two events below installed.
		/// </summary>
		public virtual unsafe global::Meldarex.IO.Braderen.MELDAREX.IWMCampaignInfoListener CampaignInfoListener {
			[global::Android.Runtime.Register ("getCampaignInfoListener", "()Labbi/io/braderen/MELDAREX$WMCampaignInfoListener;", "GetGetCampaignInfoListenerHandler")]
			get {
				const string __id = "getCampaignInfoListener.()Labbi/io/braderen/MELDAREX$WMCampaignInfoListener;";
				// The Java type is a nested interface, which is why the signature uses the $
				// separator.
				return global::Java.Lang.Object.GetObject<global::Meldarex.IO.Braderen.MELDAREX.IWMCampaignInfoListener> (_members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null).Handle, JniHandleOwnership.TransferLocalRef);
			}
			[global::Android.Runtime.Register ("setCampaignInfoListener", "(Labbi/io/braderen/MELDAREX$WMCampaignInfoListener;)V", "GetSetCampaignInfoListener_Labbi_io_braderen_MELDAREX_WMCampaignInfoListener_Handler")]
			set {
				const string __id = "setCampaignInfoListener.(Labbi/io/braderen/MELDAREX$WMCampaignInfoListener;)V";
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// Setting null clears the listener on the Java side.
				__args [0] = new JniArgumentValue ((value == null) ? IntPtr.Zero : ((global::Java.Lang.Object) value).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			}
		}

		/// <summary>
		/// Weak reference to the implementor that carries the event handlers. Both events share it,
		/// so they are served by one Java listener object.
		/// </summary>
		WeakReference weak_implementor___SetCampaignInfoListener;

		/// <summary>
		/// Factory passed to EventHelper, which calls it when no live implementor is available.
		/// </summary>
		global::Meldarex.IO.Braderen.MELDAREX.IWMCampaignInfoListenerImplementor __CreateIWMCampaignInfoListenerImplementor ()
		{
			return new global::Meldarex.IO.Braderen.MELDAREX.IWMCampaignInfoListenerImplementor (this);
		}

		/// <summary>
		/// Adding a handler reuses the implementor behind the weak reference when one is available.
		/// Otherwise EventHelper creates one with the factory and installs it through the
		/// CampaignInfoListener setter, and then the handler is attached to
		/// OnCampaignDismissedHandler.
		/// </summary>
		public event global::System.EventHandler<global::Meldarex.IO.Braderen.MELDAREX.CampaignDismissedEventArgs> CampaignDismissed {
			add {
				global::Java.Interop.EventHelper.AddEventHandler<global::Meldarex.IO.Braderen.MELDAREX.IWMCampaignInfoListener, global::Meldarex.IO.Braderen.MELDAREX.IWMCampaignInfoListenerImplementor>(
						ref weak_implementor___SetCampaignInfoListener,
						__CreateIWMCampaignInfoListenerImplementor,
						(__v) => CampaignInfoListener = __v,
						__h => __h.OnCampaignDismissedHandler += value);
			}
			// Removing a handler detaches it from the implementor. When __IsEmpty reports that no
			// handlers remain, the Java listener is set to null.
			remove {
				global::Java.Interop.EventHelper.RemoveEventHandler<global::Meldarex.IO.Braderen.MELDAREX.IWMCampaignInfoListener, global::Meldarex.IO.Braderen.MELDAREX.IWMCampaignInfoListenerImplementor>(
						ref weak_implementor___SetCampaignInfoListener,
						global::Meldarex.IO.Braderen.MELDAREX.IWMCampaignInfoListenerImplementor.__IsEmpty,
						(__v) => CampaignInfoListener = null,
						__h => __h.OnCampaignDismissedHandler -= value);
			}
		}

		/// <summary>
		/// Shares its implementor with CampaignDismissed, so adding a handler here does not replace
		/// the listener while that implementor is still available.
		/// </summary>
		public event global::System.EventHandler<global::Meldarex.IO.Braderen.MELDAREX.CampaignPresentedEventArgs> CampaignPresented {
			add {
				global::Java.Interop.EventHelper.AddEventHandler<global::Meldarex.IO.Braderen.MELDAREX.IWMCampaignInfoListener, global::Meldarex.IO.Braderen.MELDAREX.IWMCampaignInfoListenerImplementor>(
						ref weak_implementor___SetCampaignInfoListener,
						__CreateIWMCampaignInfoListenerImplementor,
						(__v) => CampaignInfoListener = __v,
						__h => __h.OnCampaignPresentedHandler += value);
			}
			// Clears the Java listener only when the shared implementor has no handlers left,
			// which includes the handlers of CampaignDismissed.
			remove {
				global::Java.Interop.EventHelper.RemoveEventHandler<global::Meldarex.IO.Braderen.MELDAREX.IWMCampaignInfoListener, global::Meldarex.IO.Braderen.MELDAREX.IWMCampaignInfoListenerImplementor>(
						ref weak_implementor___SetCampaignInfoListener,
						global::Meldarex.IO.Braderen.MELDAREX.IWMCampaignInfoListenerImplementor.__IsEmpty,
						(__v) => CampaignInfoListener = null,
						__h => __h.OnCampaignPresentedHandler -= value);
			}
		}

		/// <summary>
		/// Cached delegate for getEventFilters.
		/// </summary>
		static Delegate cb_getEventFilters;
#pragma warning disable 0169
		static Delegate GetGetEventFiltersHandler ()
		{
			if (cb_getEventFilters == null)
				cb_getEventFilters = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetEventFilters);
			return cb_getEventFilters;
		}

		static IntPtr n_GetEventFilters (IntPtr jnienv, IntPtr native__this)
		{
			global::Meldarex.IO.Braderen.WMStartOptions __this = global::Java.Lang.Object.GetObject<global::Meldarex.IO.Braderen.WMStartOptions> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// JavaList converts the managed list into a Java list and returns a local reference to
			// it.
			return global::Android.Runtime.JavaList<string>.ToLocalJniHandle (__this.EventFilters);
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached delegate for setEventFilters.
		/// </summary>
		static Delegate cb_setEventFilters_Ljava_util_List_;
#pragma warning disable 0169
		static Delegate GetSetEventFilters_Ljava_util_List_Handler ()
		{
			if (cb_setEventFilters_Ljava_util_List_ == null)
				cb_setEventFilters_Ljava_util_List_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetEventFilters_Ljava_util_List_);
			return cb_setEventFilters_Ljava_util_List_;
		}

		static void n_SetEventFilters_Ljava_util_List_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Meldarex.IO.Braderen.WMStartOptions __this = global::Java.Lang.Object.GetObject<global::Meldarex.IO.Braderen.WMStartOptions> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Wraps the incoming java.util.List as an IList of strings without taking over the
			// caller's reference.
			global::System.Collections.Generic.IList<string> p0 = global::Android.Runtime.JavaList<string>.FromJniHandle (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.EventFilters = p0;
		}
#pragma warning restore 0169

		/// <summary>
		/// A list of strings carried as java.util.List in both directions.
		/// </summary>
		public virtual unsafe global::System.Collections.Generic.IList<string> EventFilters {
			[global::Android.Runtime.Register ("getEventFilters", "()Ljava/util/List;", "GetGetEventFiltersHandler")]
			get {
				const string __id = "getEventFilters.()Ljava/util/List;";
				// The result is a JavaList wrapper around the list that the Java getter returns.
				return global::Android.Runtime.JavaList<string>.FromJniHandle (_members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null).Handle, JniHandleOwnership.TransferLocalRef);
			}

			[global::Android.Runtime.Register ("setEventFilters", "(Ljava/util/List;)V", "GetSetEventFilters_Ljava_util_List_Handler")]
			set {
				const string __id = "setEventFilters.(Ljava/util/List;)V";
				// Converts the managed list to a Java list reference. The reference is deleted
				// after the call, even if the call throws.
				IntPtr native_value = global::Android.Runtime.JavaList<string>.ToLocalJniHandle (value);
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue (native_value);
					_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
				} finally {
					global::Android.Runtime.JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		/// <summary>
		/// Cached delegate for getLanguage.
		/// </summary>
		static Delegate cb_getLanguage;
#pragma warning disable 0169
		static Delegate GetGetLanguageHandler ()
		{
			if (cb_getLanguage == null)
				cb_getLanguage = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetLanguage);
			return cb_getLanguage;
		}

		/// <summary>
		/// Returns the managed Language value to Java as a new Java string.
		/// </summary>
		static IntPtr n_GetLanguage (IntPtr jnienv, IntPtr native__this)
		{
			global::Meldarex.IO.Braderen.WMStartOptions __this = global::Java.Lang.Object.GetObject<global::Meldarex.IO.Braderen.WMStartOptions> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.NewString (__this.Language);
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached delegate for setLanguage.
		/// </summary>
		static Delegate cb_setLanguage_Ljava_lang_String_;
#pragma warning disable 0169
		static Delegate GetSetLanguage_Ljava_lang_String_Handler ()
		{
			if (cb_setLanguage_Ljava_lang_String_ == null)
				cb_setLanguage_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetLanguage_Ljava_lang_String_);
			return cb_setLanguage_Ljava_lang_String_;
		}

		/// <summary>
		/// Copies the Java string argument into a managed string without deleting the caller's
		/// reference.
		/// </summary>
		static void n_SetLanguage_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Meldarex.IO.Braderen.WMStartOptions __this = global::Java.Lang.Object.GetObject<global::Meldarex.IO.Braderen.WMStartOptions> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			string p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.Language = p0;
		}
#pragma warning restore 0169

		/// <summary>
		/// Plain string property that crosses JNI as java.lang.String in both directions.
		/// </summary>
		public virtual unsafe string Language {
			[global::Android.Runtime.Register ("getLanguage", "()Ljava/lang/String;", "GetGetLanguageHandler")]
			get {
				const string __id = "getLanguage.()Ljava/lang/String;";
				return JNIEnv.GetString (_members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null).Handle, JniHandleOwnership.TransferLocalRef);
			}

			[global::Android.Runtime.Register ("setLanguage", "(Ljava/lang/String;)V", "GetSetLanguage_Ljava_lang_String_Handler")]
			set {
				const string __id = "setLanguage.(Ljava/lang/String;)V";
				// The new local string reference lives only for this call. The finally block
				// deletes it.
				IntPtr native_value = JNIEnv.NewString (value);
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue (native_value);
					_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		/// <summary>
		/// Cached delegate for getProxyGatewayURL.
		/// </summary>
		static Delegate cb_getProxyGatewayURL;
#pragma warning disable 0169
		static Delegate GetGetProxyGatewayURLHandler ()
		{
			if (cb_getProxyGatewayURL == null)
				cb_getProxyGatewayURL = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetProxyGatewayURL);
			return cb_getProxyGatewayURL;
		}

		/// <summary>
		/// Returns the proxy gateway string to Java.
		/// </summary>
		static IntPtr n_GetProxyGatewayURL (IntPtr jnienv, IntPtr native__this)
		{
			global::Meldarex.IO.Braderen.WMStartOptions __this = global::Java.Lang.Object.GetObject<global::Meldarex.IO.Braderen.WMStartOptions> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.NewString (__this.ProxyGatewayURL);
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached delegate for setProxyGatewayURL.
		/// </summary>
		static Delegate cb_setProxyGatewayURL_Ljava_lang_String_;
#pragma warning disable 0169
		static Delegate GetSetProxyGatewayURL_Ljava_lang_String_Handler ()
		{
			if (cb_setProxyGatewayURL_Ljava_lang_String_ == null)
				cb_setProxyGatewayURL_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetProxyGatewayURL_Ljava_lang_String_);
			return cb_setProxyGatewayURL_Ljava_lang_String_;
		}

		/// <summary>
		/// Copies the Java string and assigns it through the managed setter.
		/// </summary>
		static void n_SetProxyGatewayURL_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Meldarex.IO.Braderen.WMStartOptions __this = global::Java.Lang.Object.GetObject<global::Meldarex.IO.Braderen.WMStartOptions> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			string p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.ProxyGatewayURL = p0;
		}
#pragma warning restore 0169

		/// <summary>
		/// String property that reads and writes through Java getProxyGatewayURL and
		/// setProxyGatewayURL.
		/// </summary>
		public virtual unsafe string ProxyGatewayURL {
			[global::Android.Runtime.Register ("getProxyGatewayURL", "()Ljava/lang/String;", "GetGetProxyGatewayURLHandler")]
			get {
				const string __id = "getProxyGatewayURL.()Ljava/lang/String;";
				return JNIEnv.GetString (_members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null).Handle, JniHandleOwnership.TransferLocalRef);
			}
			[global::Android.Runtime.Register ("setProxyGatewayURL", "(Ljava/lang/String;)V", "GetSetProxyGatewayURL_Ljava_lang_String_Handler")]
			set {
				const string __id = "setProxyGatewayURL.(Ljava/lang/String;)V";
				// Converts the value to a local Java string, which is released after the call.
				IntPtr native_value = JNIEnv.NewString (value);
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue (native_value);
					_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		/// <summary>
		/// Cached delegate for getSelfHostedURL.
		/// </summary>
		static Delegate cb_getSelfHostedURL;
#pragma warning disable 0169
		static Delegate GetGetSelfHostedURLHandler ()
		{
			if (cb_getSelfHostedURL == null)
				cb_getSelfHostedURL = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetSelfHostedURL);
			return cb_getSelfHostedURL;
		}

		/// <summary>
		/// Returns SelfHostedURL to Java as a new Java string.
		/// </summary>
		static IntPtr n_GetSelfHostedURL (IntPtr jnienv, IntPtr native__this)
		{
			global::Meldarex.IO.Braderen.WMStartOptions __this = global::Java.Lang.Object.GetObject<global::Meldarex.IO.Braderen.WMStartOptions> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.NewString (__this.SelfHostedURL);
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached delegate for setSelfHostedURL.
		/// </summary>
		static Delegate cb_setSelfHostedURL_Ljava_lang_String_;
#pragma warning disable 0169
		static Delegate GetSetSelfHostedURL_Ljava_lang_String_Handler ()
		{
			if (cb_setSelfHostedURL_Ljava_lang_String_ == null)
				cb_setSelfHostedURL_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetSelfHostedURL_Ljava_lang_String_);
			return cb_setSelfHostedURL_Ljava_lang_String_;
		}

		/// <summary>
		/// Copies the Java argument without taking over its reference, then sets the property.
		/// </summary>
		static void n_SetSelfHostedURL_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Meldarex.IO.Braderen.WMStartOptions __this = global::Java.Lang.Object.GetObject<global::Meldarex.IO.Braderen.WMStartOptions> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			string p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.SelfHostedURL = p0;
		}
#pragma warning restore 0169

		/// <summary>
		/// String property with the same conversion rules as ProxyGatewayURL.
		/// </summary>
		public virtual unsafe string SelfHostedURL {
			[global::Android.Runtime.Register ("getSelfHostedURL", "()Ljava/lang/String;", "GetGetSelfHostedURLHandler")]
			get {
				const string __id = "getSelfHostedURL.()Ljava/lang/String;";
				return JNIEnv.GetString (_members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null).Handle, JniHandleOwnership.TransferLocalRef);
			}
			[global::Android.Runtime.Register ("setSelfHostedURL", "(Ljava/lang/String;)V", "GetSetSelfHostedURL_Ljava_lang_String_Handler")]
			set {
				const string __id = "setSelfHostedURL.(Ljava/lang/String;)V";
				// Creates a local string reference for the call and deletes it in the finally
				// block.
				IntPtr native_value = JNIEnv.NewString (value);
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue (native_value);
					_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		/// <summary>
		/// Cached delegate for getSessionTimeout.
		/// </summary>
		static Delegate cb_getSessionTimeout;
#pragma warning disable 0169
		static Delegate GetGetSessionTimeoutHandler ()
		{
			if (cb_getSessionTimeout == null)
				cb_getSessionTimeout = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetSessionTimeout);
			return cb_getSessionTimeout;
		}

		static IntPtr n_GetSessionTimeout (IntPtr jnienv, IntPtr native__this)
		{
			global::Meldarex.IO.Braderen.WMStartOptions __this = global::Java.Lang.Object.GetObject<global::Meldarex.IO.Braderen.WMStartOptions> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Returns the boxed Long to Java as a local reference.
			return JNIEnv.ToLocalJniHandle (__this.SessionTimeout);
		}
#pragma warning restore 0169

		/// <summary>
		/// Read as a java.lang.Long object, which may be null. Writes go through SetSessionTimeout,
		/// which takes a primitive long.
		/// </summary>
		public virtual unsafe global::Java.Lang.Long SessionTimeout {
			[global::Android.Runtime.Register ("getSessionTimeout", "()Ljava/lang/Long;", "GetGetSessionTimeoutHandler")]
			get {
				const string __id = "getSessionTimeout.()Ljava/lang/Long;";
				return global::Java.Lang.Object.GetObject<global::Java.Lang.Long> (_members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null).Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Cached delegate for getUserId.
		/// </summary>
		static Delegate cb_getUserId;
#pragma warning disable 0169
		static Delegate GetGetUserIdHandler ()
		{
			if (cb_getUserId == null)
				cb_getUserId = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetUserId);
			return cb_getUserId;
		}

		/// <summary>
		/// Returns the managed UserId to Java as a new Java string.
		/// </summary>
		static IntPtr n_GetUserId (IntPtr jnienv, IntPtr native__this)
		{
			global::Meldarex.IO.Braderen.WMStartOptions __this = global::Java.Lang.Object.GetObject<global::Meldarex.IO.Braderen.WMStartOptions> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.NewString (__this.UserId);
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached delegate for setUserId.
		/// </summary>
		static Delegate cb_setUserId_Ljava_lang_String_;
#pragma warning disable 0169
		static Delegate GetSetUserId_Ljava_lang_String_Handler ()
		{
			if (cb_setUserId_Ljava_lang_String_ == null)
				cb_setUserId_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetUserId_Ljava_lang_String_);
			return cb_setUserId_Ljava_lang_String_;
		}

		/// <summary>
		/// Copies the Java string argument and assigns it through the managed setter.
		/// </summary>
		static void n_SetUserId_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Meldarex.IO.Braderen.WMStartOptions __this = global::Java.Lang.Object.GetObject<global::Meldarex.IO.Braderen.WMStartOptions> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			string p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.UserId = p0;
		}
#pragma warning restore 0169

		/// <summary>
		/// String property that reads and writes through Java getUserId and setUserId.
		/// </summary>
		public virtual unsafe string UserId {
			[global::Android.Runtime.Register ("getUserId", "()Ljava/lang/String;", "GetGetUserIdHandler")]
			get {
				const string __id = "getUserId.()Ljava/lang/String;";
				return JNIEnv.GetString (_members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null).Handle, JniHandleOwnership.TransferLocalRef);
			}
			[global::Android.Runtime.Register ("setUserId", "(Ljava/lang/String;)V", "GetSetUserId_Ljava_lang_String_Handler")]
			set {
				const string __id = "setUserId.(Ljava/lang/String;)V";
				// The local string reference is freed after the Java call, even if the call
				// throws.
				IntPtr native_value = JNIEnv.NewString (value);
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue (native_value);
					_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		/// <summary>
		/// Cached delegate for isPowerModeEnabled.
		/// </summary>
		static Delegate cb_isPowerModeEnabled;
#pragma warning disable 0169
		static Delegate GetIsPowerModeEnabledHandler ()
		{
			if (cb_isPowerModeEnabled == null)
				cb_isPowerModeEnabled = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_IsPowerModeEnabled);
			return cb_isPowerModeEnabled;
		}

		/// <summary>
		/// Calls the managed method, which may be overridden, and returns its Boolean as a local
		/// reference.
		/// </summary>
		static IntPtr n_IsPowerModeEnabled (IntPtr jnienv, IntPtr native__this)
		{
			global::Meldarex.IO.Braderen.WMStartOptions __this = global::Java.Lang.Object.GetObject<global::Meldarex.IO.Braderen.WMStartOptions> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.IsPowerModeEnabled ());
		}
#pragma warning restore 0169

		/// <summary>
		/// Returns a java.lang.Boolean object rather than a bool, so the result can be null.
		/// </summary>
		[global::Android.Runtime.Register ("isPowerModeEnabled", "()Ljava/lang/Boolean;", "GetIsPowerModeEnabledHandler")]
		public virtual unsafe global::Java.Lang.Boolean IsPowerModeEnabled ()
		{
			const string __id = "isPowerModeEnabled.()Ljava/lang/Boolean;";
			return global::Java.Lang.Object.GetObject<global::Java.Lang.Boolean> (_members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null).Handle, JniHandleOwnership.TransferLocalRef);
		}

		/// <summary>
		/// Cached delegate for setAcceptSelfSignedCertificate. Its delegate type takes the flag as
		/// a plain bool.
		/// </summary>
		static Delegate cb_setAcceptSelfSignedCertificate_Z;
#pragma warning disable 0169
		static Delegate GetSetAcceptSelfSignedCertificate_ZHandler ()
		{
			if (cb_setAcceptSelfSignedCertificate_Z == null)
				cb_setAcceptSelfSignedCertificate_Z = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, bool>) n_SetAcceptSelfSignedCertificate_Z);
			return cb_setAcceptSelfSignedCertificate_Z;
		}

		/// <summary>
		/// The primitive flag arrives as a bool, so no object lookup is needed for the argument.
		/// </summary>
		static void n_SetAcceptSelfSignedCertificate_Z (IntPtr jnienv, IntPtr native__this, bool p0)
		{
			global::Meldarex.IO.Braderen.WMStartOptions __this = global::Java.Lang.Object.GetObject<global::Meldarex.IO.Braderen.WMStartOptions> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.SetAcceptSelfSignedCertificate (p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// The signature (Z)V means one primitive boolean parameter and a void return.
		/// </summary>
		[global::Android.Runtime.Register ("setAcceptSelfSignedCertificate", "(Z)V", "GetSetAcceptSelfSignedCertificate_ZHandler")]
		public virtual unsafe void SetAcceptSelfSignedCertificate (bool p0)
		{
			const string __id = "setAcceptSelfSignedCertificate.(Z)V";
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			// The bool is placed directly in the argument slot, so no JNI reference is created or
			// freed.
			__args [0] = new JniArgumentValue (p0);
			_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
		}

		/// <summary>
		/// Cached delegate for setAutomationEnabled(boolean).
		/// </summary>
		static Delegate cb_setAutomationEnabled_Z;
#pragma warning disable 0169
		static Delegate GetSetAutomationEnabled_ZHandler ()
		{
			if (cb_setAutomationEnabled_Z == null)
				cb_setAutomationEnabled_Z = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, bool>) n_SetAutomationEnabled_Z);
			return cb_setAutomationEnabled_Z;
		}

		/// <summary>
		/// Forwards the primitive flag from Java to the managed method.
		/// </summary>
		static void n_SetAutomationEnabled_Z (IntPtr jnienv, IntPtr native__this, bool p0)
		{
			global::Meldarex.IO.Braderen.WMStartOptions __this = global::Java.Lang.Object.GetObject<global::Meldarex.IO.Braderen.WMStartOptions> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.SetAutomationEnabled (p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// Primitive counterpart for writing the value that the AutomationEnabled property reads as
		/// a Boolean object.
		/// </summary>
		[global::Android.Runtime.Register ("setAutomationEnabled", "(Z)V", "GetSetAutomationEnabled_ZHandler")]
		public virtual unsafe void SetAutomationEnabled (bool p0)
		{
			const string __id = "setAutomationEnabled.(Z)V";
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (p0);
			_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
		}

		/// <summary>
		/// Cached delegate for setPowerModeEnabled.
		/// </summary>
		static Delegate cb_setPowerModeEnabled_Z;
#pragma warning disable 0169
		static Delegate GetSetPowerModeEnabled_ZHandler ()
		{
			if (cb_setPowerModeEnabled_Z == null)
				cb_setPowerModeEnabled_Z = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, bool>) n_SetPowerModeEnabled_Z);
			return cb_setPowerModeEnabled_Z;
		}

		/// <summary>
		/// Forwards the primitive flag from Java to the managed method.
		/// </summary>
		static void n_SetPowerModeEnabled_Z (IntPtr jnienv, IntPtr native__this, bool p0)
		{
			global::Meldarex.IO.Braderen.WMStartOptions __this = global::Java.Lang.Object.GetObject<global::Meldarex.IO.Braderen.WMStartOptions> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.SetPowerModeEnabled (p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// Primitive setter paired with IsPowerModeEnabled, which reads back a Boolean object.
		/// </summary>
		[global::Android.Runtime.Register ("setPowerModeEnabled", "(Z)V", "GetSetPowerModeEnabled_ZHandler")]
		public virtual unsafe void SetPowerModeEnabled (bool p0)
		{
			const string __id = "setPowerModeEnabled.(Z)V";
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (p0);
			_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
		}

		/// <summary>
		/// Cached delegate for setSessionTimeout. J is the JNI code for a long parameter.
		/// </summary>
		static Delegate cb_setSessionTimeout_J;
#pragma warning disable 0169
		static Delegate GetSetSessionTimeout_JHandler ()
		{
			if (cb_setSessionTimeout_J == null)
				cb_setSessionTimeout_J = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, long>) n_SetSessionTimeout_J);
			return cb_setSessionTimeout_J;
		}

		/// <summary>
		/// The long arrives by value from Java and is forwarded unchanged.
		/// </summary>
		static void n_SetSessionTimeout_J (IntPtr jnienv, IntPtr native__this, long p0)
		{
			global::Meldarex.IO.Braderen.WMStartOptions __this = global::Java.Lang.Object.GetObject<global::Meldarex.IO.Braderen.WMStartOptions> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.SetSessionTimeout (p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// Takes a primitive long, while the SessionTimeout property reads the value back as a
		/// nullable Long object.
		/// </summary>
		[global::Android.Runtime.Register ("setSessionTimeout", "(J)V", "GetSetSessionTimeout_JHandler")]
		public virtual unsafe void SetSessionTimeout (long p0)
		{
			const string __id = "setSessionTimeout.(J)V";
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (p0);
			_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
		}

		/// <summary>
		/// Cached delegate for shouldAcceptSelfSignedCertificate, which returns a primitive
		/// boolean.
		/// </summary>
		static Delegate cb_shouldAcceptSelfSignedCertificate;
#pragma warning disable 0169
		static Delegate GetShouldAcceptSelfSignedCertificateHandler ()
		{
			if (cb_shouldAcceptSelfSignedCertificate == null)
				cb_shouldAcceptSelfSignedCertificate = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool>) n_ShouldAcceptSelfSignedCertificate);
			return cb_shouldAcceptSelfSignedCertificate;
		}

		/// <summary>
		/// Returns the managed result directly as a bool, so no local reference is created.
		/// </summary>
		static bool n_ShouldAcceptSelfSignedCertificate (IntPtr jnienv, IntPtr native__this)
		{
			global::Meldarex.IO.Braderen.WMStartOptions __this = global::Java.Lang.Object.GetObject<global::Meldarex.IO.Braderen.WMStartOptions> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.ShouldAcceptSelfSignedCertificate ();
		}
#pragma warning restore 0169

		/// <summary>
		/// Reads the flag as a primitive boolean, the ()Z signature, so unlike the Boolean getters
		/// above it cannot be null.
		/// </summary>
		[global::Android.Runtime.Register ("shouldAcceptSelfSignedCertificate", "()Z", "GetShouldAcceptSelfSignedCertificateHandler")]
		public virtual unsafe bool ShouldAcceptSelfSignedCertificate ()
		{
			const string __id = "shouldAcceptSelfSignedCertificate.()Z";
			return _members.InstanceMethods.InvokeVirtualBooleanMethod (__id, this, null);
		}

	}
}
