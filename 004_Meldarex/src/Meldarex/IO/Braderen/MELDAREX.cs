/*
 * Exposes a Java class's static API to C# through JNI. Each static method turns its managed
 * arguments into JNI argument values and calls the matching Java static method by its
 * "name.signature" string through the shared _members table. Strings, lists and dictionaries
 * become new local references, which a finally block deletes. Arguments that are already Java
 * objects are passed by their existing handle, or IntPtr.Zero when null. The CampaignDismissed and
 * CampaignPresented events share one listener object, held through a weak reference: adding a
 * handler when no live listener exists creates one and registers it with SetCampaignInfoListener,
 * and removing the last handler of both events registers null.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Java.Interop;
using Java.Lang;
namespace Meldarex.IO.Braderen {
	// Metadata.xml XPath class reference: path="/api/package[@name='meldarex.io.braderen']/class[@name='MELDAREX']"
	[global::Android.Runtime.Register ("meldarex/io/braderen/MELDAREX", DoNotGenerateAcw=true)]
	public partial class MELDAREX : global::Java.Lang.Object {
		/// <summary>
		/// Carries the campaign info object that the Java listener handed to onCampaignDismissed;
		/// the implementor below builds a new one for each callback, around whatever object it
		/// received.
		/// </summary>
		public class CampaignDismissedEventArgs : global::System.EventArgs {
			private readonly global::Meldarex.IO.Braderen.Info.WMCampaignInfo p0;
			public CampaignDismissedEventArgs (global::Meldarex.IO.Braderen.Info.WMCampaignInfo p0)
			{
				this.p0 = p0;
			}
			public global::Meldarex.IO.Braderen.Info.WMCampaignInfo P0 {
				get { return p0; }
			}
		}
		/// <summary>
		/// Counterpart of CampaignDismissedEventArgs for onCampaignPresented, built once per
		/// callback by the implementor's OnCampaignPresented.
		/// </summary>
		public class CampaignPresentedEventArgs : global::System.EventArgs {
			private readonly global::Meldarex.IO.Braderen.Info.WMCampaignInfo p0;
			public CampaignPresentedEventArgs (global::Meldarex.IO.Braderen.Info.WMCampaignInfo p0)
			{
				this.p0 = p0;
			}
			public global::Meldarex.IO.Braderen.Info.WMCampaignInfo P0 {
				get { return p0; }
			}
		}

		/// <summary>
		/// Lookup table bound to the Java class name. The constructor, the peer-type properties and
		/// every static call below resolve their Java methods through it by signature string, so a
		/// name or signature that doesn't match the Java class fails when called, not when built.
		/// </summary>
		internal static readonly JniPeerMembers _members = new XAPeerMembers ("meldarex/io/braderen/MELDAREX", typeof (MELDAREX));

		/// <summary>
		/// Raw JNI handle of the Java class, taken from the same peer type that ThresholdClass
		/// reads.
		/// </summary>
		internal static IntPtr class_ref {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// Reports this binding's own Java class, and ThresholdType its managed type, to the
		/// Java.Lang.Object base.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Wraps a Java object handle that already exists; transfer tells the base whether this
		/// wrapper takes over the reference or leaves it with the caller.
		/// </summary>
		protected MELDAREX (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		// Metadata.xml XPath class reference: path="/api/package[@name='meldarex.io.braderen']/class[@name='MELDAREX']/method[@name='getApp' and count(parameter)=0]"
		public static global::Android.App.Application App {
			[Register ("getApp", "()Landroid/app/Application;", "")]
			get {
				// Calls static getApp with no arguments and wraps the returned local reference;
				// TransferLocalRef hands that reference to the wrapper, so callers must not delete
				// it, and a null Java result gives null.
				return global::Java.Lang.Object.GetObject<global::Android.App.Application> (_members.StaticMethods.InvokeObjectMethod ("getApp.()Landroid/app/Application;", null).Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Weak reference to the one listener implementor that both events below share. Being weak,
		/// it doesn't keep the implementor alive from this side; EventHelper checks whether it
		/// still points at a live object before deciding to create a new one.
		/// </summary>
		WeakReference weak_implementor_SetCampaignInfoListener;

		public event EventHandler<CampaignDismissedEventArgs> CampaignDismissed {
			add {
				// If no live implementor is referenced, EventHelper builds one with
				// __CreateIWMCampaignInfoListenerImplementor, stores it in the weak reference and
				// passes it to SetCampaignInfoListener; in every case it then appends the handler
				// to the implementor's dismissed delegate.
				global::Java.Interop.EventHelper.AddEventHandler<global::Meldarex.IO.Braderen.MELDAREX.IWMCampaignInfoListener, global::Meldarex.IO.Braderen.MELDAREX.IWMCampaignInfoListenerImplementor>(
						ref weak_implementor_SetCampaignInfoListener,
						__CreateIWMCampaignInfoListenerImplementor,
						SetCampaignInfoListener,
						__h => __h.OnCampaignDismissedHandler += value);
			}
			remove {
				// Takes the handler off the implementor's delegate; when __IsEmpty reports both
				// delegates empty, the Java listener is cleared through
				// SetCampaignInfoListener(null). A handler still attached to CampaignPresented
				// keeps the listener registered.
				global::Java.Interop.EventHelper.RemoveEventHandler<global::Meldarex.IO.Braderen.MELDAREX.IWMCampaignInfoListener, global::Meldarex.IO.Braderen.MELDAREX.IWMCampaignInfoListenerImplementor>(
						ref weak_implementor_SetCampaignInfoListener,
						global::Meldarex.IO.Braderen.MELDAREX.IWMCampaignInfoListenerImplementor.__IsEmpty,
						__v => SetCampaignInfoListener (null),
						__h => __h.OnCampaignDismissedHandler -= value);
			}
		}

		public event EventHandler<CampaignPresentedEventArgs> CampaignPresented {
			add {
				// Uses the same weak reference and factory as CampaignDismissed, so subscribing to
				// both events registers a single listener, not two.
				global::Java.Interop.EventHelper.AddEventHandler<global::Meldarex.IO.Braderen.MELDAREX.IWMCampaignInfoListener, global::Meldarex.IO.Braderen.MELDAREX.IWMCampaignInfoListenerImplementor>(
						ref weak_implementor_SetCampaignInfoListener,
						__CreateIWMCampaignInfoListenerImplementor,
						SetCampaignInfoListener,
						__h => __h.OnCampaignPresentedHandler += value);
			}
			remove {
				// Same removal rule as CampaignDismissed: the listener is unset only when neither
				// delegate has a handler left.
				global::Java.Interop.EventHelper.RemoveEventHandler<global::Meldarex.IO.Braderen.MELDAREX.IWMCampaignInfoListener, global::Meldarex.IO.Braderen.MELDAREX.IWMCampaignInfoListenerImplementor>(
						ref weak_implementor_SetCampaignInfoListener,
						global::Meldarex.IO.Braderen.MELDAREX.IWMCampaignInfoListenerImplementor.__IsEmpty,
						__v => SetCampaignInfoListener (null),
						__h => __h.OnCampaignPresentedHandler -= value);
			}
		}

		/// <summary>
		/// Passes this instance as sender, so each event the implementor raises reports the
		/// MELDAREX object whose event was subscribed.
		/// </summary>
		global::Meldarex.IO.Braderen.MELDAREX.IWMCampaignInfoListenerImplementor __CreateIWMCampaignInfoListenerImplementor ()
		{
			return new global::Meldarex.IO.Braderen.MELDAREX.IWMCampaignInfoListenerImplementor (this);
		}

		/// <summary>
		/// Bridges Java listener callbacks to C# delegates: the Register name gives it a Java peer
		/// class, so when Java calls onCampaignDismissed or onCampaignPresented on it, the methods
		/// below run and raise the matching event args with the stored sender.
		/// </summary>
		[global::Android.Runtime.Register ("mono/meldarex/io/braderen/MELDAREX_WMCampaignInfoListenerImplementor")]
		internal sealed class IWMCampaignInfoListenerImplementor : global::Java.Lang.Object, IWMCampaignInfoListener {
			object sender;
			/// <summary>
			/// The base constructor receives the reference from StartCreateInstance with the
			/// no-argument signature and takes ownership of it; FinishCreateInstance then completes
			/// construction on the handle that is now set.
			/// </summary>
			public IWMCampaignInfoListenerImplementor (object sender) : base(
					global::Android.Runtime.JNIEnv.StartCreateInstance ("mono/meldarex/io/braderen/MELDAREX_WMCampaignInfoListenerImplementor", "()V"),
					JniHandleOwnership.TransferLocalRef)
			{
				global::Android.Runtime.JNIEnv.FinishCreateInstance (((global::Java.Lang.Object) this).Handle, "()V");
				this.sender = sender;
			}
#pragma warning disable 0649
			public global::System.EventHandler<CampaignDismissedEventArgs> OnCampaignDismissedHandler;
#pragma warning restore 0649
			public void OnCampaignDismissed (global::Meldarex.IO.Braderen.Info.WMCampaignInfo p0)
			{
				// Copies the delegate to a local before the null check, so a handler removed
				// between the check and the call can't leave a null to invoke; with no handlers
				// the Java callback is simply ignored.
				var __h = OnCampaignDismissedHandler;
				if (__h != null)
					__h (sender, new CampaignDismissedEventArgs (p0));
			}
#pragma warning disable 0649
			public global::System.EventHandler<CampaignPresentedEventArgs> OnCampaignPresentedHandler;
#pragma warning restore 0649
			public void OnCampaignPresented (global::Meldarex.IO.Braderen.Info.WMCampaignInfo p0)
			{
				// Same snapshot-then-invoke steps as OnCampaignDismissed, for the presented event.
				var __h = OnCampaignPresentedHandler;
				if (__h != null)
					__h (sender, new CampaignPresentedEventArgs (p0));
			}
			/// <summary>
			/// The test RemoveEventHandler uses for both events: true only when both delegates are
			/// null, which is the point at which the Java listener gets unregistered.
			/// </summary>
			internal static bool __IsEmpty (IWMCampaignInfoListenerImplementor value)
			{
				return (value.OnCampaignDismissedHandler == null && value.OnCampaignPresentedHandler == null);
			}
		}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='meldarex.io.braderen']/class[@name='MELDAREX']/constructor[@name='MELDAREX' and count(parameter)=0]"
		[Register (".ctor", "()V", "")]
		public unsafe MELDAREX () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// If a handle is already set when the base constructor returns, a Java object already
			// exists for this instance and no second one is created.
			if (((global::Java.Lang.Object) this).Handle != IntPtr.Zero)
				return;

			// Passes the runtime type rather than typeof(MELDAREX), so a managed subclass gets a
			// Java peer of its own class instead of the base class.
			global::Java.Interop.JniObjectReference __r = _members.InstanceMethods.StartCreateInstance ("()V", ((object) this).GetType (), null);
			// The handle must be stored before FinishCreateInstance, which runs the Java
			// constructor on it; TransferLocalRef gives the local reference to this object.
			SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);

			_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='meldarex.io.braderen']/class[@name='MELDAREX']/method[@name='clearPrivateUserAttributes' and count(parameter)=0]"
		[Register ("clearPrivateUserAttributes", "()V", "")]
		public static unsafe void ClearPrivateUserAttributes ()
		{
			// No-argument static calls pass null as the argument pointer; nothing is allocated, so
			// there is nothing to release afterwards, as also in DismissCampaign, Restart and
			// Stop.
			_members.StaticMethods.InvokeVoidMethod ("clearPrivateUserAttributes.()V", null);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='meldarex.io.braderen']/class[@name='MELDAREX']/method[@name='dismissCampaign' and count(parameter)=0]"
		[Register ("dismissCampaign", "()V", "")]
		public static unsafe void DismissCampaign ()
		{
			_members.StaticMethods.InvokeVoidMethod ("dismissCampaign.()V", null);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='meldarex.io.braderen']/class[@name='MELDAREX']/method[@name='restart' and count(parameter)=0]"
		[Register ("restart", "()V", "")]
		public static unsafe void Restart ()
		{
			_members.StaticMethods.InvokeVoidMethod ("restart.()V", null);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='meldarex.io.braderen']/class[@name='MELDAREX']/method[@name='sendGoal' and count(parameter)=2 and parameter[1][@type='java.lang.String'] and parameter[2][@type='java.util.Map&lt;java.lang.String, java.lang.Object&gt;']"
		[Register ("sendGoal", "(Ljava/lang/String;Ljava/util/Map;)V", "")]
		public static unsafe void SendGoal (string? p0, global::System.Collections.IDictionary? p1)
		{
			// Both arguments become new local references: NewString converts the string and
			// ToLocalJniHandle builds a Java map from the non-generic dictionary. A null input
			// yields IntPtr.Zero, which Java receives as null.
			IntPtr native_p0 = JNIEnv.NewString (p0);
			IntPtr native_p1 = JavaDictionary.ToLocalJniHandle (p1);
			try {
				// The stackalloc array lives only in this frame, so it is filled and used inside
				// this call; slot order must follow the signature string, here the String first
				// and the Map second.
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (native_p0);
				__args [1] = new JniArgumentValue (native_p1);
				_members.StaticMethods.InvokeVoidMethod ("sendGoal.(Ljava/lang/String;Ljava/util/Map;)V", __args);
			} finally {
				// Deleted in finally so both local references are released even when the Java
				// method throws; for null inputs the handles are IntPtr.Zero.
				JNIEnv.DeleteLocalRef (native_p0);
				JNIEnv.DeleteLocalRef (native_p1);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='meldarex.io.braderen']/class[@name='MELDAREX']/method[@name='setApp' and count(parameter)=1 and parameter[1][@type='android.content.Context']]"
		[Register ("setApp", "(Landroid/content/Context;)V", "")]
		public static unsafe void SetApp (global::Android.Content.Context? p0)
		{
			// The context goes by its existing handle without a new reference, so nothing needs
			// deleting afterwards; null maps to IntPtr.Zero.
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			_members.StaticMethods.InvokeVoidMethod ("setApp.(Landroid/content/Context;)V", __args);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='meldarex.io.braderen']/class[@name='MELDAREX']/method[@name='setCampaignInfoListener' and count(parameter)=1 and parameter[1][@type='meldarex.io.braderen.MELDAREX.WMCampaignInfoListener']]"
		[Register ("setCampaignInfoListener", "(Labbi/io/braderen/MELDAREX$WMCampaignInfoListener;)V", "")]
		public static unsafe void SetCampaignInfoListener (global::Meldarex.IO.Braderen.MELDAREX.IWMCampaignInfoListener? p0)
		{
			// The event accessors call this with the shared implementor or with null to
			// unregister. Any argument must also be a Java.Lang.Object, because the cast used to
			// read its handle throws otherwise.
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			_members.StaticMethods.InvokeVoidMethod ("setCampaignInfoListener.(Labbi/io/braderen/MELDAREX$WMCampaignInfoListener;)V", __args);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='meldarex.io.braderen']/class[@name='MELDAREX']/method[@name='setEventsFilter' and count(parameter)=1 and parameter[1][@type='java.util.List&lt;java.lang.String&gt;']]"
		[Register ("setEventsFilter", "(Ljava/util/List;)V", "")]
		public static unsafe void SetEventsFilter (IList<string>? p0)
		{
			// Converts the list into a local Java list reference that the finally block deletes; a
			// null list passes IntPtr.Zero.
			IntPtr native_p0 = JavaList<string>.ToLocalJniHandle (p0);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_p0);
				_members.StaticMethods.InvokeVoidMethod ("setEventsFilter.(Ljava/util/List;)V", __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_p0);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='meldarex.io.braderen']/class[@name='MELDAREX']/method[@name='setFlag' and count(parameter)=1 and parameter[1][@type='int']]"
		[Register ("setFlag", "(I)V", "")]
		public static unsafe void SetFlag (int p0)
		{
			// An int fits directly into the argument slot as a JNI primitive, so no reference is
			// created or released.
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (p0);
			_members.StaticMethods.InvokeVoidMethod ("setFlag.(I)V", __args);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='meldarex.io.braderen']/class[@name='MELDAREX']/method[@name='setLanguage' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("setLanguage", "(Ljava/lang/String;)V", "")]
		public static unsafe void SetLanguage (string? p0)
		{
			IntPtr native_p0 = JNIEnv.NewString (p0);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_p0);
				_members.StaticMethods.InvokeVoidMethod ("setLanguage.(Ljava/lang/String;)V", __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_p0);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='meldarex.io.braderen']/class[@name='MELDAREX']/method[@name='setPrivateUserAttribute' and count(parameter)=2 and parameter[1][@type='java.lang.String'] and parameter[2][@type='java.lang.Object']]"
		[Register ("setPrivateUserAttribute", "(Ljava/lang/String;Ljava/lang/Object;)V", "")]
		public static unsafe void SetPrivateUserAttribute (string? p0, global::Java.Lang.Object? p1)
		{
			// Only the key string gets a new local reference; the value is passed by its own
			// handle, so the finally block deletes native_p0 alone.
			IntPtr native_p0 = JNIEnv.NewString (p0);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (native_p0);
				__args [1] = new JniArgumentValue ((p1 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p1).Handle);
				_members.StaticMethods.InvokeVoidMethod ("setPrivateUserAttribute.(Ljava/lang/String;Ljava/lang/Object;)V", __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_p0);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='meldarex.io.braderen']/class[@name='MELDAREX']/method[@name='setPrivateUserAttributes' and count(parameter)=1 and parameter[1][@type='java.util.Map&lt;java.lang.String, java.lang.Object&gt;']]"
		[Register ("setPrivateUserAttributes", "(Ljava/util/Map;)V", "")]
		public static unsafe void SetPrivateUserAttributes (IDictionary<string, global::Java.Lang.Object>? p0)
		{
			// Uses the generic JavaDictionary converter for a string-to-Java.Lang.Object map,
			// unlike SendGoal's non-generic IDictionary; a null dictionary passes a null map.
			IntPtr native_p0 = JavaDictionary<string, global::Java.Lang.Object>.ToLocalJniHandle (p0);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_p0);
				_members.StaticMethods.InvokeVoidMethod ("setPrivateUserAttributes.(Ljava/util/Map;)V", __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_p0);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='meldarex.io.braderen']/class[@name='MELDAREX']/method[@name='setScreenID' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("setScreenID", "(Ljava/lang/String;)V", "")]
		public static unsafe void SetScreenID (string? p0)
		{
			IntPtr native_p0 = JNIEnv.NewString (p0);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_p0);
				_members.StaticMethods.InvokeVoidMethod ("setScreenID.(Ljava/lang/String;)V", __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_p0);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='meldarex.io.braderen']/class[@name='MELDAREX']/method[@name='setUserAttribute' and count(parameter)=2 and parameter[1][@type='java.lang.String'] and parameter[2][@type='java.lang.Object']]"
		[Register ("setUserAttribute", "(Ljava/lang/String;Ljava/lang/Object;)V", "")]
		public static unsafe void SetUserAttribute (string? p0, global::Java.Lang.Object? p1)
		{
			// Same handling as SetPrivateUserAttribute: a new local reference for the key only,
			// with the value passed by its existing handle.
			IntPtr native_p0 = JNIEnv.NewString (p0);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (native_p0);
				__args [1] = new JniArgumentValue ((p1 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p1).Handle);
				_members.StaticMethods.InvokeVoidMethod ("setUserAttribute.(Ljava/lang/String;Ljava/lang/Object;)V", __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_p0);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='meldarex.io.braderen']/class[@name='MELDAREX']/method[@name='setUserAttributes' and count(parameter)=1 and parameter[1][@type='java.util.Map&lt;java.lang.String, java.lang.Object&gt;']]"
		[Register ("setUserAttributes", "(Ljava/util/Map;)V", "")]
		public static unsafe void SetUserAttributes (IDictionary<string, global::Java.Lang.Object>? p0)
		{
			// Same conversion and cleanup as SetPrivateUserAttributes, aimed at setUserAttributes.
			IntPtr native_p0 = JavaDictionary<string, global::Java.Lang.Object>.ToLocalJniHandle (p0);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_p0);
				_members.StaticMethods.InvokeVoidMethod ("setUserAttributes.(Ljava/util/Map;)V", __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_p0);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='meldarex.io.braderen']/class[@name='MELDAREX']/method[@name='setUserId' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("setUserId", "(Ljava/lang/String;)V", "")]
		public static unsafe void SetUserId (string? p0)
		{
			IntPtr native_p0 = JNIEnv.NewString (p0);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_p0);
				_members.StaticMethods.InvokeVoidMethod ("setUserId.(Ljava/lang/String;)V", __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_p0);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='meldarex.io.braderen']/class[@name='MELDAREX']/method[@name='start' and count(parameter)=1 and parameter[1][@type='meldarex.io.braderen.WMStartOptions']]"
		[Register ("start", "(Labbi/io/braderen/WMStartOptions;)V", "")]
		public static unsafe void Start (global::Meldarex.IO.Braderen.WMStartOptions? p0)
		{
			// The Start overloads differ only in the signature string they name; Java resolves
			// each string to its own start method, so this one takes a single options object
			// passed by handle.
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			_members.StaticMethods.InvokeVoidMethod ("start.(Labbi/io/braderen/WMStartOptions;)V", __args);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='meldarex.io.braderen']/class[@name='MELDAREX']/method[@name='start' and count(parameter)=4 and parameter[1][@type='java.lang.String'] and parameter[2][@type='java.lang.String'] and parameter[3][@type='meldarex.io.braderen.MELDAREXFlags'] and parameter[4][@type='android.app.Application']]"
		[Register ("start", "(Ljava/lang/String;Ljava/lang/String;Labbi/io/braderen/MELDAREXFlags;Landroid/app/Application;)V", "")]
		public static unsafe void Start (string? p0, string? p1, global::Meldarex.IO.Braderen.MELDAREXFlags? p2, global::Android.App.Application? p3)
		{
			// Each string argument gets a local reference and both are released together in
			// finally; the flags object and the application go by their existing handles.
			IntPtr native_p0 = JNIEnv.NewString (p0);
			IntPtr native_p1 = JNIEnv.NewString (p1);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [4];
				__args [0] = new JniArgumentValue (native_p0);
				__args [1] = new JniArgumentValue (native_p1);
				__args [2] = new JniArgumentValue ((p2 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p2).Handle);
				__args [3] = new JniArgumentValue ((p3 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p3).Handle);
				_members.StaticMethods.InvokeVoidMethod ("start.(Ljava/lang/String;Ljava/lang/String;Labbi/io/braderen/MELDAREXFlags;Landroid/app/Application;)V", __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_p0);
				JNIEnv.DeleteLocalRef (native_p1);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='meldarex.io.braderen']/class[@name='MELDAREX']/method[@name='start' and count(parameter)=3 and parameter[1][@type='java.lang.String'] and parameter[2][@type='java.lang.String'] and parameter[3][@type='android.app.Activity']]"
		[Register ("start", "(Ljava/lang/String;Ljava/lang/String;Landroid/app/Activity;)V", "")]
		public static unsafe void Start (string? p0, string? p1, global::Android.App.Activity? p2)
		{
			// Matches the Application overload below except that the third slot carries an
			// Activity handle, chosen by the signature string.
			IntPtr native_p0 = JNIEnv.NewString (p0);
			IntPtr native_p1 = JNIEnv.NewString (p1);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [3];
				__args [0] = new JniArgumentValue (native_p0);
				__args [1] = new JniArgumentValue (native_p1);
				__args [2] = new JniArgumentValue ((p2 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p2).Handle);
				_members.StaticMethods.InvokeVoidMethod ("start.(Ljava/lang/String;Ljava/lang/String;Landroid/app/Activity;)V", __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_p0);
				JNIEnv.DeleteLocalRef (native_p1);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='meldarex.io.braderen']/class[@name='MELDAREX']/method[@name='start' and count(parameter)=3 and parameter[1][@type='java.lang.String'] and parameter[2][@type='java.lang.String'] and parameter[3][@type='android.app.Application']]"
		[Register ("start", "(Ljava/lang/String;Ljava/lang/String;Landroid/app/Application;)V", "")]
		public static unsafe void Start (string? p0, string? p1, global::Android.App.Application? p2)
		{
			IntPtr native_p0 = JNIEnv.NewString (p0);
			IntPtr native_p1 = JNIEnv.NewString (p1);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [3];
				__args [0] = new JniArgumentValue (native_p0);
				__args [1] = new JniArgumentValue (native_p1);
				__args [2] = new JniArgumentValue ((p2 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p2).Handle);
				_members.StaticMethods.InvokeVoidMethod ("start.(Ljava/lang/String;Ljava/lang/String;Landroid/app/Application;)V", __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_p0);
				JNIEnv.DeleteLocalRef (native_p1);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='meldarex.io.braderen']/class[@name='MELDAREX']/method[@name='start' and count(parameter)=4 and parameter[1][@type='java.lang.String'] and parameter[2][@type='java.lang.String'] and parameter[3][@type='java.lang.String'] and parameter[4][@type='android.app.Application']]"
		[Register ("start", "(Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;Landroid/app/Application;)V", "")]
		public static unsafe void Start (string? p0, string? p1, string? p2, global::Android.App.Application? p3)
		{
			// Three strings give three local references, all deleted in finally; slot 3 carries
			// the application handle.
			IntPtr native_p0 = JNIEnv.NewString (p0);
			IntPtr native_p1 = JNIEnv.NewString (p1);
			IntPtr native_p2 = JNIEnv.NewString (p2);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [4];
				__args [0] = new JniArgumentValue (native_p0);
				__args [1] = new JniArgumentValue (native_p1);
				__args [2] = new JniArgumentValue (native_p2);
				__args [3] = new JniArgumentValue ((p3 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p3).Handle);
				_members.StaticMethods.InvokeVoidMethod ("start.(Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;Landroid/app/Application;)V", __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_p0);
				JNIEnv.DeleteLocalRef (native_p1);
				JNIEnv.DeleteLocalRef (native_p2);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='meldarex.io.braderen']/class[@name='MELDAREX']/method[@name='stop' and count(parameter)=0]"
		[Register ("stop", "()V", "")]
		public static unsafe void Stop ()
		{
			_members.StaticMethods.InvokeVoidMethod ("stop.()V", null);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='meldarex.io.braderen']/class[@name='MELDAREX']/method[@name='trigger' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("trigger", "(Ljava/lang/String;)V", "")]
		public static unsafe void Trigger (string? p0)
		{
			// One-string form of trigger; the two-string overload below fills a second slot and
			// releases both references.
			IntPtr native_p0 = JNIEnv.NewString (p0);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_p0);
				_members.StaticMethods.InvokeVoidMethod ("trigger.(Ljava/lang/String;)V", __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_p0);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='meldarex.io.braderen']/class[@name='MELDAREX']/method[@name='trigger' and count(parameter)=2 and parameter[1][@type='java.lang.String'] and parameter[2][@type='java.lang.String']]"
		[Register ("trigger", "(Ljava/lang/String;Ljava/lang/String;)V", "")]
		public static unsafe void Trigger (string? p0, string? p1)
		{
			IntPtr native_p0 = JNIEnv.NewString (p0);
			IntPtr native_p1 = JNIEnv.NewString (p1);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (native_p0);
				__args [1] = new JniArgumentValue (native_p1);
				_members.StaticMethods.InvokeVoidMethod ("trigger.(Ljava/lang/String;Ljava/lang/String;)V", __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_p0);
				JNIEnv.DeleteLocalRef (native_p1);
			}
		}
	}
}
