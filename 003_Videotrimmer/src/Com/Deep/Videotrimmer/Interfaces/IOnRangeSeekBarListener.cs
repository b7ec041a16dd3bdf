/*
 * Connects the Java OnRangeSeekBarListener to .NET in both directions. The listener reports the
 * create, seek, seek-start and seek-stop moments of a RangeSeekBarView, each with an int and a
 * float. IOnRangeSeekBarListenerInvoker wraps a Java listener so that managed calls to its four
 * methods go through JNI. Its four static n_ methods route calls from Java to a managed
 * implementation, turning the view handle back into a RangeSeekBarView.
 * IOnRangeSeekBarListenerImplementor creates a Java peer whose four methods each raise their own
 * handler field, with a matching EventArgs type and the sender given at construction. A handler
 * left null makes its callback a no-op.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Deep.Videotrimmer.Interfaces
{
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.deep.videotrimmer.interfaces']/interface[@name='OnRangeSeekBarListener']"
	[Register ("com/deep/videotrimmer/interfaces/OnRangeSeekBarListener", "", "Com.Deep.Videotrimmer.Interfaces.IOnRangeSeekBarListenerInvoker")]
	public interface IOnRangeSeekBarListener : IJavaObject {

		// Metadata.xml XPath method reference: path="/api/package[@name='com.deep.videotrimmer.interfaces']/interface[@name='OnRangeSeekBarListener']/method[@name='onCreate' and count(parameter)=3 and parameter[1][@type='com.deep.videotrimmer.view.RangeSeekBarView'] and parameter[2][@type='int'] and parameter[3][@type='float']]"
		[Register ("onCreate", "(Lcom/deep/videotrimmer/view/RangeSeekBarView;IF)V", "GetOnCreate_Lcom_deep_videotrimmer_view_RangeSeekBarView_IFHandler:Com.Deep.Videotrimmer.Interfaces.IOnRangeSeekBarListenerInvoker, Videotrimmer")]
		void OnCreate (global::Com.Deep.Videotrimmer.View.RangeSeekBarView p0, int p1, float p2);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.deep.videotrimmer.interfaces']/interface[@name='OnRangeSeekBarListener']/method[@name='onSeek' and count(parameter)=3 and parameter[1][@type='com.deep.videotrimmer.view.RangeSeekBarView'] and parameter[2][@type='int'] and parameter[3][@type='float']]"
		[Register ("onSeek", "(Lcom/deep/videotrimmer/view/RangeSeekBarView;IF)V", "GetOnSeek_Lcom_deep_videotrimmer_view_RangeSeekBarView_IFHandler:Com.Deep.Videotrimmer.Interfaces.IOnRangeSeekBarListenerInvoker, Videotrimmer")]
		void OnSeek (global::Com.Deep.Videotrimmer.View.RangeSeekBarView p0, int p1, float p2);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.deep.videotrimmer.interfaces']/interface[@name='OnRangeSeekBarListener']/method[@name='onSeekStart' and count(parameter)=3 and parameter[1][@type='com.deep.videotrimmer.view.RangeSeekBarView'] and parameter[2][@type='int'] and parameter[3][@type='float']]"
		[Register ("onSeekStart", "(Lcom/deep/videotrimmer/view/RangeSeekBarView;IF)V", "GetOnSeekStart_Lcom_deep_videotrimmer_view_RangeSeekBarView_IFHandler:Com.Deep.Videotrimmer.Interfaces.IOnRangeSeekBarListenerInvoker, Videotrimmer")]
		void OnSeekStart (global::Com.Deep.Videotrimmer.View.RangeSeekBarView p0, int p1, float p2);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.deep.videotrimmer.interfaces']/interface[@name='OnRangeSeekBarListener']/method[@name='onSeekStop' and count(parameter)=3 and parameter[1][@type='com.deep.videotrimmer.view.RangeSeekBarView'] and parameter[2][@type='int'] and parameter[3][@type='float']]"
		[Register ("onSeekStop", "(Lcom/deep/videotrimmer/view/RangeSeekBarView;IF)V", "GetOnSeekStop_Lcom_deep_videotrimmer_view_RangeSeekBarView_IFHandler:Com.Deep.Videotrimmer.Interfaces.IOnRangeSeekBarListenerInvoker, Videotrimmer")]
		void OnSeekStop (global::Com.Deep.Videotrimmer.View.RangeSeekBarView p0, int p1, float p2);

	}

	[global::Android.Runtime.Register ("com/deep/videotrimmer/interfaces/OnRangeSeekBarListener", DoNotGenerateAcw=true)]
	internal class IOnRangeSeekBarListenerInvoker : global::Java.Lang.Object, IOnRangeSeekBarListener {

		/// <summary>
		/// Peer metadata for the Java interface. java_class_ref reads the interface's class handle
		/// from it, and in this class that handle is used only by Validate.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/deep/videotrimmer/interfaces/OnRangeSeekBarListener", typeof (IOnRangeSeekBarListenerInvoker));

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
			// Returns the per-instance class reference captured by the constructor. It becomes
			// zero once Dispose has run.
			get { return class_ref; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Global reference to the concrete Java class of the wrapped object. All four method IDs
		/// in this class are resolved against it.
		/// </summary>
		IntPtr class_ref;

		/// <summary>
		/// Returns the managed wrapper for a Java handle, typed as the listener interface. The
		/// transfer argument decides who owns the handle afterwards.
		/// </summary>
		public static new IOnRangeSeekBarListener? GetObject (IntPtr handle, JniHandleOwnership transfer)
		{
			return global::Java.Lang.Object.GetObject<IOnRangeSeekBarListener> (handle, transfer);
		}

		static IntPtr Validate (IntPtr handle)
		{
			// This type check runs before the base constructor adopts the handle. A Java object
			// that does not implement OnRangeSeekBarListener raises InvalidCastException naming
			// its real class.
			if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
						JNIEnv.GetClassNameFromInstance (handle), "com.deep.videotrimmer.interfaces.OnRangeSeekBarListener"));
			return handle;
		}

		protected override void Dispose (bool disposing)
		{
			// The field is zeroed after the delete, so calling Dispose again does not delete
			// class_ref a second time.
			if (this.class_ref != IntPtr.Zero)
				JNIEnv.DeleteGlobalRef (this.class_ref);
			this.class_ref = IntPtr.Zero;
			base.Dispose (disposing);
		}

		public IOnRangeSeekBarListenerInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			// The class comes back as a frame-local reference. It is kept as a global reference so
			// the method lookups below can use it on later calls, and the local reference is
			// released immediately.
			IntPtr local_ref = JNIEnv.GetObjectClass (Handle);
			this.class_ref = JNIEnv.NewGlobalRef (local_ref);
			JNIEnv.DeleteLocalRef (local_ref);
		}

		[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Trimming", "IL2045", Justification = "Delegate marshaling cannot statically discover the created delegate instance.")]
		static Delegate? cb_onCreate_Lcom_deep_videotrimmer_view_RangeSeekBarView_IF;
#pragma warning disable 0169
		/// <summary>
		/// This is the connector named in the Register attribute of OnCreate. The delegate wrapping
		/// n_OnCreate is created on the first request and reused after that.
		/// </summary>
		static Delegate GetOnCreate_Lcom_deep_videotrimmer_view_RangeSeekBarView_IFHandler ()
		{
			if (cb_onCreate_Lcom_deep_videotrimmer_view_RangeSeekBarView_IF == null)
				cb_onCreate_Lcom_deep_videotrimmer_view_RangeSeekBarView_IF = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLIF_V) n_OnCreate_Lcom_deep_videotrimmer_view_RangeSeekBarView_IF);
			return cb_onCreate_Lcom_deep_videotrimmer_view_RangeSeekBarView_IF;
		}

		static void n_OnCreate_Lcom_deep_videotrimmer_view_RangeSeekBarView_IF (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, int p1, float p2)
		{
			// Neither handle is owned here (DoNotTransfer), so nothing is released. p0 is null
			// when Java passes null; the ! only silences the nullable warning for a parameter the
			// interface declares non-null.
			global::Com.Deep.Videotrimmer.Interfaces.IOnRangeSeekBarListener __this = global::Java.Lang.Object.GetObject<global::Com.Deep.Videotrimmer.Interfaces.IOnRangeSeekBarListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::Com.Deep.Videotrimmer.View.RangeSeekBarView? p0 = global::Java.Lang.Object.GetObject<global::Com.Deep.Videotrimmer.View.RangeSeekBarView> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.OnCreate (p0!, p1, p2);
		}
#pragma warning restore 0169

		IntPtr id_onCreate_Lcom_deep_videotrimmer_view_RangeSeekBarView_IF;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.deep.videotrimmer.interfaces']/interface[@name='OnRangeSeekBarListener']/method[@name='onCreate' and count(parameter)=3 and parameter[1][@type='com.deep.videotrimmer.view.RangeSeekBarView'] and parameter[2][@type='int'] and parameter[3][@type='float']]"
		public unsafe void OnCreate (global::Com.Deep.Videotrimmer.View.RangeSeekBarView? p0, int p1, float p2)
		{
			// Resolved on the first call against class_ref, the concrete class of the wrapped
			// object, and cached in an instance field, so each invoker does this lookup once.
			if (id_onCreate_Lcom_deep_videotrimmer_view_RangeSeekBarView_IF == IntPtr.Zero)
				id_onCreate_Lcom_deep_videotrimmer_view_RangeSeekBarView_IF = JNIEnv.GetMethodID (class_ref, "onCreate", "(Lcom/deep/videotrimmer/view/RangeSeekBarView;IF)V");
			JValue* __args = stackalloc JValue [3];
			// JValue(p0) places the view's Java object in slot 0. Slots 1 and 2 carry the int and
			// the float, in the order of the signature
			// (Lcom/deep/videotrimmer/view/RangeSeekBarView;IF)V.
			__args [0] = new JValue (p0);
			__args [1] = new JValue (p1);
			__args [2] = new JValue (p2);
			JNIEnv.CallVoidMethod  (((global::Java.Lang.Object) this).Handle, id_onCreate_Lcom_deep_videotrimmer_view_RangeSeekBarView_IF, __args);
		}

		[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Trimming", "IL2045", Justification = "Delegate marshaling cannot statically discover the created delegate instance.")]
		static Delegate? cb_onSeek_Lcom_deep_videotrimmer_view_RangeSeekBarView_IF;
#pragma warning disable 0169
		/// <summary>
		/// Same lazy static caching as the OnCreate connector, here wrapping n_OnSeek.
		/// </summary>
		static Delegate GetOnSeek_Lcom_deep_videotrimmer_view_RangeSeekBarView_IFHandler ()
		{
			if (cb_onSeek_Lcom_deep_videotrimmer_view_RangeSeekBarView_IF == null)
				cb_onSeek_Lcom_deep_videotrimmer_view_RangeSeekBarView_IF = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLIF_V) n_OnSeek_Lcom_deep_videotrimmer_view_RangeSeekBarView_IF);
			return cb_onSeek_Lcom_deep_videotrimmer_view_RangeSeekBarView_IF;
		}

		static void n_OnSeek_Lcom_deep_videotrimmer_view_RangeSeekBarView_IF (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, int p1, float p2)
		{
			// Maps the Java receiver and the view back to managed objects and forwards the call.
			// The int and float pass through unchanged, and the view may arrive as null.
			global::Com.Deep.Videotrimmer.Interfaces.IOnRangeSeekBarListener __this = global::Java.Lang.Object.GetObject<global::Com.Deep.Videotrimmer.Interfaces.IOnRangeSeekBarListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::Com.Deep.Videotrimmer.View.RangeSeekBarView? p0 = global::Java.Lang.Object.GetObject<global::Com.Deep.Videotrimmer.View.RangeSeekBarView> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.OnSeek (p0!, p1, p2);
		}
#pragma warning restore 0169

		IntPtr id_onSeek_Lcom_deep_videotrimmer_view_RangeSeekBarView_IF;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.deep.videotrimmer.interfaces']/interface[@name='OnRangeSeekBarListener']/method[@name='onSeek' and count(parameter)=3 and parameter[1][@type='com.deep.videotrimmer.view.RangeSeekBarView'] and parameter[2][@type='int'] and parameter[3][@type='float']]"
		public unsafe void OnSeek (global::Com.Deep.Videotrimmer.View.RangeSeekBarView? p0, int p1, float p2)
		{
			// The lookup is by name and signature together, so both strings must match the Java
			// onSeek method exactly.
			if (id_onSeek_Lcom_deep_videotrimmer_view_RangeSeekBarView_IF == IntPtr.Zero)
				id_onSeek_Lcom_deep_videotrimmer_view_RangeSeekBarView_IF = JNIEnv.GetMethodID (class_ref, "onSeek", "(Lcom/deep/videotrimmer/view/RangeSeekBarView;IF)V");
			// Three slots, filled in signature order: the view, then the int, then the float.
			JValue* __args = stackalloc JValue [3];
			__args [0] = new JValue (p0);
			__args [1] = new JValue (p1);
			__args [2] = new JValue (p2);
			JNIEnv.CallVoidMethod  (((global::Java.Lang.Object) this).Handle, id_onSeek_Lcom_deep_videotrimmer_view_RangeSeekBarView_IF, __args);
		}

		[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Trimming", "IL2045", Justification = "Delegate marshaling cannot statically discover the created delegate instance.")]
		static Delegate? cb_onSeekStart_Lcom_deep_videotrimmer_view_RangeSeekBarView_IF;
#pragma warning disable 0169
		/// <summary>
		/// Connector for onSeekStart. It builds its delegate once and returns the cached one on
		/// every later request.
		/// </summary>
		static Delegate GetOnSeekStart_Lcom_deep_videotrimmer_view_RangeSeekBarView_IFHandler ()
		{
			if (cb_onSeekStart_Lcom_deep_videotrimmer_view_RangeSeekBarView_IF == null)
				cb_onSeekStart_Lcom_deep_videotrimmer_view_RangeSeekBarView_IF = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLIF_V) n_OnSeekStart_Lcom_deep_videotrimmer_view_RangeSeekBarView_IF);
			return cb_onSeekStart_Lcom_deep_videotrimmer_view_RangeSeekBarView_IF;
		}

		static void n_OnSeekStart_Lcom_deep_videotrimmer_view_RangeSeekBarView_IF (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, int p1, float p2)
		{
			// Forwards a seek-start call from Java to the managed listener, with the same null
			// handling for the view as the other three callbacks.
			global::Com.Deep.Videotrimmer.Interfaces.IOnRangeSeekBarListener __this = global::Java.Lang.Object.GetObject<global::Com.Deep.Videotrimmer.Interfaces.IOnRangeSeekBarListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::Com.Deep.Videotrimmer.View.RangeSeekBarView? p0 = global::Java.Lang.Object.GetObject<global::Com.Deep.Videotrimmer.View.RangeSeekBarView> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.OnSeekStart (p0!, p1, p2);
		}
#pragma warning restore 0169

		IntPtr id_onSeekStart_Lcom_deep_videotrimmer_view_RangeSeekBarView_IF;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.deep.videotrimmer.interfaces']/interface[@name='OnRangeSeekBarListener']/method[@name='onSeekStart' and count(parameter)=3 and parameter[1][@type='com.deep.videotrimmer.view.RangeSeekBarView'] and parameter[2][@type='int'] and parameter[3][@type='float']]"
		public unsafe void OnSeekStart (global::Com.Deep.Videotrimmer.View.RangeSeekBarView? p0, int p1, float p2)
		{
			// The ID is resolved once per invoker and reused on every later OnSeekStart call.
			if (id_onSeekStart_Lcom_deep_videotrimmer_view_RangeSeekBarView_IF == IntPtr.Zero)
				id_onSeekStart_Lcom_deep_videotrimmer_view_RangeSeekBarView_IF = JNIEnv.GetMethodID (class_ref, "onSeekStart", "(Lcom/deep/videotrimmer/view/RangeSeekBarView;IF)V");
			JValue* __args = stackalloc JValue [3];
			__args [0] = new JValue (p0);
			__args [1] = new JValue (p1);
			__args [2] = new JValue (p2);
			// Dispatches onSeekStart on the wrapped Java object with the three packed arguments.
			JNIEnv.CallVoidMethod  (((global::Java.Lang.Object) this).Handle, id_onSeekStart_Lcom_deep_videotrimmer_view_RangeSeekBarView_IF, __args);
		}

		[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Trimming", "IL2045", Justification = "Delegate marshaling cannot statically discover the created delegate instance.")]
		static Delegate? cb_onSeekStop_Lcom_deep_videotrimmer_view_RangeSeekBarView_IF;
#pragma warning disable 0169
		/// <summary>
		/// Connector for onSeekStop, following the same build-once pattern as the other three.
		/// </summary>
		static Delegate GetOnSeekStop_Lcom_deep_videotrimmer_view_RangeSeekBarView_IFHandler ()
		{
			if (cb_onSeekStop_Lcom_deep_videotrimmer_view_RangeSeekBarView_IF == null)
				cb_onSeekStop_Lcom_deep_videotrimmer_view_RangeSeekBarView_IF = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLIF_V) n_OnSeekStop_Lcom_deep_videotrimmer_view_RangeSeekBarView_IF);
			return cb_onSeekStop_Lcom_deep_videotrimmer_view_RangeSeekBarView_IF;
		}

		static void n_OnSeekStop_Lcom_deep_videotrimmer_view_RangeSeekBarView_IF (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, int p1, float p2)
		{
			// Last of the four entry points from Java. It unwraps the receiver and the view
			// without owning either handle.
			global::Com.Deep.Videotrimmer.Interfaces.IOnRangeSeekBarListener __this = global::Java.Lang.Object.GetObject<global::Com.Deep.Videotrimmer.Interfaces.IOnRangeSeekBarListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::Com.Deep.Videotrimmer.View.RangeSeekBarView? p0 = global::Java.Lang.Object.GetObject<global::Com.Deep.Videotrimmer.View.RangeSeekBarView> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.OnSeekStop (p0!, p1, p2);
		}
#pragma warning restore 0169

		IntPtr id_onSeekStop_Lcom_deep_videotrimmer_view_RangeSeekBarView_IF;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.deep.videotrimmer.interfaces']/interface[@name='OnRangeSeekBarListener']/method[@name='onSeekStop' and count(parameter)=3 and parameter[1][@type='com.deep.videotrimmer.view.RangeSeekBarView'] and parameter[2][@type='int'] and parameter[3][@type='float']]"
		public unsafe void OnSeekStop (global::Com.Deep.Videotrimmer.View.RangeSeekBarView? p0, int p1, float p2)
		{
			// Cached after the first lookup, like the other three method IDs in this class.
			if (id_onSeekStop_Lcom_deep_videotrimmer_view_RangeSeekBarView_IF == IntPtr.Zero)
				id_onSeekStop_Lcom_deep_videotrimmer_view_RangeSeekBarView_IF = JNIEnv.GetMethodID (class_ref, "onSeekStop", "(Lcom/deep/videotrimmer/view/RangeSeekBarView;IF)V");
			JValue* __args = stackalloc JValue [3];
			__args [0] = new JValue (p0);
			__args [1] = new JValue (p1);
			__args [2] = new JValue (p2);
			// Invokes onSeekStop on the wrapped Java object. Its argument layout is identical to
			// the other three methods.
			JNIEnv.CallVoidMethod  (((global::Java.Lang.Object) this).Handle, id_onSeekStop_Lcom_deep_videotrimmer_view_RangeSeekBarView_IF, __args);
		}

	}

	/// <summary>
	/// P0 is the RangeSeekBarView given to OnCreate and may be null; P1 and P2 are its index and value.
	/// </summary>
	public class CreateEventArgs : global::System.EventArgs {
		global::Com.Deep.Videotrimmer.View.RangeSeekBarView? p0;
		int p1;
		float p2;

		public CreateEventArgs (global::Com.Deep.Videotrimmer.View.RangeSeekBarView? p0, int p1, float p2)
		{
			this.p0 = p0;
			this.p1 = p1;
			this.p2 = p2;
		}

		public global::Com.Deep.Videotrimmer.View.RangeSeekBarView? P0 {
			get { return p0; }
		}

		public int P1 {
			get { return p1; }
		}

		public float P2 {
			get { return p2; }
		}
	}

	/// <summary>
	/// P0 is the RangeSeekBarView given to OnSeek and may be null; P1 and P2 are its index and value.
	/// </summary>
	public class SeekEventArgs : global::System.EventArgs {
		global::Com.Deep.Videotrimmer.View.RangeSeekBarView? p0;
		int p1;
		float p2;

		public SeekEventArgs (global::Com.Deep.Videotrimmer.View.RangeSeekBarView? p0, int p1, float p2)
		{
			this.p0 = p0;
			this.p1 = p1;
			this.p2 = p2;
		}

		public global::Com.Deep.Videotrimmer.View.RangeSeekBarView? P0 {
			get { return p0; }
		}

		public int P1 {
			get { return p1; }
		}

		public float P2 {
			get { return p2; }
		}
	}

	/// <summary>
	/// P0 is the RangeSeekBarView given to OnSeekStart and may be null; P1 and P2 are its index and value.
	/// </summary>
	public class SeekStartEventArgs : global::System.EventArgs {
		global::Com.Deep.Videotrimmer.View.RangeSeekBarView? p0;
		int p1;
		float p2;

		public SeekStartEventArgs (global::Com.Deep.Videotrimmer.View.RangeSeekBarView? p0, int p1, float p2)
		{
			this.p0 = p0;
			this.p1 = p1;
			this.p2 = p2;
		}

		public global::Com.Deep.Videotrimmer.View.RangeSeekBarView? P0 {
			get { return p0; }
		}

		public int P1 {
			get { return p1; }
		}

		public float P2 {
			get { return p2; }
		}
	}

	/// <summary>
	/// P0 is the RangeSeekBarView given to OnSeekStop and may be null; P1 and P2 are its index and value.
	/// </summary>
	public class SeekStopEventArgs : global::System.EventArgs {
		global::Com.Deep.Videotrimmer.View.RangeSeekBarView? p0;
		int p1;
		float p2;

		public SeekStopEventArgs (global::Com.Deep.Videotrimmer.View.RangeSeekBarView? p0, int p1, float p2)
		{
			this.p0 = p0;
			this.p1 = p1;
			this.p2 = p2;
		}

		public global::Com.Deep.Videotrimmer.View.RangeSeekBarView? P0 {
			get { return p0; }
		}

		public int P1 {
			get { return p1; }
		}

		public float P2 {
			get { return p2; }
		}
	}

	/// <summary>
	/// The Register name is the Java class that the constructor below instantiates through
	/// StartCreateInstance.
	/// </summary>
	[global::Android.Runtime.Register ("mono/com/deep/videotrimmer/interfaces/OnRangeSeekBarListenerImplementor")]
	internal sealed class IOnRangeSeekBarListenerImplementor : global::Java.Lang.Object, IOnRangeSeekBarListener {
		/// <summary>
		/// The object passed as sender to each of the four handlers this implementor raises.
		/// </summary>
		object sender;

		/// <summary>
		/// The Java peer is created with its no-argument constructor, and this object takes over
		/// the resulting local reference before the sender is recorded.
		/// </summary>
		public IOnRangeSeekBarListenerImplementor (object sender): base (
			Android.Runtime.JNIEnv.StartCreateInstance ("mono/com/deep/videotrimmer/interfaces/OnRangeSeekBarListenerImplementor", "()V"),
			JniHandleOwnership.TransferLocalRef)
		{
			Android.Runtime.JNIEnv.FinishCreateInstance (((global::Java.Lang.Object) this).Handle, "()V");
			this.sender = sender;
		}

		/// <summary>
		/// RangeSeekBarView's Create, Seek, SeekStart and SeekStop events share one implementor; it
		/// is empty only when none of the four handler fields holds a delegate.
		/// </summary>
		internal static bool __IsEmpty (IOnRangeSeekBarListenerImplementor value)
		{
			// For example, with only OnSeekHandler set, this returns false.
			return value.OnCreateHandler == null && value.OnSeekHandler == null && value.OnSeekStartHandler == null && value.OnSeekStopHandler == null;
		}

		/// <summary>
		/// Raised by OnCreate. If this field is null, the callback does nothing.
		/// </summary>
		public EventHandler<CreateEventArgs>? OnCreateHandler;
		public void OnCreate (global::Com.Deep.Videotrimmer.View.RangeSeekBarView? p0, int p1, float p2)
		{
			// The local copy keeps the null check and the invocation on the same delegate even if
			// the field changes in between.
			EventHandler<CreateEventArgs>? handler = OnCreateHandler;
			if (handler != null)
				handler (sender, new CreateEventArgs (p0, p1, p2));
		}

		/// <summary>
		/// Raised by OnSeek with a SeekEventArgs. Because each callback has its own field, a
		/// subscriber to seek events is not called for create, start or stop.
		/// </summary>
		public EventHandler<SeekEventArgs>? OnSeekHandler;
		public void OnSeek (global::Com.Deep.Videotrimmer.View.RangeSeekBarView? p0, int p1, float p2)
		{
			EventHandler<SeekEventArgs>? handler = OnSeekHandler;
			if (handler != null)
				handler (sender, new SeekEventArgs (p0, p1, p2));
		}

		/// <summary>
		/// Raised by OnSeekStart only, following the same copy-then-check pattern.
		/// </summary>
		public EventHandler<SeekStartEventArgs>? OnSeekStartHandler;
		public void OnSeekStart (global::Com.Deep.Videotrimmer.View.RangeSeekBarView? p0, int p1, float p2)
		{
			EventHandler<SeekStartEventArgs>? handler = OnSeekStartHandler;
			if (handler != null)
				handler (sender, new SeekStartEventArgs (p0, p1, p2));
		}

		/// <summary>
		/// Raised by OnSeekStop only. It is the last of the four fields that __IsEmpty inspects.
		/// </summary>
		public EventHandler<SeekStopEventArgs>? OnSeekStopHandler;
		public void OnSeekStop (global::Com.Deep.Videotrimmer.View.RangeSeekBarView? p0, int p1, float p2)
		{
			EventHandler<SeekStopEventArgs>? handler = OnSeekStopHandler;
			if (handler != null)
				handler (sender, new SeekStopEventArgs (p0, p1, p2));
		}
	}
}
