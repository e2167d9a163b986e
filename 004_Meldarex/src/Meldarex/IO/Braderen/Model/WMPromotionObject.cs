/*
 * Wraps a Java promotion model object for managed code over JNI. Most properties and methods find
 * a Java member by name and signature in the shared _members table, call it on the Java object
 * behind Handle, and turn the result into a managed type: a string, int, long, bool, boxed
 * Boolean, list of Long or JSONObject. Calls can also run the other way through the static n_
 * methods. When Java calls a method that a managed subclass overrides, the delegate from the
 * matching Get...Handler unwraps the JNI arguments and calls that override. The public
 * constructors create a new Java object, the protected one wraps an existing reference, and MCap
 * and MPromotionId read Java fields directly.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Meldarex.IO.Braderen.Model {
	/// <summary>
	/// DoNotGenerateAcw means no Java wrapper class is produced for this type itself. The
	/// registered name maps this type to the existing Java class, so references of that class are
	/// wrapped as WMPromotionObject.
	/// </summary>
	[global::Android.Runtime.Register ("meldarex/io/braderen/model/WMPromotionObject", DoNotGenerateAcw = true)]
	public class WMPromotionObject : global::Java.Lang.Object {
		/// <summary>
		/// Shared by all instances, this holds the JNI class and caches the field and method IDs
		/// looked up by the string keys below. Every accessor in the class goes through it, so a
		/// class name that does not match the Java class makes each lookup fail at run time.
		/// </summary>
		internal static readonly JniPeerMembers _members = new XAPeerMembers ("meldarex/io/braderen/model/WMPromotionObject", typeof (WMPromotionObject));

		/// <summary>
		/// Reads and writes the Java int field mCap directly, without calling getCap, so it skips
		/// anything the Java getter does around the field.
		/// </summary>
		[global::Android.Runtime.Register ("mCap")]
		protected int MCap {
			get {
				const string __id = "mCap.I";
				// The value is fetched from the Java object on every read and is not stored on the
				// managed side.
				int __v = _members.InstanceFields.GetInt32Value (__id, this);
				return __v;
			}
			set {
				const string __id = "mCap.I";
				_members.InstanceFields.SetValue (__id, this, value);
			}
		}

		/// <summary>
		/// Gives direct field access to mPromotionId, alongside the PromotionId property, which
		/// goes through the Java getter and setter instead.
		/// </summary>
		[global::Android.Runtime.Register ("mPromotionId")]
		protected long MPromotionId {
			get {
				// J is the JNI code for long, so this uses the 64-bit field accessors instead of
				// the Int32 ones used by MCap.
				const string __id = "mPromotionId.J";
				long __v = _members.InstanceFields.GetInt64Value (__id, this);
				return __v;
			}
			set {
				const string __id = "mPromotionId.J";
				_members.InstanceFields.SetValue (__id, this, value);
			}
		}

		/// <summary>
		/// Returns the class handle already held by _members rather than a new reference, so
		/// callers must not delete it.
		/// </summary>
		internal static IntPtr class_ref {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		/// <summary>
		/// Exposes the shared member table to the Java.Lang.Object base, which uses it for this
		/// instance's lookups.
		/// </summary>
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// ThresholdClass and ThresholdType mark where this binding's own type ends. This lets the
		/// base class tell an instance of exactly this class from an instance of a managed
		/// subclass.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Used when the runtime wraps a Java reference it already has. transfer decides whether
		/// this wrapper takes ownership of that reference or leaves it with the caller.
		/// </summary>
		protected WMPromotionObject (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		/// <summary>
		/// Binds the no-argument Java constructor. The empty third Register argument means there is
		/// no handler to connect, since a constructor cannot be overridden from Java.
		/// </summary>
		[global::Android.Runtime.Register (".ctor", "()V", "")]
		public unsafe WMPromotionObject () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			const string __id = "()V";
			// A non-zero Handle means the Java object already exists. This happens when Java code
			// built it and the runtime is now creating its managed peer, so a second Java object
			// must not be made.
			if (Handle != IntPtr.Zero)
				return;
			// Passing GetType() instead of this class lets a managed subclass create an instance
			// of its own Java type, so its overrides are reachable from Java.
			var __r = _members.InstanceMethods.StartCreateInstance (__id, GetType (), null);
			// TransferLocalRef gives this wrapper the local reference and lets it replace that
			// reference with one that outlives the current JNI frame.
			SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
			// Completes the construction begun by StartCreateInstance. It must get the same
			// signature key, or the two steps would describe different constructors.
			_members.InstanceMethods.FinishCreateInstance (__id, this, null);
		}

		/// <summary>
		/// Binds the Java constructor that takes a JSONObject, presumably to build the promotion
		/// from JSON data.
		/// </summary>
		[global::Android.Runtime.Register (".ctor", "(Lorg/json/JSONObject;)V", "")]
		public unsafe WMPromotionObject (global::Org.Json.JSONObject p0) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			const string __id = "(Lorg/json/JSONObject;)V";
			// Same early exit as the other constructor, for a peer whose Java object already
			// exists.
			if (Handle != IntPtr.Zero)
				return;
			// One argument slot is allocated on the stack. It lives only until this constructor
			// returns, which is long enough for both creation calls.
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			// A null JSONObject is passed as a JNI null reference instead of being dereferenced
			// here. What Java does with null is up to the Java constructor.
			__args [0] = new JniArgumentValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			var __r = _members.InstanceMethods.StartCreateInstance (__id, GetType (), __args);
			SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
			// __args is passed again so that, if the constructor runs in this step, it gets the
			// same JSONObject handle.
			_members.InstanceMethods.FinishCreateInstance (__id, this, __args);
		}

		/// <summary>
		/// Caches the delegate Java uses to reach a managed override of getCampaignRevisionId. It
		/// is built once and then reused.
		/// </summary>
		static Delegate cb_getCampaignRevisionId;
		/// <summary>
		/// The Register attribute on CampaignRevisionId names this method. The runtime calls it
		/// when registering a managed subclass that overrides the property.
		/// </summary>
		static Delegate GetGetCampaignRevisionIdHandler ()
		{
			// Built on first request. CreateDelegate wraps n_GetCampaignRevisionId with the
			// runtime's exception handling for calls coming in from Java.
			if (cb_getCampaignRevisionId == null)
				cb_getCampaignRevisionId = JNINativeWrapper.CreateDelegate (new Func<IntPtr, IntPtr, IntPtr> (n_GetCampaignRevisionId));
			return cb_getCampaignRevisionId;
		}

		/// <summary>
		/// Entry point from Java. jnienv is the calling thread's JNI environment and native__this
		/// is the Java object the call was made on.
		/// </summary>
		static IntPtr n_GetCampaignRevisionId (IntPtr jnienv, IntPtr native__this)
		{
			// DoNotTransfer leaves native__this owned by the Java caller. GetObject returns the
			// managed peer registered for it, which is the overriding subclass instance.
			var __this = global::Java.Lang.Object.GetObject<global::Meldarex.IO.Braderen.Model.WMPromotionObject> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The managed string is returned as a new Java string reference, and a null string
			// goes back to Java as null.
			return JNIEnv.NewString (__this.CampaignRevisionId);
		}

		public virtual unsafe string CampaignRevisionId {
			[global::Android.Runtime.Register ("getCampaignRevisionId", "()Ljava/lang/String;", "GetGetCampaignRevisionIdHandler")]
			get {
				// The key is the method name, a dot, then its JNI signature. Here
				// ()Ljava/lang/String; means no arguments and a String result.
				const string __id = "getCampaignRevisionId.()Ljava/lang/String;";
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				// TransferLocalRef lets GetString free the returned reference once the characters
				// are copied. A Java null becomes a managed null.
				return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Caches the Java-to-managed delegate for getCap, created the first time GetGetCapHandler
		/// runs.
		/// </summary>
		static Delegate cb_getCap;
		static Delegate GetGetCapHandler ()
		{
			if (cb_getCap == null)
				cb_getCap = JNINativeWrapper.CreateDelegate (new Func<IntPtr, IntPtr, int> (n_GetCap));
			return cb_getCap;
		}

		/// <summary>
		/// An int result travels to Java as a plain jint, so there is no handle to create or
		/// release.
		/// </summary>
		static int n_GetCap (IntPtr jnienv, IntPtr native__this)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Meldarex.IO.Braderen.Model.WMPromotionObject> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.Cap;
		}

		/// <summary>
		/// Read-only int taken from getCap. Unlike MCap, it goes through the Java method rather
		/// than the field.
		/// </summary>
		public virtual unsafe int Cap {
			[global::Android.Runtime.Register ("getCap", "()I", "GetGetCapHandler")]
			get {
				const string __id = "getCap.()I";
				// Primitive results come back from InvokeVirtualInt32Method as plain values, so no
				// reference cleanup is needed.
				int __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, null);
				return __rm;
			}
		}

		static Delegate cb_getDirection;
		static Delegate GetGetDirectionHandler ()
		{
			if (cb_getDirection == null)
				cb_getDirection = JNINativeWrapper.CreateDelegate (new Func<IntPtr, IntPtr, IntPtr> (n_GetDirection));
			return cb_getDirection;
		}

		/// <summary>
		/// Returns the override's Direction as a new Java string, or null.
		/// </summary>
		static IntPtr n_GetDirection (IntPtr jnienv, IntPtr native__this)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Meldarex.IO.Braderen.Model.WMPromotionObject> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.NewString (__this.Direction);
		}

		/// <summary>
		/// Read-only string from getDirection, converted the same way as CampaignRevisionId.
		/// </summary>
		public virtual unsafe string Direction {
			[global::Android.Runtime.Register ("getDirection", "()Ljava/lang/String;", "GetGetDirectionHandler")]
			get {
				const string __id = "getDirection.()Ljava/lang/String;";
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		static Delegate cb_getDisplayCount;
		static Delegate GetGetDisplayCountHandler ()
		{
			if (cb_getDisplayCount == null)
				cb_getDisplayCount = JNINativeWrapper.CreateDelegate (new Func<IntPtr, IntPtr, int> (n_GetDisplayCount));
			return cb_getDisplayCount;
		}

		/// <summary>
		/// Returns the override's DisplayCount to Java as a plain int.
		/// </summary>
		static int n_GetDisplayCount (IntPtr jnienv, IntPtr native__this)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Meldarex.IO.Braderen.Model.WMPromotionObject> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.DisplayCount;
		}

		/// <summary>
		/// Fetched from Java on each read. A value kept from an earlier read can differ from what
		/// Java reports now.
		/// </summary>
		public virtual unsafe int DisplayCount {
			[global::Android.Runtime.Register ("getDisplayCount", "()I", "GetGetDisplayCountHandler")]
			get {
				const string __id = "getDisplayCount.()I";
				int __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, null);
				return __rm;
			}
		}

		/// <summary>
		/// Delegate cache for isActive. Bool results use Func&lt;IntPtr, IntPtr, bool&gt;, since
		/// jboolean is marshalled to bool.
		/// </summary>
		static Delegate cb_isActive;
		static Delegate GetIsActiveHandler ()
		{
			if (cb_isActive == null)
				cb_isActive = JNINativeWrapper.CreateDelegate (new Func<IntPtr, IntPtr, bool> (n_IsActive));
			return cb_isActive;
		}

		static bool n_IsActive (IntPtr jnienv, IntPtr native__this)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Meldarex.IO.Braderen.Model.WMPromotionObject> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.IsActive;
		}

		/// <summary>
		/// The Java name isActive has no get prefix, so the Java method name is kept in the
		/// property name.
		/// </summary>
		public virtual unsafe bool IsActive {
			[global::Android.Runtime.Register ("isActive", "()Z", "GetIsActiveHandler")]
			get {
				const string __id = "isActive.()Z";
				// InvokeVirtualBooleanMethod turns the JNI jboolean into a managed bool.
				bool __rm = _members.InstanceMethods.InvokeVirtualBooleanMethod (__id, this, null);
				return __rm;
			}
		}

		static Delegate cb_isCampaignHasAutoSteps;
		static Delegate GetIsCampaignHasAutoStepsHandler ()
		{
			if (cb_isCampaignHasAutoSteps == null)
				cb_isCampaignHasAutoSteps = JNINativeWrapper.CreateDelegate (new Func<IntPtr, IntPtr, bool> (n_IsCampaignHasAutoSteps));
			return cb_isCampaignHasAutoSteps;
		}

		/// <summary>
		/// Forwards Java's isCampaignHasAutoSteps call to the managed override.
		/// </summary>
		static bool n_IsCampaignHasAutoSteps (IntPtr jnienv, IntPtr native__this)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Meldarex.IO.Braderen.Model.WMPromotionObject> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.IsCampaignHasAutoSteps;
		}

		/// <summary>
		/// Read-only flag taken from the Java method isCampaignHasAutoSteps on each access.
		/// </summary>
		public virtual unsafe bool IsCampaignHasAutoSteps {
			[global::Android.Runtime.Register ("isCampaignHasAutoSteps", "()Z", "GetIsCampaignHasAutoStepsHandler")]
			get {
				const string __id = "isCampaignHasAutoSteps.()Z";
				bool __rm = _members.InstanceMethods.InvokeVirtualBooleanMethod (__id, this, null);
				return __rm;
			}
		}

		static Delegate cb_isCurrentStepWT;
		static Delegate GetIsCurrentStepWTHandler ()
		{
			if (cb_isCurrentStepWT == null)
				cb_isCurrentStepWT = JNINativeWrapper.CreateDelegate (new Func<IntPtr, IntPtr, bool> (n_IsCurrentStepWT));
			return cb_isCurrentStepWT;
		}

		/// <summary>
		/// Forwards Java's isCurrentStepWT call to the managed override.
		/// </summary>
		static bool n_IsCurrentStepWT (IntPtr jnienv, IntPtr native__this)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Meldarex.IO.Braderen.Model.WMPromotionObject> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.IsCurrentStepWT;
		}

		/// <summary>
		/// The property name keeps the Java spelling of isCurrentStepWT as it stands.
		/// </summary>
		public virtual unsafe bool IsCurrentStepWT {
			[global::Android.Runtime.Register ("isCurrentStepWT", "()Z", "GetIsCurrentStepWTHandler")]
			get {
				const string __id = "isCurrentStepWT.()Z";
				bool __rm = _members.InstanceMethods.InvokeVirtualBooleanMethod (__id, this, null);
				return __rm;
			}
		}

		static Delegate cb_isLauncher;
		static Delegate GetIsLauncherHandler ()
		{
			if (cb_isLauncher == null)
				cb_isLauncher = JNINativeWrapper.CreateDelegate (new Func<IntPtr, IntPtr, bool> (n_IsLauncher));
			return cb_isLauncher;
		}

		/// <summary>
		/// Forwards Java's isLauncher call to the managed override.
		/// </summary>
		static bool n_IsLauncher (IntPtr jnienv, IntPtr native__this)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Meldarex.IO.Braderen.Model.WMPromotionObject> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.IsLauncher;
		}

		/// <summary>
		/// Read-only flag from isLauncher, fetched from Java on each access.
		/// </summary>
		public virtual unsafe bool IsLauncher {
			[global::Android.Runtime.Register ("isLauncher", "()Z", "GetIsLauncherHandler")]
			get {
				const string __id = "isLauncher.()Z";
				bool __rm = _members.InstanceMethods.InvokeVirtualBooleanMethod (__id, this, null);
				return __rm;
			}
		}

		static Delegate cb_isNativeSurvey;
		static Delegate GetIsNativeSurveyHandler ()
		{
			if (cb_isNativeSurvey == null)
				cb_isNativeSurvey = JNINativeWrapper.CreateDelegate (new Func<IntPtr, IntPtr, bool> (n_IsNativeSurvey));
			return cb_isNativeSurvey;
		}

		/// <summary>
		/// Forwards Java's isNativeSurvey call to the managed override.
		/// </summary>
		static bool n_IsNativeSurvey (IntPtr jnienv, IntPtr native__this)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Meldarex.IO.Braderen.Model.WMPromotionObject> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.IsNativeSurvey;
		}

		/// <summary>
		/// Read-only flag from isNativeSurvey, fetched from Java on each access.
		/// </summary>
		public virtual unsafe bool IsNativeSurvey {
			[global::Android.Runtime.Register ("isNativeSurvey", "()Z", "GetIsNativeSurveyHandler")]
			get {
				const string __id = "isNativeSurvey.()Z";
				bool __rm = _members.InstanceMethods.InvokeVirtualBooleanMethod (__id, this, null);
				return __rm;
			}
		}

		/// <summary>
		/// Unlike the other flags, this handler returns IntPtr because the Java method returns an
		/// object, not a primitive.
		/// </summary>
		static Delegate cb_getIsRequestAccessibilityFocus;
		static Delegate GetGetIsRequestAccessibilityFocusHandler ()
		{
			if (cb_getIsRequestAccessibilityFocus == null)
				cb_getIsRequestAccessibilityFocus = JNINativeWrapper.CreateDelegate (new Func<IntPtr, IntPtr, IntPtr> (n_GetIsRequestAccessibilityFocus));
			return cb_getIsRequestAccessibilityFocus;
		}

		/// <summary>
		/// ToLocalJniHandle below gives Java a reference to the override's Boolean, or a null
		/// reference when the override returns null.
		/// </summary>
		static IntPtr n_GetIsRequestAccessibilityFocus (IntPtr jnienv, IntPtr native__this)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Meldarex.IO.Braderen.Model.WMPromotionObject> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.IsRequestAccessibilityFocus);
		}

		/// <summary>
		/// Typed as java.lang.Boolean rather than bool, so it can be null as well as true or false.
		/// Callers must check for null before calling BooleanValue().
		/// </summary>
		public virtual unsafe global::Java.Lang.Boolean IsRequestAccessibilityFocus {
			[global::Android.Runtime.Register ("getIsRequestAccessibilityFocus", "()Ljava/lang/Boolean;", "GetGetIsRequestAccessibilityFocusHandler")]
			get {
				const string __id = "getIsRequestAccessibilityFocus.()Ljava/lang/Boolean;";
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				// GetObject with a zero handle returns null, so a Java null arrives as a managed
				// null rather than as false.
				return global::Java.Lang.Object.GetObject<global::Java.Lang.Boolean> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		static Delegate cb_isSWT;
		static Delegate GetIsSWTHandler ()
		{
			if (cb_isSWT == null)
				cb_isSWT = JNINativeWrapper.CreateDelegate (new Func<IntPtr, IntPtr, bool> (n_IsSWT));
			return cb_isSWT;
		}

		/// <summary>
		/// Forwards Java's isSWT call to the managed override.
		/// </summary>
		static bool n_IsSWT (IntPtr jnienv, IntPtr native__this)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Meldarex.IO.Braderen.Model.WMPromotionObject> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.IsSWT;
		}

		/// <summary>
		/// Read-only flag from isSWT, kept under the Java name.
		/// </summary>
		public virtual unsafe bool IsSWT {
			[global::Android.Runtime.Register ("isSWT", "()Z", "GetIsSWTHandler")]
			get {
				const string __id = "isSWT.()Z";
				bool __rm = _members.InstanceMethods.InvokeVirtualBooleanMethod (__id, this, null);
				return __rm;
			}
		}

		static Delegate cb_isShoutout;
		static Delegate GetIsShoutoutHandler ()
		{
			if (cb_isShoutout == null)
				cb_isShoutout = JNINativeWrapper.CreateDelegate (new Func<IntPtr, IntPtr, bool> (n_IsShoutout));
			return cb_isShoutout;
		}

		/// <summary>
		/// Forwards Java's isShoutout call to the managed override.
		/// </summary>
		static bool n_IsShoutout (IntPtr jnienv, IntPtr native__this)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Meldarex.IO.Braderen.Model.WMPromotionObject> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.IsShoutout;
		}

		/// <summary>
		/// Read-only flag from isShoutout, fetched from Java on each access.
		/// </summary>
		public virtual unsafe bool IsShoutout {
			[global::Android.Runtime.Register ("isShoutout", "()Z", "GetIsShoutoutHandler")]
			get {
				const string __id = "isShoutout.()Z";
				bool __rm = _members.InstanceMethods.InvokeVirtualBooleanMethod (__id, this, null);
				return __rm;
			}
		}

		static Delegate cb_isWalkthrough;
		static Delegate GetIsWalkthroughHandler ()
		{
			if (cb_isWalkthrough == null)
				cb_isWalkthrough = JNINativeWrapper.CreateDelegate (new Func<IntPtr, IntPtr, bool> (n_IsWalkthrough));
			return cb_isWalkthrough;
		}

		/// <summary>
		/// Forwards Java's isWalkthrough call to the managed override.
		/// </summary>
		static bool n_IsWalkthrough (IntPtr jnienv, IntPtr native__this)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Meldarex.IO.Braderen.Model.WMPromotionObject> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.IsWalkthrough;
		}

		/// <summary>
		/// Read-only flag from isWalkthrough, fetched from Java on each access.
		/// </summary>
		public virtual unsafe bool IsWalkthrough {
			[global::Android.Runtime.Register ("isWalkthrough", "()Z", "GetIsWalkthroughHandler")]
			get {
				const string __id = "isWalkthrough.()Z";
				bool __rm = _members.InstanceMethods.InvokeVirtualBooleanMethod (__id, this, null);
				return __rm;
			}
		}

		static Delegate cb_getLabels;
		static Delegate GetGetLabelsHandler ()
		{
			if (cb_getLabels == null)
				cb_getLabels = JNINativeWrapper.CreateDelegate (new Func<IntPtr, IntPtr, IntPtr> (n_GetLabels));
			return cb_getLabels;
		}

		/// <summary>
		/// Turns the override's IList of Long into a Java list reference for the caller.
		/// </summary>
		static IntPtr n_GetLabels (IntPtr jnienv, IntPtr native__this)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Meldarex.IO.Braderen.Model.WMPromotionObject> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return global::Android.Runtime.JavaList<global::Java.Lang.Long>.ToLocalJniHandle (__this.Labels);
		}

		/// <summary>
		/// Registered with an ArrayList result. The elements are Java Long objects rather than
		/// managed long values, so each needs LongValue() to read the number.
		/// </summary>
		public virtual unsafe global::System.Collections.Generic.IList<global::Java.Lang.Long> Labels {
			[global::Android.Runtime.Register ("getLabels", "()Ljava/util/ArrayList;", "GetGetLabelsHandler")]
			get {
				const string __id = "getLabels.()Ljava/util/ArrayList;";
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				// FromJniHandle wraps the returned Java list and takes over its local reference. A
				// Java null gives a null list.
				return global::Android.Runtime.JavaList<global::Java.Lang.Long>.FromJniHandle (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		static Delegate cb_getLastCta;
		static Delegate GetGetLastCtaHandler ()
		{
			if (cb_getLastCta == null)
				cb_getLastCta = JNINativeWrapper.CreateDelegate (new Func<IntPtr, IntPtr, IntPtr> (n_GetLastCta));
			return cb_getLastCta;
		}

		static IntPtr n_GetLastCta (IntPtr jnienv, IntPtr native__this)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Meldarex.IO.Braderen.Model.WMPromotionObject> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.NewString (__this.LastCta);
		}

		/// <summary>
		/// The delegate for setLastCta is an Action because the Java setter returns void and takes
		/// one object argument.
		/// </summary>
		static Delegate cb_setLastCta_Ljava_lang_String_;
		static Delegate GetSetLastCta_Ljava_lang_String_Handler ()
		{
			if (cb_setLastCta_Ljava_lang_String_ == null)
				cb_setLastCta_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate (new Action<IntPtr, IntPtr, IntPtr> (n_SetLastCta_Ljava_lang_String_));
			return cb_setLastCta_Ljava_lang_String_;
		}

		/// <summary>
		/// native_p0 is owned by the Java caller. GetString copies it with DoNotTransfer and leaves
		/// that reference for Java to release.
		/// </summary>
		static void n_SetLastCta_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Meldarex.IO.Braderen.Model.WMPromotionObject> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			var p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.LastCta = p0;
		}

		/// <summary>
		/// The only string property with a setter. Reads and writes both go through the Java
		/// getLastCta and setLastCta methods.
		/// </summary>
		public virtual unsafe string LastCta {
			[global::Android.Runtime.Register ("getLastCta", "()Ljava/lang/String;", "GetGetLastCtaHandler")]
			get {
				const string __id = "getLastCta.()Ljava/lang/String;";
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
			[global::Android.Runtime.Register ("setLastCta", "(Ljava/lang/String;)V", "GetSetLastCta_Ljava_lang_String_Handler")]
			set {
				const string __id = "setLastCta.(Ljava/lang/String;)V";
				// A null value becomes IntPtr.Zero, so Java receives null. Any other value becomes
				// a new local reference that this setter must free.
				IntPtr native_value = JNIEnv.NewString (value);
				// The try block ensures the argument reference is released even if the Java call
				// throws.
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue (native_value);
					_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
				} finally {
					// Deleting the local reference here stops repeated sets in one JNI frame from
					// filling the local reference table.
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		static Delegate cb_getLastCtaId;
		static Delegate GetGetLastCtaIdHandler ()
		{
			if (cb_getLastCtaId == null)
				cb_getLastCtaId = JNINativeWrapper.CreateDelegate (new Func<IntPtr, IntPtr, long> (n_GetLastCtaId));
			return cb_getLastCtaId;
		}

		static long n_GetLastCtaId (IntPtr jnienv, IntPtr native__this)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Meldarex.IO.Braderen.Model.WMPromotionObject> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.LastCtaId;
		}

		static Delegate cb_setLastCtaId_J;
		static Delegate GetSetLastCtaId_JHandler ()
		{
			if (cb_setLastCtaId_J == null)
				cb_setLastCtaId_J = JNINativeWrapper.CreateDelegate (new Action<IntPtr, IntPtr, long> (n_SetLastCtaId_J));
			return cb_setLastCtaId_J;
		}

		/// <summary>
		/// p0 arrives as a plain jlong, so unlike the string setter there is nothing to convert or
		/// release.
		/// </summary>
		static void n_SetLastCtaId_J (IntPtr jnienv, IntPtr native__this, long p0)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Meldarex.IO.Braderen.Model.WMPromotionObject> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.LastCtaId = p0;
		}

		/// <summary>
		/// Readable and writable long, backed by getLastCtaId and setLastCtaId on the Java object.
		/// </summary>
		public virtual unsafe long LastCtaId {
			[global::Android.Runtime.Register ("getLastCtaId", "()J", "GetGetLastCtaIdHandler")]
			get {
				const string __id = "getLastCtaId.()J";
				long __rm = _members.InstanceMethods.InvokeVirtualInt64Method (__id, this, null);
				return __rm;
			}
			[global::Android.Runtime.Register ("setLastCtaId", "(J)V", "GetSetLastCtaId_JHandler")]
			set {
				const string __id = "setLastCtaId.(J)V";
				// Long arguments need no cleanup, which is why this setter has no try/finally,
				// unlike LastCta's.
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (value);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			}
		}

		static Delegate cb_getName;
		static Delegate GetGetNameHandler ()
		{
			if (cb_getName == null)
				cb_getName = JNINativeWrapper.CreateDelegate (new Func<IntPtr, IntPtr, IntPtr> (n_GetName));
			return cb_getName;
		}

		/// <summary>
		/// Returns the override's Name to Java as a new string reference, or null.
		/// </summary>
		static IntPtr n_GetName (IntPtr jnienv, IntPtr native__this)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Meldarex.IO.Braderen.Model.WMPromotionObject> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.NewString (__this.Name);
		}

		/// <summary>
		/// Read-only string from getName, freed after copying like the other string getters.
		/// </summary>
		public virtual unsafe string Name {
			[global::Android.Runtime.Register ("getName", "()Ljava/lang/String;", "GetGetNameHandler")]
			get {
				const string __id = "getName.()Ljava/lang/String;";
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		static Delegate cb_getPriority;
		static Delegate GetGetPriorityHandler ()
		{
			if (cb_getPriority == null)
				cb_getPriority = JNINativeWrapper.CreateDelegate (new Func<IntPtr, IntPtr, int> (n_GetPriority));
			return cb_getPriority;
		}

		/// <summary>
		/// Returns the override's Priority to Java as a plain int.
		/// </summary>
		static int n_GetPriority (IntPtr jnienv, IntPtr native__this)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Meldarex.IO.Braderen.Model.WMPromotionObject> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.Priority;
		}

		/// <summary>
		/// Read-only int from getPriority, fetched on every access.
		/// </summary>
		public virtual unsafe int Priority {
			[global::Android.Runtime.Register ("getPriority", "()I", "GetGetPriorityHandler")]
			get {
				const string __id = "getPriority.()I";
				int __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, null);
				return __rm;
			}
		}

		static Delegate cb_getPromotionCount;
		static Delegate GetGetPromotionCountHandler ()
		{
			if (cb_getPromotionCount == null)
				cb_getPromotionCount = JNINativeWrapper.CreateDelegate (new Func<IntPtr, IntPtr, int> (n_GetPromotionCount));
			return cb_getPromotionCount;
		}

		/// <summary>
		/// Returns the override's PromotionCount to Java as a plain int.
		/// </summary>
		static int n_GetPromotionCount (IntPtr jnienv, IntPtr native__this)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Meldarex.IO.Braderen.Model.WMPromotionObject> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.PromotionCount;
		}

		/// <summary>
		/// Read-only int from getPromotionCount, fetched on every access.
		/// </summary>
		public virtual unsafe int PromotionCount {
			[global::Android.Runtime.Register ("getPromotionCount", "()I", "GetGetPromotionCountHandler")]
			get {
				const string __id = "getPromotionCount.()I";
				int __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, null);
				return __rm;
			}
		}

		static Delegate cb_getPromotionId;
		static Delegate GetGetPromotionIdHandler ()
		{
			if (cb_getPromotionId == null)
				cb_getPromotionId = JNINativeWrapper.CreateDelegate (new Func<IntPtr, IntPtr, long> (n_GetPromotionId));
			return cb_getPromotionId;
		}

		/// <summary>
		/// Reverse path for getPromotionId. The setter has its own handler and delegate below.
		/// </summary>
		static long n_GetPromotionId (IntPtr jnienv, IntPtr native__this)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Meldarex.IO.Braderen.Model.WMPromotionObject> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.PromotionId;
		}

		static Delegate cb_setPromotionId_J;
		static Delegate GetSetPromotionId_JHandler ()
		{
			if (cb_setPromotionId_J == null)
				cb_setPromotionId_J = JNINativeWrapper.CreateDelegate (new Action<IntPtr, IntPtr, long> (n_SetPromotionId_J));
			return cb_setPromotionId_J;
		}

		/// <summary>
		/// Called when Java invokes setPromotionId on an instance whose managed subclass overrides
		/// the setter.
		/// </summary>
		static void n_SetPromotionId_J (IntPtr jnienv, IntPtr native__this, long p0)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Meldarex.IO.Braderen.Model.WMPromotionObject> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.PromotionId = p0;
		}

		/// <summary>
		/// Uses getPromotionId and setPromotionId, while MPromotionId touches the mPromotionId
		/// field directly. The two agree only as far as the Java accessors read and write that
		/// field.
		/// </summary>
		public virtual unsafe long PromotionId {
			[global::Android.Runtime.Register ("getPromotionId", "()J", "GetGetPromotionIdHandler")]
			get {
				const string __id = "getPromotionId.()J";
				long __rm = _members.InstanceMethods.InvokeVirtualInt64Method (__id, this, null);
				return __rm;
			}
			[global::Android.Runtime.Register ("setPromotionId", "(J)V", "GetSetPromotionId_JHandler")]
			set {
				const string __id = "setPromotionId.(J)V";
				// One long argument is placed in a stack slot for the void Java call.
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (value);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			}
		}

		static Delegate cb_getPromotionRevisionId;
		static Delegate GetGetPromotionRevisionIdHandler ()
		{
			if (cb_getPromotionRevisionId == null)
				cb_getPromotionRevisionId = JNINativeWrapper.CreateDelegate (new Func<IntPtr, IntPtr, long> (n_GetPromotionRevisionId));
			return cb_getPromotionRevisionId;
		}

		/// <summary>
		/// Returns the override's PromotionRevisionId to Java as a plain long.
		/// </summary>
		static long n_GetPromotionRevisionId (IntPtr jnienv, IntPtr native__this)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Meldarex.IO.Braderen.Model.WMPromotionObject> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.PromotionRevisionId;
		}

		/// <summary>
		/// Read-only long from getPromotionRevisionId. Unlike PromotionId, there is no setter.
		/// </summary>
		public virtual unsafe long PromotionRevisionId {
			[global::Android.Runtime.Register ("getPromotionRevisionId", "()J", "GetGetPromotionRevisionIdHandler")]
			get {
				const string __id = "getPromotionRevisionId.()J";
				long __rm = _members.InstanceMethods.InvokeVirtualInt64Method (__id, this, null);
				return __rm;
			}
		}

		static Delegate cb_getUrl;
		static Delegate GetGetUrlHandler ()
		{
			if (cb_getUrl == null)
				cb_getUrl = JNINativeWrapper.CreateDelegate (new Func<IntPtr, IntPtr, IntPtr> (n_GetUrl));
			return cb_getUrl;
		}

		/// <summary>
		/// Returns the override's Url to Java as a new string reference, or null.
		/// </summary>
		static IntPtr n_GetUrl (IntPtr jnienv, IntPtr native__this)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Meldarex.IO.Braderen.Model.WMPromotionObject> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.NewString (__this.Url);
		}

		/// <summary>
		/// Read-only string from getUrl, converted and freed like the other string getters.
		/// </summary>
		public virtual unsafe string Url {
			[global::Android.Runtime.Register ("getUrl", "()Ljava/lang/String;", "GetGetUrlHandler")]
			get {
				const string __id = "getUrl.()Ljava/lang/String;";
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Delegate cache for didReachCappingLimit, bound to a method rather than a property getter
		/// because the Java name has no get or is prefix.
		/// </summary>
		static Delegate cb_didReachCappingLimit;
		static Delegate GetDidReachCappingLimitHandler ()
		{
			if (cb_didReachCappingLimit == null)
				cb_didReachCappingLimit = JNINativeWrapper.CreateDelegate (new Func<IntPtr, IntPtr, bool> (n_DidReachCappingLimit));
			return cb_didReachCappingLimit;
		}

		static bool n_DidReachCappingLimit (IntPtr jnienv, IntPtr native__this)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Meldarex.IO.Braderen.Model.WMPromotionObject> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.DidReachCappingLimit ();
		}

		/// <summary>
		/// The result comes from the Java object on each call and is not cached here.
		/// </summary>
		[global::Android.Runtime.Register ("didReachCappingLimit", "()Z", "GetDidReachCappingLimitHandler")]
		public virtual unsafe bool DidReachCappingLimit ()
		{
			const string __id = "didReachCappingLimit.()Z";
			bool __rm = _members.InstanceMethods.InvokeVirtualBooleanMethod (__id, this, null);
			return __rm;
		}

		static Delegate cb_didReachInSessionCappingLimit;
		static Delegate GetDidReachInSessionCappingLimitHandler ()
		{
			if (cb_didReachInSessionCappingLimit == null)
				cb_didReachInSessionCappingLimit = JNINativeWrapper.CreateDelegate (new Func<IntPtr, IntPtr, bool> (n_DidReachInSessionCappingLimit));
			return cb_didReachInSessionCappingLimit;
		}

		/// <summary>
		/// Forwards Java's didReachInSessionCappingLimit call to the managed override.
		/// </summary>
		static bool n_DidReachInSessionCappingLimit (IntPtr jnienv, IntPtr native__this)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Meldarex.IO.Braderen.Model.WMPromotionObject> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.DidReachInSessionCappingLimit ();
		}

		/// <summary>
		/// A separate Java check from DidReachCappingLimit, also answered by the Java object on
		/// every call.
		/// </summary>
		[global::Android.Runtime.Register ("didReachInSessionCappingLimit", "()Z", "GetDidReachInSessionCappingLimitHandler")]
		public virtual unsafe bool DidReachInSessionCappingLimit ()
		{
			const string __id = "didReachInSessionCappingLimit.()Z";
			bool __rm = _members.InstanceMethods.InvokeVirtualBooleanMethod (__id, this, null);
			return __rm;
		}

		/// <summary>
		/// Uses an Action delegate because increaseDisplayCount takes nothing and returns void.
		/// </summary>
		static Delegate cb_increaseDisplayCount;
		static Delegate GetIncreaseDisplayCountHandler ()
		{
			if (cb_increaseDisplayCount == null)
				cb_increaseDisplayCount = JNINativeWrapper.CreateDelegate (new Action<IntPtr, IntPtr> (n_IncreaseDisplayCount));
			return cb_increaseDisplayCount;
		}

		static void n_IncreaseDisplayCount (IntPtr jnienv, IntPtr native__this)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Meldarex.IO.Braderen.Model.WMPromotionObject> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.IncreaseDisplayCount ();
		}

		/// <summary>
		/// Runs the Java method, which returns nothing. Whatever state it changes is read back
		/// through the Java object, such as through DisplayCount.
		/// </summary>
		[global::Android.Runtime.Register ("increaseDisplayCount", "()V", "GetIncreaseDisplayCountHandler")]
		public virtual unsafe void IncreaseDisplayCount ()
		{
			const string __id = "increaseDisplayCount.()V";
			_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, null);
		}

		/// <summary>
		/// Static factory with an empty handler argument, since a static Java method cannot be
		/// overridden from a managed subclass.
		/// </summary>
		[global::Android.Runtime.Register ("promotionWithData", "(Lorg/json/JSONObject;)Labbi/io/braderen/model/WMPromotionObject;", "")]
		public static unsafe global::Meldarex.IO.Braderen.Model.WMPromotionObject PromotionWithData (global::Org.Json.JSONObject p0)
		{
			// The result type in this key is part of the Java method's signature, so it must match
			// the Java declaration exactly or the lookup fails.
			const string __id = "promotionWithData.(Lorg/json/JSONObject;)Labbi/io/braderen/model/WMPromotionObject;";
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			// A null JSONObject is passed as a JNI null reference, as in the JSONObject
			// constructor.
			__args [0] = new JniArgumentValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			// StaticMethods calls on the class itself, so no instance handle is involved.
			var __rm = _members.StaticMethods.InvokeObjectMethod (__id, __args);
			// GetObject reuses the managed peer already registered for the returned Java object,
			// or wraps it in a new one. A null result stays null.
			return global::Java.Lang.Object.GetObject<global::Meldarex.IO.Braderen.Model.WMPromotionObject> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		}

		static Delegate cb_setImpressionSent;
		static Delegate GetSetImpressionSentHandler ()
		{
			if (cb_setImpressionSent == null)
				cb_setImpressionSent = JNINativeWrapper.CreateDelegate (new Action<IntPtr, IntPtr> (n_SetImpressionSent));
			return cb_setImpressionSent;
		}

		/// <summary>
		/// Forwards Java's setImpressionSent call to the managed override.
		/// </summary>
		static void n_SetImpressionSent (IntPtr jnienv, IntPtr native__this)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Meldarex.IO.Braderen.Model.WMPromotionObject> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.SetImpressionSent ();
		}

		/// <summary>
		/// Takes no value. It only asks the Java object to run setImpressionSent.
		/// </summary>
		[global::Android.Runtime.Register ("setImpressionSent", "()V", "GetSetImpressionSentHandler")]
		public virtual unsafe void SetImpressionSent ()
		{
			const string __id = "setImpressionSent.()V";
			_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, null);
		}

		static Delegate cb_shouldAnimate;
		static Delegate GetShouldAnimateHandler ()
		{
			if (cb_shouldAnimate == null)
				cb_shouldAnimate = JNINativeWrapper.CreateDelegate (new Func<IntPtr, IntPtr, bool> (n_ShouldAnimate));
			return cb_shouldAnimate;
		}

		/// <summary>
		/// Forwards Java's shouldAnimate call to the managed override.
		/// </summary>
		static bool n_ShouldAnimate (IntPtr jnienv, IntPtr native__this)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Meldarex.IO.Braderen.Model.WMPromotionObject> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.ShouldAnimate ();
		}

		/// <summary>
		/// The answer comes from the Java object on each call.
		/// </summary>
		[global::Android.Runtime.Register ("shouldAnimate", "()Z", "GetShouldAnimateHandler")]
		public virtual unsafe bool ShouldAnimate ()
		{
			const string __id = "shouldAnimate.()Z";
			bool __rm = _members.InstanceMethods.InvokeVirtualBooleanMethod (__id, this, null);
			return __rm;
		}

		static Delegate cb_toJson;
		static Delegate GetToJsonHandler ()
		{
			if (cb_toJson == null)
				cb_toJson = JNINativeWrapper.CreateDelegate (new Func<IntPtr, IntPtr, IntPtr> (n_ToJson));
			return cb_toJson;
		}

		/// <summary>
		/// Hands the override's JSONObject to Java as a local reference, or null.
		/// </summary>
		static IntPtr n_ToJson (IntPtr jnienv, IntPtr native__this)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Meldarex.IO.Braderen.Model.WMPromotionObject> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.ToJson ());
		}

		/// <summary>
		/// Asks the Java object for a JSONObject form of itself. The reply is wrapped as a managed
		/// JSONObject peer.
		/// </summary>
		[global::Android.Runtime.Register ("toJson", "()Lorg/json/JSONObject;", "GetToJsonHandler")]
		public virtual unsafe global::Org.Json.JSONObject ToJson ()
		{
			const string __id = "toJson.()Lorg/json/JSONObject;";
			var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
			// TransferLocalRef lets the wrapper take over the returned reference, so the caller
			// has nothing to release.
			return global::Java.Lang.Object.GetObject<global::Org.Json.JSONObject> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		}

		static Delegate cb_wasImpressionSent;
		static Delegate GetWasImpressionSentHandler ()
		{
			if (cb_wasImpressionSent == null)
				cb_wasImpressionSent = JNINativeWrapper.CreateDelegate (new Func<IntPtr, IntPtr, bool> (n_WasImpressionSent));
			return cb_wasImpressionSent;
		}

		/// <summary>
		/// Forwards Java's wasImpressionSent call to the managed override.
		/// </summary>
		static bool n_WasImpressionSent (IntPtr jnienv, IntPtr native__this)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Meldarex.IO.Braderen.Model.WMPromotionObject> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.WasImpressionSent ();
		}

		/// <summary>
		/// Returns the Java object's wasImpressionSent answer as a managed bool on every call.
		/// </summary>
		[global::Android.Runtime.Register ("wasImpressionSent", "()Z", "GetWasImpressionSentHandler")]
		public virtual unsafe bool WasImpressionSent ()
		{
			const string __id = "wasImpressionSent.()Z";
			bool __rm = _members.InstanceMethods.InvokeVirtualBooleanMethod (__id, this, null);
			return __rm;
		}

	}
}
