/*
 * Exposes a Java Android view class to managed code through JNI, in both directions.
 * Managed-to-Java calls (the constructors and public methods) pack their arguments into a
 * stack-allocated JniArgumentValue array and forward them through the shared _members table to the
 * Java peer. Java-to-managed calls arrive at the static n_* callbacks, whose delegates the
 * Get*Handler methods named in each Register attribute build lazily. Each callback turns the raw
 * JNI references into managed wrappers and then calls the public virtual method, so a managed
 * subclass's override runs in place of the Java code. The class implements the progress-listener
 * and range-seek-listener interfaces, and their callbacks flow through this same path.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Deep.Videotrimmer.View
{
	// Metadata.xml XPath class reference: path="/api/package[@name='com.deep.videotrimmer.view']/class[@name='ProgressBarView']"
	[global::Android.Runtime.Register ("com/deep/videotrimmer/view/ProgressBarView", DoNotGenerateAcw=true)]
	public class ProgressBarView : global::Android.Views.View, global::Com.Deep.Videotrimmer.Interfaces.IOnProgressVideoListener, global::Com.Deep.Videotrimmer.Interfaces.IOnRangeSeekBarListener {
		/// <summary>
		/// Returns the JNI class handle from the shared member table. It is declared new so that it
		/// hides, rather than reuses, the inherited View value, which refers to a different Java
		/// class.
		/// </summary>
		internal new static IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// Hands base-class JNI plumbing this type's member table, so lookups by name and signature
		/// resolve against the Java class registered above instead of android.view.View.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Activation constructor: the runtime uses it to wrap a Java object that already exists.
		/// The transfer argument says whether the wrapper takes over the given JNI reference.
		/// </summary>
		protected ProgressBarView (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) { }

		/// <summary>
		/// One table per type, shared by every member below. Each "name.(signature)" string passed
		/// to it is resolved against the Java class once, and the result is cached.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/deep/videotrimmer/view/ProgressBarView", typeof (ProgressBarView));
		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.deep.videotrimmer.view']/class[@name='ProgressBarView']/constructor[@name='ProgressBarView' and count(parameter)=2 and parameter[1][@type='android.content.Context'] and parameter[2][@type='android.util.AttributeSet']]"
		[Register (".ctor", "(Landroid/content/Context;Landroid/util/AttributeSet;)V", "")]
		public unsafe ProgressBarView (global::Android.Content.Context context, global::Android.Util.IAttributeSet attrs) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A handle already being set means this managed object is wrapping an existing Java
			// instance. Creating a second Java object here would orphan that one, so construction
			// stops.
			if (Handle != IntPtr.Zero)
				return;

			try {
				// Two slots, matching the two parameters of the JNI signature in the same order. A
				// count or order mismatch would pass wrong values to the Java constructor.
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				// A null context becomes IntPtr.Zero, which Java receives as null. Otherwise the
				// handle of the Java object behind the managed wrapper is passed.
				__args [0] = new JniArgumentValue ((context == null) ? IntPtr.Zero : ((global::Java.Lang.Object) context).Handle);
				__args [1] = new JniArgumentValue ((attrs == null) ? IntPtr.Zero : ((global::Java.Lang.Object) attrs).Handle);
				// Allocates the Java object for GetType(), so a managed subclass gets its own Java
				// type. SetHandle binds this wrapper to it before FinishCreateInstance runs the
				// Java constructor, so callbacks made during construction find this wrapper.
				var __r = _members.InstanceMethods.StartCreateInstance ("(Landroid/content/Context;Landroid/util/AttributeSet;)V", GetType (), __args);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("(Landroid/content/Context;Landroid/util/AttributeSet;)V", this, __args);
			} finally {
				// Only raw handles sit in the argument array, so the wrappers are kept reachable
				// until the Java call returns. Otherwise the collector could release the
				// references mid-call.
				GC.KeepAlive (context);
				GC.KeepAlive (attrs);
			}
		}
		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.deep.videotrimmer.view']/class[@name='ProgressBarView']/constructor[@name='ProgressBarView' and count(parameter)=3 and parameter[1][@type='android.content.Context'] and parameter[2][@type='android.util.AttributeSet'] and parameter[3][@type='int']]"
		[Register (".ctor", "(Landroid/content/Context;Landroid/util/AttributeSet;I)V", "")]
		public unsafe ProgressBarView (global::Android.Content.Context context, global::Android.Util.IAttributeSet attrs, int defStyleAttr) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// Same early exit as the two-argument constructor when a Java instance is already
			// attached.
			if (Handle != IntPtr.Zero)
				return;

			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [3];
				__args [0] = new JniArgumentValue ((context == null) ? IntPtr.Zero : ((global::Java.Lang.Object) context).Handle);
				__args [1] = new JniArgumentValue ((attrs == null) ? IntPtr.Zero : ((global::Java.Lang.Object) attrs).Handle);
				// defStyleAttr is a plain int passed by value. It holds no reference, so the
				// finally block has nothing to keep alive for it.
				__args [2] = new JniArgumentValue (defStyleAttr);
				var __r = _members.InstanceMethods.StartCreateInstance ("(Landroid/content/Context;Landroid/util/AttributeSet;I)V", GetType (), __args);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("(Landroid/content/Context;Landroid/util/AttributeSet;I)V", this, __args);
			} finally {
				GC.KeepAlive (context);
				GC.KeepAlive (attrs);
			}
		}

		/// <summary>
		/// Cached callback delegate, null until the runtime first asks for it through the handler
		/// below.
		/// </summary>
		static Delegate cb_onCreate_Lcom_deep_videotrimmer_view_RangeSeekBarView_IF;
#pragma warning disable 0169
		/// <summary>
		/// The runtime finds this method by the name given in OnCreate's Register attribute when it
		/// binds the Java native method. It creates the delegate on first use and returns the
		/// cached one afterwards.
		/// </summary>
		static Delegate GetOnCreate_Lcom_deep_videotrimmer_view_RangeSeekBarView_IFHandler ()
		{
			if (cb_onCreate_Lcom_deep_videotrimmer_view_RangeSeekBarView_IF == null)
				cb_onCreate_Lcom_deep_videotrimmer_view_RangeSeekBarView_IF = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLIF_V) n_OnCreate_Lcom_deep_videotrimmer_view_RangeSeekBarView_IF);
			return cb_onCreate_Lcom_deep_videotrimmer_view_RangeSeekBarView_IF;
		}

		/// <summary>
		/// Entry point from Java. Both IntPtr object arguments are references that Java still owns,
		/// which is why each lookup uses DoNotTransfer and never frees them.
		/// </summary>
		static void n_OnCreate_Lcom_deep_videotrimmer_view_RangeSeekBarView_IF (IntPtr jnienv, IntPtr native__this, IntPtr native_rangeSeekBarView, int index, float value)
		{
			global::Com.Deep.Videotrimmer.View.ProgressBarView __this = global::Java.Lang.Object.GetObject<global::Com.Deep.Videotrimmer.View.ProgressBarView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Com.Deep.Videotrimmer.View.RangeSeekBarView rangeSeekBarView = global::Java.Lang.Object.GetObject<global::Com.Deep.Videotrimmer.View.RangeSeekBarView> (native_rangeSeekBarView, JniHandleOwnership.DoNotTransfer);
			// Dispatches virtually. A subclass override of OnCreate runs here; without one, the
			// base body forwards the call back to the Java method.
			__this.OnCreate (rangeSeekBarView, index, value);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.deep.videotrimmer.view']/class[@name='ProgressBarView']/method[@name='onCreate' and count(parameter)=3 and parameter[1][@type='com.deep.videotrimmer.view.RangeSeekBarView'] and parameter[2][@type='int'] and parameter[3][@type='float']]"
		[Register ("onCreate", "(Lcom/deep/videotrimmer/view/RangeSeekBarView;IF)V", "GetOnCreate_Lcom_deep_videotrimmer_view_RangeSeekBarView_IFHandler")]
		public virtual unsafe void OnCreate (global::Com.Deep.Videotrimmer.View.RangeSeekBarView rangeSeekBarView, int index, float value)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [3];
				// A null rangeSeekBarView becomes a Java null. The index and value are copied as
				// primitives.
				__args [0] = new JniArgumentValue ((rangeSeekBarView == null) ? IntPtr.Zero : ((global::Java.Lang.Object) rangeSeekBarView).Handle);
				__args [1] = new JniArgumentValue (index);
				__args [2] = new JniArgumentValue (value);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("onCreate.(Lcom/deep/videotrimmer/view/RangeSeekBarView;IF)V", this, __args);
			} finally {
				// Keeps the seek-bar wrapper alive until Java has finished using the handle taken
				// from it.
				GC.KeepAlive (rangeSeekBarView);
			}
		}

		/// <summary>
		/// Cached delegate for the onSeek callback, built on first request.
		/// </summary>
		static Delegate cb_onSeek_Lcom_deep_videotrimmer_view_RangeSeekBarView_IF;
#pragma warning disable 0169
		static Delegate GetOnSeek_Lcom_deep_videotrimmer_view_RangeSeekBarView_IFHandler ()
		{
			if (cb_onSeek_Lcom_deep_videotrimmer_view_RangeSeekBarView_IF == null)
				cb_onSeek_Lcom_deep_videotrimmer_view_RangeSeekBarView_IF = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLIF_V) n_OnSeek_Lcom_deep_videotrimmer_view_RangeSeekBarView_IF);
			return cb_onSeek_Lcom_deep_videotrimmer_view_RangeSeekBarView_IF;
		}

		/// <summary>
		/// Same unwrapping as the onCreate callback; only the managed method invoked differs.
		/// </summary>
		static void n_OnSeek_Lcom_deep_videotrimmer_view_RangeSeekBarView_IF (IntPtr jnienv, IntPtr native__this, IntPtr native_rangeSeekBarView, int index, float value)
		{
			global::Com.Deep.Videotrimmer.View.ProgressBarView __this = global::Java.Lang.Object.GetObject<global::Com.Deep.Videotrimmer.View.ProgressBarView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Com.Deep.Videotrimmer.View.RangeSeekBarView rangeSeekBarView = global::Java.Lang.Object.GetObject<global::Com.Deep.Videotrimmer.View.RangeSeekBarView> (native_rangeSeekBarView, JniHandleOwnership.DoNotTransfer);
			// Routes the seek event to the virtual OnSeek, so an override receives the index and
			// value exactly as Java sent them.
			__this.OnSeek (rangeSeekBarView, index, value);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.deep.videotrimmer.view']/class[@name='ProgressBarView']/method[@name='onSeek' and count(parameter)=3 and parameter[1][@type='com.deep.videotrimmer.view.RangeSeekBarView'] and parameter[2][@type='int'] and parameter[3][@type='float']]"
		[Register ("onSeek", "(Lcom/deep/videotrimmer/view/RangeSeekBarView;IF)V", "GetOnSeek_Lcom_deep_videotrimmer_view_RangeSeekBarView_IFHandler")]
		public virtual unsafe void OnSeek (global::Com.Deep.Videotrimmer.View.RangeSeekBarView rangeSeekBarView, int index, float value)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [3];
				__args [0] = new JniArgumentValue ((rangeSeekBarView == null) ? IntPtr.Zero : ((global::Java.Lang.Object) rangeSeekBarView).Handle);
				__args [1] = new JniArgumentValue (index);
				__args [2] = new JniArgumentValue (value);
				// Same argument layout and signature shape as onCreate; only the method name in
				// the lookup key differs.
				_members.InstanceMethods.InvokeVirtualVoidMethod ("onSeek.(Lcom/deep/videotrimmer/view/RangeSeekBarView;IF)V", this, __args);
			} finally {
				GC.KeepAlive (rangeSeekBarView);
			}
		}

		/// <summary>
		/// Cached delegate for onSeekStart.
		/// </summary>
		static Delegate cb_onSeekStart_Lcom_deep_videotrimmer_view_RangeSeekBarView_IF;
#pragma warning disable 0169
		static Delegate GetOnSeekStart_Lcom_deep_videotrimmer_view_RangeSeekBarView_IFHandler ()
		{
			if (cb_onSeekStart_Lcom_deep_videotrimmer_view_RangeSeekBarView_IF == null)
				cb_onSeekStart_Lcom_deep_videotrimmer_view_RangeSeekBarView_IF = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLIF_V) n_OnSeekStart_Lcom_deep_videotrimmer_view_RangeSeekBarView_IF);
			return cb_onSeekStart_Lcom_deep_videotrimmer_view_RangeSeekBarView_IF;
		}

		/// <summary>
		/// Java-to-managed entry for the start of a seek. Neither reference is released here.
		/// </summary>
		static void n_OnSeekStart_Lcom_deep_videotrimmer_view_RangeSeekBarView_IF (IntPtr jnienv, IntPtr native__this, IntPtr native_rangeSeekBarView, int index, float value)
		{
			global::Com.Deep.Videotrimmer.View.ProgressBarView __this = global::Java.Lang.Object.GetObject<global::Com.Deep.Videotrimmer.View.ProgressBarView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Com.Deep.Videotrimmer.View.RangeSeekBarView rangeSeekBarView = global::Java.Lang.Object.GetObject<global::Com.Deep.Videotrimmer.View.RangeSeekBarView> (native_rangeSeekBarView, JniHandleOwnership.DoNotTransfer);
			__this.OnSeekStart (rangeSeekBarView, index, value);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.deep.videotrimmer.view']/class[@name='ProgressBarView']/method[@name='onSeekStart' and count(parameter)=3 and parameter[1][@type='com.deep.videotrimmer.view.RangeSeekBarView'] and parameter[2][@type='int'] and parameter[3][@type='float']]"
		[Register ("onSeekStart", "(Lcom/deep/videotrimmer/view/RangeSeekBarView;IF)V", "GetOnSeekStart_Lcom_deep_videotrimmer_view_RangeSeekBarView_IFHandler")]
		public virtual unsafe void OnSeekStart (global::Com.Deep.Videotrimmer.View.RangeSeekBarView rangeSeekBarView, int index, float value)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [3];
				__args [0] = new JniArgumentValue ((rangeSeekBarView == null) ? IntPtr.Zero : ((global::Java.Lang.Object) rangeSeekBarView).Handle);
				__args [1] = new JniArgumentValue (index);
				__args [2] = new JniArgumentValue (value);
				// Forwards to Java's onSeekStart with the same (RangeSeekBarView, int, float)
				// layout.
				_members.InstanceMethods.InvokeVirtualVoidMethod ("onSeekStart.(Lcom/deep/videotrimmer/view/RangeSeekBarView;IF)V", this, __args);
			} finally {
				GC.KeepAlive (rangeSeekBarView);
			}
		}

		/// <summary>
		/// Cached delegate for onSeekStop.
		/// </summary>
		static Delegate cb_onSeekStop_Lcom_deep_videotrimmer_view_RangeSeekBarView_IF;
#pragma warning disable 0169
		static Delegate GetOnSeekStop_Lcom_deep_videotrimmer_view_RangeSeekBarView_IFHandler ()
		{
			if (cb_onSeekStop_Lcom_deep_videotrimmer_view_RangeSeekBarView_IF == null)
				cb_onSeekStop_Lcom_deep_videotrimmer_view_RangeSeekBarView_IF = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLIF_V) n_OnSeekStop_Lcom_deep_videotrimmer_view_RangeSeekBarView_IF);
			return cb_onSeekStop_Lcom_deep_videotrimmer_view_RangeSeekBarView_IF;
		}

		/// <summary>
		/// Java-to-managed entry for the end of a seek, resolved the same way as the other seek
		/// callbacks.
		/// </summary>
		static void n_OnSeekStop_Lcom_deep_videotrimmer_view_RangeSeekBarView_IF (IntPtr jnienv, IntPtr native__this, IntPtr native_rangeSeekBarView, int index, float value)
		{
			global::Com.Deep.Videotrimmer.View.ProgressBarView __this = global::Java.Lang.Object.GetObject<global::Com.Deep.Videotrimmer.View.ProgressBarView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Com.Deep.Videotrimmer.View.RangeSeekBarView rangeSeekBarView = global::Java.Lang.Object.GetObject<global::Com.Deep.Videotrimmer.View.RangeSeekBarView> (native_rangeSeekBarView, JniHandleOwnership.DoNotTransfer);
			__this.OnSeekStop (rangeSeekBarView, index, value);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.deep.videotrimmer.view']/class[@name='ProgressBarView']/method[@name='onSeekStop' and count(parameter)=3 and parameter[1][@type='com.deep.videotrimmer.view.RangeSeekBarView'] and parameter[2][@type='int'] and parameter[3][@type='float']]"
		[Register ("onSeekStop", "(Lcom/deep/videotrimmer/view/RangeSeekBarView;IF)V", "GetOnSeekStop_Lcom_deep_videotrimmer_view_RangeSeekBarView_IFHandler")]
		public virtual unsafe void OnSeekStop (global::Com.Deep.Videotrimmer.View.RangeSeekBarView rangeSeekBarView, int index, float value)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [3];
				__args [0] = new JniArgumentValue ((rangeSeekBarView == null) ? IntPtr.Zero : ((global::Java.Lang.Object) rangeSeekBarView).Handle);
				__args [1] = new JniArgumentValue (index);
				__args [2] = new JniArgumentValue (value);
				// Forwards to Java's onSeekStop. The key string must keep its exact spelling and
				// signature, or the method lookup fails at run time.
				_members.InstanceMethods.InvokeVirtualVoidMethod ("onSeekStop.(Lcom/deep/videotrimmer/view/RangeSeekBarView;IF)V", this, __args);
			} finally {
				GC.KeepAlive (rangeSeekBarView);
			}
		}

		/// <summary>
		/// Cached delegate for updateProgress. Its native shape differs from the seek callbacks: it
		/// takes three primitives and no object reference.
		/// </summary>
		static Delegate cb_updateProgress_IIF;
#pragma warning disable 0169
		static Delegate GetUpdateProgress_IIFHandler ()
		{
			if (cb_updateProgress_IIF == null)
				cb_updateProgress_IIF = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPIIF_V) n_UpdateProgress_IIF);
			return cb_updateProgress_IIF;
		}

		/// <summary>
		/// Only the Java this reference needs resolving; time, max and scale arrive as plain
		/// values.
		/// </summary>
		static void n_UpdateProgress_IIF (IntPtr jnienv, IntPtr native__this, int time, int max, float scale)
		{
			global::Com.Deep.Videotrimmer.View.ProgressBarView __this = global::Java.Lang.Object.GetObject<global::Com.Deep.Videotrimmer.View.ProgressBarView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.UpdateProgress (time, max, scale);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.deep.videotrimmer.view']/class[@name='ProgressBarView']/method[@name='updateProgress' and count(parameter)=3 and parameter[1][@type='int'] and parameter[2][@type='int'] and parameter[3][@type='float']]"
		[Register ("updateProgress", "(IIF)V", "GetUpdateProgress_IIFHandler")]
		public virtual unsafe void UpdateProgress (int time, int max, float scale)
		{
			// No try/finally is needed because every argument is a primitive, so there is no
			// wrapper to keep alive.
			JniArgumentValue* __args = stackalloc JniArgumentValue [3];
			__args [0] = new JniArgumentValue (time);
			__args [1] = new JniArgumentValue (max);
			__args [2] = new JniArgumentValue (scale);
			_members.InstanceMethods.InvokeVirtualVoidMethod ("updateProgress.(IIF)V", this, __args);
		}

	}
}
