/*
 * Binds the Java class registered under the JNI name
 * "meldarex/io/braderen/jsbridge/WMJsBridgeInterface" to a managed peer, so .NET code can create
 * it around a WebView and call its methods. Calls go in both directions. Each public virtual
 * method packs its argument into a JniArgumentValue and invokes the Java method through the shared
 * static _members table. Each static n_ method is the entry point Java calls on a managed
 * subclass; it rebuilds the managed peer and arguments, then calls the matching virtual method.
 * The Get...Handler method named in each Register attribute lazily builds and caches the delegate
 * for that entry point.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Meldarex.IO.Braderen.Jsbridge {
	// Metadata.xml XPath class reference: path="/api/package[@name='meldarex.io.braderen.jsbridge']/class[@name='WMJsBridgeInterface']"
	[global::Android.Runtime.Register ("meldarex/io/braderen/jsbridge/WMJsBridgeInterface", DoNotGenerateAcw=true)]
	public partial class WMJsBridgeInterface : global::Java.Lang.Object {
		/// <summary>
		/// Raw JNI handle of the Java class, read through _members. It is only valid once the
		/// static _members field has been initialised.
		/// </summary>
		internal static IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// Returning the shared _members lets the Java.Lang.Object base resolve method IDs against
		/// this Java class instead of java.lang.Object.
		/// </summary>
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// Class handle paired with ThresholdType below. Both come from _members, so they always
		/// describe this binding's own Java class and managed type.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		/// <summary>
		/// The managed type that _members was built for. The InstanceMethods invokers compare the
		/// runtime type of the instance against it to choose between virtual and non-virtual Java
		/// dispatch.
		/// </summary>
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Wraps a Java object that already exists. The transfer argument says whether this peer
		/// takes over the incoming reference or leaves it to the caller.
		/// </summary>
		protected WMJsBridgeInterface (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='meldarex.io.braderen.jsbridge']/class[@name='WMJsBridgeInterface']/constructor[@name='WMJsBridgeInterface' and count(parameter)=1 and parameter[1][@type='android.webkit.WebView']]"
		[Register (".ctor", "(Landroid/webkit/WebView;)V", "")]
		public unsafe WMJsBridgeInterface (global::Android.Webkit.WebView? p0)
			: base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A non-zero handle here means the Java object already exists and is being given a
			// managed peer, so creating a second Java instance is skipped.
			if (((global::Java.Lang.Object) this).Handle != IntPtr.Zero)
				return;

			// JNI constructor signature: one android.webkit.WebView argument, void return.
			const string __id = "(Landroid/webkit/WebView;)V";
			// One slot on the stack for the single WebView argument. It lives only for this call,
			// so no heap allocation or cleanup is needed.
			var __args = stackalloc JniArgumentValue [1];
			// A null WebView is passed to Java as a null reference (IntPtr.Zero) rather than
			// dereferenced.
			__args [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			// Passes GetType() rather than this binding's type, so a managed subclass gets a Java
			// instance matching its own type. For such subclasses the Java constructor body runs
			// later, in FinishCreateInstance.
			var __r = _members.InstanceMethods.StartCreateInstance (__id, GetType (), __args);
			// The handle must be attached before FinishCreateInstance, so that callbacks made by
			// the Java constructor into overridden methods can find this managed peer.
			// TransferLocalRef hands the local reference to the peer to manage.
			SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
			// Completes construction using the same signature and arguments that were passed to
			// StartCreateInstance.
			_members.InstanceMethods.FinishCreateInstance (__id, this, __args);
		}

#pragma warning disable 0169
		/// <summary>
		/// Cached delegate for the Java-to-managed entry point of getElementListenersCount. It
		/// stays null until the handler getter first runs.
		/// </summary>
		static Delegate? cb_getElementListenersCount_Ljava_lang_String_;
		/// <summary>
		/// Named as the connector in the Register attribute on GetElementListenersCount. It is
		/// called when native methods are registered for a managed subclass, and builds the
		/// delegate on first use only.
		/// </summary>
		static Delegate GetGetElementListenersCount_Ljava_lang_String_Handler ()
		{
			if (cb_getElementListenersCount_Ljava_lang_String_ is null)
				cb_getElementListenersCount_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, int>) n_GetElementListenersCount_Ljava_lang_String_);
			return cb_getElementListenersCount_Ljava_lang_String_;
		}

		/// <summary>
		/// Java calls this when a managed subclass overrides GetElementListenersCount. The int
		/// result goes back to Java unchanged.
		/// </summary>
		static int n_GetElementListenersCount_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			// Looks up the managed peer of the Java receiver. DoNotTransfer leaves ownership of
			// the incoming reference with the JNI caller.
			var __this = global::Java.Lang.Object.GetObject<Meldarex.IO.Braderen.Jsbridge.WMJsBridgeInterface> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// Copies the Java string into a .NET string. The reference still belongs to the
			// caller, so it is not freed here.
			var p0 = Android.Runtime.JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer)!;
			// Dispatches through the virtual method, so a subclass override supplies the count
			// that Java receives.
			int __ret = __this.GetElementListenersCount (p0);
			// Returns the overriding method's count to Java as the int result of
			// getElementListenersCount.
			return __ret;
		}

#pragma warning restore 0169
		// Metadata.xml XPath method reference: path="/api/package[@name='meldarex.io.braderen.jsbridge']/class[@name='WMJsBridgeInterface']/method[@name='getElementListenersCount' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("getElementListenersCount", "(Ljava/lang/String;)I", "GetGetElementListenersCount_Ljava_lang_String_Handler")]
		public virtual unsafe int GetElementListenersCount (string? p0)
		{
			// NewString creates a new JNI local reference, which this method owns and must release
			// in the finally block.
			IntPtr native_p0 = Android.Runtime.JNIEnv.NewString (p0);
			// The try block ensures the local reference is released even if the Java call throws.
			try {
				// The id joins the Java method name and its JNI signature; _members uses it to
				// look up the method on this class.
				const string __id = "getElementListenersCount.(Ljava/lang/String;)I";
				var __args = stackalloc JniArgumentValue [1];
				// The one argument is the Java string made just above; the slot only borrows the
				// reference.
				__args [0] = new JniArgumentValue (native_p0);
				// If this object's runtime type matches ThresholdType the call is virtual;
				// otherwise it is non-virtual, so a managed override calling base reaches the Java
				// code instead of looping back into itself.
				int __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, __args);
				return __rm;
			} finally {
				// Releasing the local reference keeps repeated calls from filling the thread's
				// local reference table.
				Android.Runtime.JNIEnv.DeleteLocalRef (native_p0);
			}
		}

#pragma warning disable 0169
		/// <summary>
		/// Cached delegate for handleMessage. It is created on the first call to the getter below
		/// and reused afterwards.
		/// </summary>
		static Delegate? cb_handleMessage_Lorg_json_JSONObject_;
		/// <summary>
		/// Connector for HandleMessage's Register attribute. It wraps the static n_ entry point in
		/// a JNI-callable delegate.
		/// </summary>
		static Delegate GetHandleMessage_Lorg_json_JSONObject_Handler ()
		{
			if (cb_handleMessage_Lorg_json_JSONObject_ is null)
				cb_handleMessage_Lorg_json_JSONObject_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_HandleMessage_Lorg_json_JSONObject_);
			return cb_handleMessage_Lorg_json_JSONObject_;
		}

		/// <summary>
		/// Entry point Java invokes with a JSONObject argument; it returns nothing to Java.
		/// </summary>
		static void n_HandleMessage_Lorg_json_JSONObject_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			// Same peer lookup as the other entry points; the receiver reference stays owned by
			// the JNI caller.
			var __this = global::Java.Lang.Object.GetObject<Meldarex.IO.Braderen.Jsbridge.WMJsBridgeInterface> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// Wraps the incoming Java JSONObject as its managed Org.Json.JSONObject binding
			// without taking ownership of the reference.
			var p0 = global::Java.Lang.Object.GetObject<global::Org.Json.JSONObject> (native_p0, JniHandleOwnership.DoNotTransfer)!;
			// Routes the message to the virtual method, which a subclass may override.
			__this.HandleMessage (p0);
		}

#pragma warning restore 0169
		// Metadata.xml XPath method reference: path="/api/package[@name='meldarex.io.braderen.jsbridge']/class[@name='WMJsBridgeInterface']/method[@name='handleMessage' and count(parameter)=1 and parameter[1][@type='org.json.JSONObject']]"
		[Register ("handleMessage", "(Lorg/json/JSONObject;)V", "GetHandleMessage_Lorg_json_JSONObject_Handler")]
		public virtual unsafe void HandleMessage (global::Org.Json.JSONObject? p0)
		{
			// The signature takes one org.json.JSONObject and returns void.
			const string __id = "handleMessage.(Lorg/json/JSONObject;)V";
			var __args = stackalloc JniArgumentValue [1];
			// The JSONObject's existing handle is passed directly. Unlike the string wrappers, no
			// new local reference is made, so no try/finally is needed; a null argument becomes a
			// Java null.
			__args [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			// Void virtual invocation, using the same virtual or non-virtual choice described for
			// GetElementListenersCount.
			_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
		}

#pragma warning disable 0169
		/// <summary>
		/// Cached delegate for onAppDataLoaded, shared by all instances.
		/// </summary>
		static Delegate? cb_onAppDataLoaded_Ljava_lang_String_;
		/// <summary>
		/// Connector for OnAppDataLoaded; it creates the delegate once and returns the cached one
		/// after that.
		/// </summary>
		static Delegate GetOnAppDataLoaded_Ljava_lang_String_Handler ()
		{
			if (cb_onAppDataLoaded_Ljava_lang_String_ is null)
				cb_onAppDataLoaded_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_OnAppDataLoaded_Ljava_lang_String_);
			return cb_onAppDataLoaded_Ljava_lang_String_;
		}

		/// <summary>
		/// Java-to-managed entry point for onAppDataLoaded. It converts the Java string argument
		/// before calling the virtual method.
		/// </summary>
		static void n_OnAppDataLoaded_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			var __this = global::Java.Lang.Object.GetObject<Meldarex.IO.Braderen.Jsbridge.WMJsBridgeInterface> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// The string is copied into managed memory, so the managed method never sees the Java
			// reference.
			var p0 = Android.Runtime.JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer)!;
			__this.OnAppDataLoaded (p0);
		}

#pragma warning restore 0169
		// Metadata.xml XPath method reference: path="/api/package[@name='meldarex.io.braderen.jsbridge']/class[@name='WMJsBridgeInterface']/method[@name='onAppDataLoaded' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("onAppDataLoaded", "(Ljava/lang/String;)V", "GetOnAppDataLoaded_Ljava_lang_String_Handler")]
		public virtual unsafe void OnAppDataLoaded (string? p0)
		{
			// Local reference for the string argument, released in the finally block below.
			IntPtr native_p0 = Android.Runtime.JNIEnv.NewString (p0);
			try {
				// Method id for onAppDataLoaded taking a java.lang.String.
				const string __id = "onAppDataLoaded.(Ljava/lang/String;)V";
				var __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_p0);
				// No result is read; any Java exception passes through after the finally block
				// runs.
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				// Freed on every path so the string reference does not outlive this call.
				Android.Runtime.JNIEnv.DeleteLocalRef (native_p0);
			}
		}

#pragma warning disable 0169
		/// <summary>
		/// Cached delegate for the parameterless onBridgeUnloaded callback.
		/// </summary>
		static Delegate? cb_onBridgeUnloaded;
		/// <summary>
		/// Connector for OnBridgeUnloaded. Its delegate type takes only the JNI environment and the
		/// receiver, since the Java method has no parameters.
		/// </summary>
		static Delegate GetOnBridgeUnloadedHandler ()
		{
			if (cb_onBridgeUnloaded is null)
				cb_onBridgeUnloaded = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_OnBridgeUnloaded);
			return cb_onBridgeUnloaded;
		}

		/// <summary>
		/// Java-to-managed entry point for onBridgeUnloaded; only the receiver needs converting.
		/// </summary>
		static void n_OnBridgeUnloaded (IntPtr jnienv, IntPtr native__this)
		{
			var __this = global::Java.Lang.Object.GetObject<Meldarex.IO.Braderen.Jsbridge.WMJsBridgeInterface> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// Calls the virtual method, so the subclass's handling runs.
			__this.OnBridgeUnloaded ();
		}

#pragma warning restore 0169
		// Metadata.xml XPath method reference: path="/api/package[@name='meldarex.io.braderen.jsbridge']/class[@name='WMJsBridgeInterface']/method[@name='onBridgeUnloaded' and count(parameter)=0]"
		[Register ("onBridgeUnloaded", "()V", "GetOnBridgeUnloadedHandler")]
		public virtual unsafe void OnBridgeUnloaded ()
		{
			// The signature takes no arguments and returns void, so no argument buffer is
			// allocated.
			const string __id = "onBridgeUnloaded.()V";
			// A null argument pointer is enough when the Java method takes no parameters.
			_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, null);
		}

#pragma warning disable 0169
		/// <summary>
		/// Cached delegate for onElementClicked.
		/// </summary>
		static Delegate? cb_onElementClicked_Ljava_lang_String_;
		/// <summary>
		/// Connector for OnElementClicked; the delegate is created lazily on the first call.
		/// </summary>
		static Delegate GetOnElementClicked_Ljava_lang_String_Handler ()
		{
			if (cb_onElementClicked_Ljava_lang_String_ is null)
				cb_onElementClicked_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_OnElementClicked_Ljava_lang_String_);
			return cb_onElementClicked_Ljava_lang_String_;
		}

		/// <summary>
		/// Java-to-managed entry point for onElementClicked; it converts the receiver and the
		/// string argument.
		/// </summary>
		static void n_OnElementClicked_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			var __this = global::Java.Lang.Object.GetObject<Meldarex.IO.Braderen.Jsbridge.WMJsBridgeInterface> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// The string reference is borrowed from the caller, hence DoNotTransfer.
			var p0 = Android.Runtime.JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer)!;
			__this.OnElementClicked (p0);
		}

#pragma warning restore 0169
		// Metadata.xml XPath method reference: path="/api/package[@name='meldarex.io.braderen.jsbridge']/class[@name='WMJsBridgeInterface']/method[@name='onElementClicked' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("onElementClicked", "(Ljava/lang/String;)V", "GetOnElementClicked_Ljava_lang_String_Handler")]
		public virtual unsafe void OnElementClicked (string? p0)
		{
			// Owned local reference for the argument string.
			IntPtr native_p0 = Android.Runtime.JNIEnv.NewString (p0);
			try {
				// Method id for onElementClicked(String).
				const string __id = "onElementClicked.(Ljava/lang/String;)V";
				var __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_p0);
				// Dispatches to Java and ignores the void result.
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				// Releases the string's local reference whether or not the call succeeded.
				Android.Runtime.JNIEnv.DeleteLocalRef (native_p0);
			}
		}

#pragma warning disable 0169
		/// <summary>
		/// Cached delegate for onScreenChange.
		/// </summary>
		static Delegate? cb_onScreenChange_Ljava_lang_String_;
		/// <summary>
		/// Connector for OnScreenChange, following the same lazy-cache pattern as the other
		/// handlers.
		/// </summary>
		static Delegate GetOnScreenChange_Ljava_lang_String_Handler ()
		{
			if (cb_onScreenChange_Ljava_lang_String_ is null)
				cb_onScreenChange_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_OnScreenChange_Ljava_lang_String_);
			return cb_onScreenChange_Ljava_lang_String_;
		}

		/// <summary>
		/// Java-to-managed entry point for onScreenChange.
		/// </summary>
		static void n_OnScreenChange_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			var __this = global::Java.Lang.Object.GetObject<Meldarex.IO.Braderen.Jsbridge.WMJsBridgeInterface> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// Copies the Java string into a managed string before the virtual call.
			var p0 = Android.Runtime.JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer)!;
			__this.OnScreenChange (p0);
		}

#pragma warning restore 0169
		// Metadata.xml XPath method reference: path="/api/package[@name='meldarex.io.braderen.jsbridge']/class[@name='WMJsBridgeInterface']/method[@name='onScreenChange' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("onScreenChange", "(Ljava/lang/String;)V", "GetOnScreenChange_Ljava_lang_String_Handler")]
		public virtual unsafe void OnScreenChange (string? p0)
		{
			// This method creates the argument's local reference and must free it.
			IntPtr native_p0 = Android.Runtime.JNIEnv.NewString (p0);
			try {
				// Method id for onScreenChange(String).
				const string __id = "onScreenChange.(Ljava/lang/String;)V";
				var __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_p0);
				// Invokes the Java method with the single string argument.
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				// Releases the local reference on all exit paths.
				Android.Runtime.JNIEnv.DeleteLocalRef (native_p0);
			}
		}

#pragma warning disable 0169
		/// <summary>
		/// Cached delegate for onScreenElementClicked.
		/// </summary>
		static Delegate? cb_onScreenElementClicked_Ljava_lang_String_;
		/// <summary>
		/// Connector for OnScreenElementClicked; it builds the delegate at most once while the
		/// field is non-null.
		/// </summary>
		static Delegate GetOnScreenElementClicked_Ljava_lang_String_Handler ()
		{
			if (cb_onScreenElementClicked_Ljava_lang_String_ is null)
				cb_onScreenElementClicked_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_OnScreenElementClicked_Ljava_lang_String_);
			return cb_onScreenElementClicked_Ljava_lang_String_;
		}

		/// <summary>
		/// Java-to-managed entry point for onScreenElementClicked.
		/// </summary>
		static void n_OnScreenElementClicked_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			var __this = global::Java.Lang.Object.GetObject<Meldarex.IO.Braderen.Jsbridge.WMJsBridgeInterface> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// Borrowed string reference, copied into managed memory.
			var p0 = Android.Runtime.JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer)!;
			__this.OnScreenElementClicked (p0);;
		}

#pragma warning restore 0169
		// Metadata.xml XPath method reference: path="/api/package[@name='meldarex.io.braderen.jsbridge']/class[@name='WMJsBridgeInterface']/method[@name='onScreenElementClicked' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("onScreenElementClicked", "(Ljava/lang/String;)V", "GetOnScreenElementClicked_Ljava_lang_String_Handler")]
		public virtual unsafe void OnScreenElementClicked (string? p0)
		{
			// Owned local reference for the string argument.
			IntPtr native_p0 = Android.Runtime.JNIEnv.NewString (p0);
			try {
				// Method id for onScreenElementClicked(String).
				const string __id = "onScreenElementClicked.(Ljava/lang/String;)V";
				var __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_p0);
				// Void call into Java.
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				// Cleans up the local reference.
				Android.Runtime.JNIEnv.DeleteLocalRef (native_p0);
			}
		}

#pragma warning disable 0169
		/// <summary>
		/// Cached delegate for onScreenElementsChangedVisibility.
		/// </summary>
		static Delegate? cb_onScreenElementsChangedVisibility_Ljava_lang_String_;
		/// <summary>
		/// Connector for OnScreenElementsChangedVisibility.
		/// </summary>
		static Delegate GetOnScreenElementsChangedVisibility_Ljava_lang_String_Handler ()
		{
			if (cb_onScreenElementsChangedVisibility_Ljava_lang_String_ is null)
				cb_onScreenElementsChangedVisibility_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_OnScreenElementsChangedVisibility_Ljava_lang_String_);
			return cb_onScreenElementsChangedVisibility_Ljava_lang_String_;
		}

		/// <summary>
		/// Java-to-managed entry point for onScreenElementsChangedVisibility.
		/// </summary>
		static void n_OnScreenElementsChangedVisibility_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			var __this = global::Java.Lang.Object.GetObject<Meldarex.IO.Braderen.Jsbridge.WMJsBridgeInterface> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// Converts the single string argument Java passes in.
			var p0 = Android.Runtime.JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer)!;
			__this.OnScreenElementsChangedVisibility (p0);
		}

#pragma warning restore 0169
		// Metadata.xml XPath method reference: path="/api/package[@name='meldarex.io.braderen.jsbridge']/class[@name='WMJsBridgeInterface']/method[@name='onScreenElementsChangedVisibility' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("onScreenElementsChangedVisibility", "(Ljava/lang/String;)V", "GetOnScreenElementsChangedVisibility_Ljava_lang_String_Handler")]
		public virtual unsafe void OnScreenElementsChangedVisibility (string? p0)
		{
			// Local reference created here and released in the finally block.
			IntPtr native_p0 = Android.Runtime.JNIEnv.NewString (p0);
			try {
				// Method id for onScreenElementsChangedVisibility(String).
				const string __id = "onScreenElementsChangedVisibility.(Ljava/lang/String;)V";
				var __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_p0);
				// Void call into Java.
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				// Frees the string's local reference.
				Android.Runtime.JNIEnv.DeleteLocalRef (native_p0);
			}
		}

#pragma warning disable 0169
		/// <summary>
		/// Cached delegate for onTrackElementChangedFrame.
		/// </summary>
		static Delegate? cb_onTrackElementChangedFrame_Ljava_lang_String_;
		/// <summary>
		/// Connector for OnTrackElementChangedFrame.
		/// </summary>
		static Delegate GetOnTrackElementChangedFrame_Ljava_lang_String_Handler ()
		{
			if (cb_onTrackElementChangedFrame_Ljava_lang_String_ is null)
				cb_onTrackElementChangedFrame_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_OnTrackElementChangedFrame_Ljava_lang_String_);
			return cb_onTrackElementChangedFrame_Ljava_lang_String_;
		}

		/// <summary>
		/// Java-to-managed entry point for onTrackElementChangedFrame.
		/// </summary>
		static void n_OnTrackElementChangedFrame_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			var __this = global::Java.Lang.Object.GetObject<Meldarex.IO.Braderen.Jsbridge.WMJsBridgeInterface> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// Borrowed Java string converted to .NET.
			var p0 = Android.Runtime.JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer)!;
			__this.OnTrackElementChangedFrame (p0);
		}

#pragma warning restore 0169
		// Metadata.xml XPath method reference: path="/api/package[@name='meldarex.io.braderen.jsbridge']/class[@name='WMJsBridgeInterface']/method[@name='onTrackElementChangedFrame' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("onTrackElementChangedFrame", "(Ljava/lang/String;)V", "GetOnTrackElementChangedFrame_Ljava_lang_String_Handler")]
		public virtual unsafe void OnTrackElementChangedFrame (string? p0)
		{
			// Owned local reference for the argument.
			IntPtr native_p0 = Android.Runtime.JNIEnv.NewString (p0);
			try {
				// Method id for onTrackElementChangedFrame(String).
				const string __id = "onTrackElementChangedFrame.(Ljava/lang/String;)V";
				var __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_p0);
				// Void call into Java.
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				// Releases the local reference.
				Android.Runtime.JNIEnv.DeleteLocalRef (native_p0);
			}
		}

#pragma warning disable 0169
		/// <summary>
		/// Cached delegate for onTrackElementChangedVisibility.
		/// </summary>
		static Delegate? cb_onTrackElementChangedVisibility_Ljava_lang_String_;
		/// <summary>
		/// Connector for OnTrackElementChangedVisibility.
		/// </summary>
		static Delegate GetOnTrackElementChangedVisibility_Ljava_lang_String_Handler ()
		{
			if (cb_onTrackElementChangedVisibility_Ljava_lang_String_ is null)
				cb_onTrackElementChangedVisibility_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_OnTrackElementChangedVisibility_Ljava_lang_String_);
			return cb_onTrackElementChangedVisibility_Ljava_lang_String_;
		}

		/// <summary>
		/// Java-to-managed entry point for onTrackElementChangedVisibility.
		/// </summary>
		static void n_OnTrackElementChangedVisibility_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			var __this = global::Java.Lang.Object.GetObject<Meldarex.IO.Braderen.Jsbridge.WMJsBridgeInterface> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// Converts the borrowed string argument.
			var p0 = Android.Runtime.JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer)!;
			__this.OnTrackElementChangedVisibility (p0);
		}

#pragma warning restore 0169
		// Metadata.xml XPath method reference: path="/api/package[@name='meldarex.io.braderen.jsbridge']/class[@name='WMJsBridgeInterface']/method[@name='onTrackElementChangedVisibility' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("onTrackElementChangedVisibility", "(Ljava/lang/String;)V", "GetOnTrackElementChangedVisibility_Ljava_lang_String_Handler")]
		public virtual unsafe void OnTrackElementChangedVisibility (string? p0)
		{
			// Owned local reference for the argument string.
			IntPtr native_p0 = Android.Runtime.JNIEnv.NewString (p0);
			try {
				// Method id for onTrackElementChangedVisibility(String).
				const string __id = "onTrackElementChangedVisibility.(Ljava/lang/String;)V";
				var __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_p0);
				// Void call into Java.
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				// Releases the local reference on every path.
				Android.Runtime.JNIEnv.DeleteLocalRef (native_p0);
			}
		}

#pragma warning disable 0169
		/// <summary>
		/// Cached delegate for onTrackElementClicked.
		/// </summary>
		static Delegate? cb_onTrackElementClicked_Ljava_lang_String_;
		/// <summary>
		/// Connector for OnTrackElementClicked.
		/// </summary>
		static Delegate GetOnTrackElementClicked_Ljava_lang_String_Handler ()
		{
			if (cb_onTrackElementClicked_Ljava_lang_String_ is null)
				cb_onTrackElementClicked_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_OnTrackElementClicked_Ljava_lang_String_);
			return cb_onTrackElementClicked_Ljava_lang_String_;
		}

		/// <summary>
		/// Java-to-managed entry point for onTrackElementClicked.
		/// </summary>
		static void n_OnTrackElementClicked_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			var __this = global::Java.Lang.Object.GetObject<Meldarex.IO.Braderen.Jsbridge.WMJsBridgeInterface> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// Converts the borrowed string argument.
			var p0 = Android.Runtime.JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer)!;
			__this.OnTrackElementClicked (p0);
		}

#pragma warning restore 0169
		// Metadata.xml XPath method reference: path="/api/package[@name='meldarex.io.braderen.jsbridge']/class[@name='WMJsBridgeInterface']/method[@name='onTrackElementClicked' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("onTrackElementClicked", "(Ljava/lang/String;)V", "GetOnTrackElementClicked_Ljava_lang_String_Handler")]
		public virtual unsafe void OnTrackElementClicked (string? p0)
		{
			// Owned local reference for the argument string.
			IntPtr native_p0 = Android.Runtime.JNIEnv.NewString (p0);
			try {
				// Method id for onTrackElementClicked(String).
				const string __id = "onTrackElementClicked.(Ljava/lang/String;)V";
				var __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_p0);
				// Void call into Java.
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				// Frees the local reference.
				Android.Runtime.JNIEnv.DeleteLocalRef (native_p0);
			}
		}

#pragma warning disable 0169
		/// <summary>
		/// Cached delegate for onTrackElementEditorAction.
		/// </summary>
		static Delegate? cb_onTrackElementEditorAction_Ljava_lang_String_;
		/// <summary>
		/// Connector for OnTrackElementEditorAction.
		/// </summary>
		static Delegate GetOnTrackElementEditorAction_Ljava_lang_String_Handler ()
		{
			if (cb_onTrackElementEditorAction_Ljava_lang_String_ is null)
				cb_onTrackElementEditorAction_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_OnTrackElementEditorAction_Ljava_lang_String_);
			return cb_onTrackElementEditorAction_Ljava_lang_String_;
		}

		/// <summary>
		/// Java-to-managed entry point for onTrackElementEditorAction.
		/// </summary>
		static void n_OnTrackElementEditorAction_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			var __this = global::Java.Lang.Object.GetObject<Meldarex.IO.Braderen.Jsbridge.WMJsBridgeInterface> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// Converts the borrowed string argument.
			var p0 = Android.Runtime.JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer)!;
			__this.OnTrackElementEditorAction (p0);;
		}

#pragma warning restore 0169
		// Metadata.xml XPath method reference: path="/api/package[@name='meldarex.io.braderen.jsbridge']/class[@name='WMJsBridgeInterface']/method[@name='onTrackElementEditorAction' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("onTrackElementEditorAction", "(Ljava/lang/String;)V", "GetOnTrackElementEditorAction_Ljava_lang_String_Handler")]
		public virtual unsafe void OnTrackElementEditorAction (string? p0)
		{
			// Owned local reference for the argument string.
			IntPtr native_p0 = Android.Runtime.JNIEnv.NewString (p0);
			try {
				// Method id for onTrackElementEditorAction(String).
				const string __id = "onTrackElementEditorAction.(Ljava/lang/String;)V";
				var __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_p0);
				// Void call into Java.
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				// Releases the local reference.
				Android.Runtime.JNIEnv.DeleteLocalRef (native_p0);
			}
		}

#pragma warning disable 0169
		/// <summary>
		/// Cached delegate for onTrackElementFocusOut.
		/// </summary>
		static Delegate? cb_onTrackElementFocusOut_Ljava_lang_String_;
		/// <summary>
		/// Connector for OnTrackElementFocusOut.
		/// </summary>
		static Delegate GetOnTrackElementFocusOut_Ljava_lang_String_Handler ()
		{
			if (cb_onTrackElementFocusOut_Ljava_lang_String_ is null)
				cb_onTrackElementFocusOut_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_OnTrackElementFocusOut_Ljava_lang_String_);
			return cb_onTrackElementFocusOut_Ljava_lang_String_;
		}

		/// <summary>
		/// Java-to-managed entry point for onTrackElementFocusOut.
		/// </summary>
		static void n_OnTrackElementFocusOut_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			var __this = global::Java.Lang.Object.GetObject<Meldarex.IO.Braderen.Jsbridge.WMJsBridgeInterface> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// Converts the borrowed string argument.
			var p0 = Android.Runtime.JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer)!;
			__this.OnTrackElementFocusOut (p0);;
		}

#pragma warning restore 0169
		// Metadata.xml XPath method reference: path="/api/package[@name='meldarex.io.braderen.jsbridge']/class[@name='WMJsBridgeInterface']/method[@name='onTrackElementFocusOut' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("onTrackElementFocusOut", "(Ljava/lang/String;)V", "GetOnTrackElementFocusOut_Ljava_lang_String_Handler")]
		public virtual unsafe void OnTrackElementFocusOut (string? p0)
		{
			// Owned local reference for the argument string.
			IntPtr native_p0 = Android.Runtime.JNIEnv.NewString (p0);
			try {
				// Method id for onTrackElementFocusOut(String).
				const string __id = "onTrackElementFocusOut.(Ljava/lang/String;)V";
				var __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_p0);
				// Void call into Java.
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				// Releases the local reference.
				Android.Runtime.JNIEnv.DeleteLocalRef (native_p0);
			}
		}

		/// <summary>
		/// The single table that links the JNI class name to this managed type. Every handle
		/// property, the constructor and every Invoke call go through it. It is a static
		/// initialiser, so it is set before any of those static or instance members can run.
		/// </summary>
		internal static readonly JniPeerMembers _members = new XAPeerMembers ("meldarex/io/braderen/jsbridge/WMJsBridgeInterface", typeof (WMJsBridgeInterface));
	}
}
