/*
 * Links the Java OnTrimVideoListener to .NET in both directions. The listener has a no-argument
 * cancelAction and a getResult that hands over an android.net.Uri. IOnTrimVideoListenerInvoker
 * lets managed code call a Java implementation through JNI, and it receives Java calls through
 * n_CancelAction and n_GetResult_Landroid_net_Uri_. IOnTrimVideoListenerImplementor creates a Java
 * peer that turns cancelAction into a plain EventHandler call with empty EventArgs, and getResult
 * into a GetResultEventArgs carrying the Uri. Each call reaches the handler field set for it.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Deep.Videotrimmer.Interfaces
{

	// Metadata.xml XPath interface reference: path="/api/package[@name='com.deep.videotrimmer.interfaces']/interface[@name='OnTrimVideoListener']"
	[Register ("com/deep/videotrimmer/interfaces/OnTrimVideoListener", "", "Com.Deep.Videotrimmer.Interfaces.IOnTrimVideoListenerInvoker")]
	public interface IOnTrimVideoListener : IJavaObject {

		// Metadata.xml XPath method reference: path="/api/package[@name='com.deep.videotrimmer.interfaces']/interface[@name='OnTrimVideoListener']/method[@name='cancelAction' and count(parameter)=0]"
		[Register ("cancelAction", "()V", "GetCancelActionHandler:Com.Deep.Videotrimmer.Interfaces.IOnTrimVideoListenerInvoker, Videotrimmer")]
		void CancelAction ();

		// Metadata.xml XPath method reference: path="/api/package[@name='com.deep.videotrimmer.interfaces']/interface[@name='OnTrimVideoListener']/method[@name='getResult' and count(parameter)=1 and parameter[1][@type='android.net.Uri']]"
		[Register ("getResult", "(Landroid/net/Uri;)V", "GetGetResult_Landroid_net_Uri_Handler:Com.Deep.Videotrimmer.Interfaces.IOnTrimVideoListenerInvoker, Videotrimmer")]
		void GetResult (global::Android.Net.Uri p0);

	}

	[global::Android.Runtime.Register ("com/deep/videotrimmer/interfaces/OnTrimVideoListener", DoNotGenerateAcw=true)]
	internal class IOnTrimVideoListenerInvoker : global::Java.Lang.Object, IOnTrimVideoListener {

		static readonly JniPeerMembers _members = new XAPeerMembers ("com/deep/videotrimmer/interfaces/OnTrimVideoListener", typeof (IOnTrimVideoListenerInvoker));

		/// <summary>
		/// Class handle of the Java interface itself. Validate checks incoming handles against it.
		/// </summary>
		static IntPtr java_class_ref {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Global reference to the wrapped object's concrete class, used for both method lookups
		/// and released in Dispose.
		/// </summary>
		IntPtr class_ref;

		public static new IOnTrimVideoListener? GetObject (IntPtr handle, JniHandleOwnership transfer)
		{
			return global::Java.Lang.Object.GetObject<IOnTrimVideoListener> (handle, transfer);
		}
		static IntPtr Validate (IntPtr handle)
		{
			// Throws InvalidCastException, naming the real Java class, when the handle's object
			// does not implement OnTrimVideoListener. Otherwise the handle is passed on to the
			// base constructor.
			if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
						JNIEnv.GetClassNameFromInstance (handle), "com.deep.videotrimmer.interfaces.OnTrimVideoListener"));
			return handle;
		}

		protected override void Dispose (bool disposing)
		{
			// Zeroing the field after the delete means a repeated Dispose does not release
			// class_ref twice.
			if (this.class_ref != IntPtr.Zero)
				JNIEnv.DeleteGlobalRef (this.class_ref);
			this.class_ref = IntPtr.Zero;
			base.Dispose (disposing);
		}
			
		public IOnTrimVideoListenerInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			// The local class reference is promoted to a global one, so it survives beyond this
			// JNI frame, and the local reference is then freed.
			IntPtr local_ref = JNIEnv.GetObjectClass (Handle);
			this.class_ref  = JNIEnv.NewGlobalRef (local_ref);
			JNIEnv.DeleteLocalRef (local_ref);
		}

		[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Trimming", "IL2045", Justification = "Delegate marshaling cannot statically discover the created delegate instance.")]
		static Delegate? cb_cancelAction;
#pragma warning disable 0169
		static Delegate GetCancelActionHandler ()
		{
			// The delegate for n_CancelAction is created once and shared through this static
			// field.
			if (cb_cancelAction == null)
				cb_cancelAction = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_CancelAction);
			return cb_cancelAction;
		}

		static void n_CancelAction (IntPtr jnienv, IntPtr native__this)
		{
			// Finds the managed listener behind the Java receiver without taking ownership and
			// calls its CancelAction.
			global::Com.Deep.Videotrimmer.Interfaces.IOnTrimVideoListener __this = global::Java.Lang.Object.GetObject<global::Com.Deep.Videotrimmer.Interfaces.IOnTrimVideoListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.CancelAction ();
		}
#pragma warning restore 0169

		IntPtr id_cancelAction;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.deep.videotrimmer.interfaces']/interface[@name='OnTrimVideoListener']/method[@name='cancelAction' and count(parameter)=0]"
		public unsafe void CancelAction ()
		{
			// cancelAction takes no arguments, so unlike GetResult no JValue buffer is built and
			// the argument-free call is used.
			if (id_cancelAction == IntPtr.Zero)
				id_cancelAction = JNIEnv.GetMethodID (class_ref, "cancelAction", "()V");
			JNIEnv.CallVoidMethod  (((global::Java.Lang.Object) this).Handle, id_cancelAction);
		}

		[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Trimming", "IL2045", Justification = "Delegate marshaling cannot statically discover the created delegate instance.")]
		static Delegate? cb_getResult_Landroid_net_Uri_;
#pragma warning disable 0169
		static Delegate GetGetResult_Landroid_net_Uri_Handler ()
		{
			// Built on the first request and reused for every later one.
			if (cb_getResult_Landroid_net_Uri_ == null)
				cb_getResult_Landroid_net_Uri_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_GetResult_Landroid_net_Uri_);
			return cb_getResult_Landroid_net_Uri_;
		}

		static void n_GetResult_Landroid_net_Uri_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Deep.Videotrimmer.Interfaces.IOnTrimVideoListener __this = global::Java.Lang.Object.GetObject<global::Com.Deep.Videotrimmer.Interfaces.IOnTrimVideoListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// The Uri handle is wrapped without taking ownership. A null from Java reaches
			// GetResult as null despite the non-null parameter on the interface.
			global::Android.Net.Uri? p0 = global::Java.Lang.Object.GetObject<global::Android.Net.Uri> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.GetResult (p0!);
		}
#pragma warning restore 0169

		IntPtr id_getResult_Landroid_net_Uri_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.deep.videotrimmer.interfaces']/interface[@name='OnTrimVideoListener']/method[@name='getResult' and count(parameter)=1 and parameter[1][@type='android.net.Uri']]"
		public unsafe void GetResult (global::Android.Net.Uri? p0)
		{
			if (id_getResult_Landroid_net_Uri_ == IntPtr.Zero)
				id_getResult_Landroid_net_Uri_ = JNIEnv.GetMethodID (class_ref, "getResult", "(Landroid/net/Uri;)V");
			// A single slot holds the Uri, matching (Landroid/net/Uri;)V.
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);
			JNIEnv.CallVoidMethod  (((global::Java.Lang.Object) this).Handle, id_getResult_Landroid_net_Uri_, __args);
		}

	}

	/// <summary>
	/// Holds the Uri given to GetResult, which may be null.
	/// </summary>
	public class GetResultEventArgs : global::System.EventArgs {
		global::Android.Net.Uri? p0;

		public GetResultEventArgs (global::Android.Net.Uri? p0)
		{
			this.p0 = p0;
		}

		public global::Android.Net.Uri? P0 {
			get { return p0; }
		}
	}

	[global::Android.Runtime.Register ("mono/com/deep/videotrimmer/interfaces/OnTrimVideoListenerImplementor")]
	internal sealed class IOnTrimVideoListenerImplementor : global::Java.Lang.Object, IOnTrimVideoListener {
		/// <summary>
		/// Passed as sender to both handlers.
		/// </summary>
		object sender;
		public IOnTrimVideoListenerImplementor (object sender): base (
			Android.Runtime.JNIEnv.StartCreateInstance ("mono/com/deep/videotrimmer/interfaces/OnTrimVideoListenerImplementor", "()V"),
			JniHandleOwnership.TransferLocalRef)
		{
			// Completes the Java peer started in the base constructor call before the sender is
			// stored.
			Android.Runtime.JNIEnv.FinishCreateInstance (((global::Java.Lang.Object) this).Handle, "()V");
			this.sender = sender;
		}

		internal static bool __IsEmpty (IOnTrimVideoListenerImplementor value)
		{
			// Returns true only when neither the cancel handler nor the result handler is
			// attached. Setting either one makes the implementor non-empty.
			return value.CancelActionHandler == null && value.GetResultHandler == null;
		}

		public EventHandler? CancelActionHandler;
		public void CancelAction ()
		{
			// With a handler attached, cancel is reported with a new empty EventArgs, since
			// cancelAction carries no data.
			EventHandler? handler = CancelActionHandler;
			if (handler != null)
				handler (sender, new EventArgs ());
		}

		public EventHandler<GetResultEventArgs>? GetResultHandler;
		public void GetResult (global::Android.Net.Uri? p0)
		{
			// Same copy-then-check pattern as above. The Uri, possibly null, is wrapped in a
			// GetResultEventArgs.
			EventHandler<GetResultEventArgs>? handler = GetResultHandler;
			if (handler != null)
				handler (sender, new GetResultEventArgs (p0));
		}
	}
}
