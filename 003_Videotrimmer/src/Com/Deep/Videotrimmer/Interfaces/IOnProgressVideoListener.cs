/*
 * Bridges the Java OnProgressVideoListener callback, whose single method passes two ints and a
 * float, into .NET in both directions. IOnProgressVideoListenerInvoker wraps a Java object that
 * already implements the interface, so managed code can call updateProgress through JNI. Its
 * static n_UpdateProgress_IIF carries calls from Java to a managed implementation.
 * IOnProgressVideoListenerImplementor goes the other way: it creates a Java peer whose
 * UpdateProgress raises the Handler delegate with an UpdateProgressEventArgs holding the same
 * three values and the sender captured at construction.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Deep.Videotrimmer.Interfaces
{
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.deep.videotrimmer.interfaces']/interface[@name='OnProgressVideoListener']"
	[Register ("com/deep/videotrimmer/interfaces/OnProgressVideoListener", "", "Com.Deep.Videotrimmer.Interfaces.IOnProgressVideoListenerInvoker")]
	public interface IOnProgressVideoListener : IJavaObject {

		// Metadata.xml XPath method reference: path="/api/package[@name='com.deep.videotrimmer.interfaces']/interface[@name='OnProgressVideoListener']/method[@name='updateProgress' and count(parameter)=3 and parameter[1][@type='int'] and parameter[2][@type='int'] and parameter[3][@type='float']]"
		[Register ("updateProgress", "(IIF)V", "GetUpdateProgress_IIFHandler:Com.Deep.Videotrimmer.Interfaces.IOnProgressVideoListenerInvoker, Videotrimmer")]
		void UpdateProgress (int p0, int p1, float p2);

	}

	[global::Android.Runtime.Register ("com/deep/videotrimmer/interfaces/OnProgressVideoListener", DoNotGenerateAcw=true)]
	internal class IOnProgressVideoListenerInvoker : global::Java.Lang.Object, IOnProgressVideoListener {

		/// <summary>
		/// Peer metadata for the Java interface type. java_class_ref reads the interface's class
		/// handle from it, and Validate uses that handle for its instance check.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/deep/videotrimmer/interfaces/OnProgressVideoListener", typeof (IOnProgressVideoListenerInvoker));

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
		/// Global reference to the runtime class of the wrapped Java object. The constructor sets
		/// it and Dispose releases it. The updateProgress method ID is looked up against this
		/// class, not against the interface.
		/// </summary>
		IntPtr class_ref;

		public static new IOnProgressVideoListener? GetObject (IntPtr handle, JniHandleOwnership transfer)
		{
			return global::Java.Lang.Object.GetObject<IOnProgressVideoListener> (handle, transfer);
		}

		static IntPtr Validate (IntPtr handle)
		{
			// Rejects a handle whose Java object does not implement OnProgressVideoListener, so
			// the base constructor never adopts an object of the wrong type. The exception message
			// names the object's actual Java class.
			if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
						JNIEnv.GetClassNameFromInstance (handle), "com.deep.videotrimmer.interfaces.OnProgressVideoListener"));
			return handle;
		}

		protected override void Dispose (bool disposing)
		{
			// The global reference is deleted and then the field is zeroed. A second Dispose call
			// therefore skips the delete instead of freeing the same reference twice.
			if (this.class_ref != IntPtr.Zero)
				JNIEnv.DeleteGlobalRef (this.class_ref);
			this.class_ref = IntPtr.Zero;
			base.Dispose (disposing);
		}

		public IOnProgressVideoListenerInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			// GetObjectClass returns a local reference that is valid only in the current JNI
			// frame. It is promoted to a global reference that lasts as long as the instance, and
			// the local one is freed at once.
			IntPtr local_ref = JNIEnv.GetObjectClass (Handle);
			this.class_ref = JNIEnv.NewGlobalRef (local_ref);
			JNIEnv.DeleteLocalRef (local_ref);
		}

		[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Trimming", "IL2045", Justification = "Delegate marshaling cannot statically discover the created delegate instance.")]
		static Delegate? cb_updateProgress_IIF;
#pragma warning disable 0169
		static Delegate GetUpdateProgress_IIFHandler ()
		{
			// The delegate is built on the first request and kept in a static field, so every
			// later lookup of this connector returns that same instance.
			if (cb_updateProgress_IIF == null)
				cb_updateProgress_IIF = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPIIF_V) n_UpdateProgress_IIF);
			return cb_updateProgress_IIF;
		}

		static void n_UpdateProgress_IIF (IntPtr jnienv, IntPtr native__this, int p0, int p1, float p2)
		{
			// Entry point for calls from Java. It finds the managed object behind native__this
			// without taking ownership of the handle and forwards the three values unchanged.
			global::Com.Deep.Videotrimmer.Interfaces.IOnProgressVideoListener __this = global::Java.Lang.Object.GetObject<global::Com.Deep.Videotrimmer.Interfaces.IOnProgressVideoListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.UpdateProgress (p0, p1, p2);
		}
#pragma warning restore 0169

		IntPtr id_updateProgress_IIF;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.deep.videotrimmer.interfaces']/interface[@name='OnProgressVideoListener']/method[@name='updateProgress' and count(parameter)=3 and parameter[1][@type='int'] and parameter[2][@type='int'] and parameter[3][@type='float']]"
		public unsafe void UpdateProgress (int p0, int p1, float p2)
		{
			// The method ID is resolved on the first call and then cached in this instance's
			// field.
			if (id_updateProgress_IIF == IntPtr.Zero)
				id_updateProgress_IIF = JNIEnv.GetMethodID (class_ref, "updateProgress", "(IIF)V");
			// The argument slots follow the (IIF)V signature. For UpdateProgress(3, 10, 0.5f),
			// slot 0 holds 3, slot 1 holds 10 and slot 2 holds 0.5.
			JValue* __args = stackalloc JValue [3];
			__args [0] = new JValue (p0);
			__args [1] = new JValue (p1);
			__args [2] = new JValue (p2);
			JNIEnv.CallVoidMethod  (((global::Java.Lang.Object) this).Handle, id_updateProgress_IIF, __args);
		}

	}

	/// <summary>
	/// P0, P1 and P2 carry the three values given to UpdateProgress, in order.
	/// </summary>
	public class UpdateProgressEventArgs : global::System.EventArgs {
		int p0;
		int p1;
		float p2;

		public UpdateProgressEventArgs (int p0, int p1, float p2)
		{
			this.p0 = p0;
			this.p1 = p1;
			this.p2 = p2;
		}

		public int P0 {
			get { return p0; }
		}

		public int P1 {
			get { return p1; }
		}

		public float P2 {
			get { return p2; }
		}
	}

	[global::Android.Runtime.Register ("mono/com/deep/videotrimmer/interfaces/OnProgressVideoListenerImplementor")]
	internal sealed class IOnProgressVideoListenerImplementor : global::Java.Lang.Object, IOnProgressVideoListener {
		object sender;

		/// <summary>
		/// StartCreateInstance makes the Java peer through its no-argument constructor, and the
		/// base takes ownership of that local reference. FinishCreateInstance then completes
		/// construction, and only after that is sender stored.
		/// </summary>
		public IOnProgressVideoListenerImplementor (object sender): base (
			Android.Runtime.JNIEnv.StartCreateInstance ("mono/com/deep/videotrimmer/interfaces/OnProgressVideoListenerImplementor", "()V"),
			JniHandleOwnership.TransferLocalRef)
		{
			Android.Runtime.JNIEnv.FinishCreateInstance (((global::Java.Lang.Object) this).Handle, "()V");
			this.sender = sender;
		}

		/// <summary>
		/// The interface has one method, so its handler field is named plain Handler.
		/// </summary>
		internal static bool __IsEmpty (IOnProgressVideoListenerImplementor value)
		{
			return value.Handler == null;
		}

		public EventHandler<UpdateProgressEventArgs>? Handler;
		public void UpdateProgress (int p0, int p1, float p2)
		{
			// The field is copied first so that the null check and the call see the same delegate
			// even if Handler is reassigned in between. With no handler attached, the call does
			// nothing.
			EventHandler<UpdateProgressEventArgs>? handler = Handler;
			if (handler != null)
				handler (sender, new UpdateProgressEventArgs (p0, p1, p2));
		}
	}
}
