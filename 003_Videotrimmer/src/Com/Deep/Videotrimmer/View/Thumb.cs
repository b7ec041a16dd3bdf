/*
 * Wraps the Java Thumb class so managed code can read and change a handle's bitmap, index,
 * position, value and last touch X. Every instance property reaches Java through the shared
 * _members table, using the "name.signature" string declared in that member. Each bound getter or
 * setter also has a static n_ callback and a lazily cached delegate. The Register attribute names
 * the delegate, so Java calls can reach managed overrides in a subclass. The static members
 * InitThumbs, GetWidthBitmap and GetHeightBitmap work on whole lists of thumbs, converting between
 * managed IList and Java List on each call.
 */
using System;
using System.Collections.Generic;
using Android.Runtime;
using Java.Interop;

namespace Com.Deep.Videotrimmer.View
{
	/// <summary>
	/// One of the two handles of a RangeSeekBarView, as RangeSeekBarView.Thumbs returns them. The
	/// Java class has only a private constructor, so instances come from Java (InitThumbs or the
	/// view) and are wrapped through the (IntPtr, JniHandleOwnership) constructor.
	/// </summary>
	// Metadata.xml XPath class reference: path="/api/package[@name='com.deep.videotrimmer.view']/class[@name='Thumb']"
	[global::Android.Runtime.Register ("com/deep/videotrimmer/view/Thumb", DoNotGenerateAcw=true)]
	public class Thumb : global::Java.Lang.Object {
		/// <summary>
		/// Holds the Java class reference and resolves method IDs from the "name.signature" strings
		/// used below. typeof(Thumb) lets it tell an exact Thumb from a managed subclass when it
		/// dispatches calls.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/deep/videotrimmer/view/Thumb", typeof (Thumb));

		/// <summary>
		/// The raw handle of the Java class, taken from the same _members table the properties use.
		/// </summary>
		internal static IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			// The base Java.Lang.Object uses this to find this class's member table rather than
			// its own.
			get { return _members; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override IntPtr ThresholdClass {
			// Together with ThresholdType, this names the Java class and managed type that this
			// wrapper level binds. The runtime uses them when it resolves calls on this object.
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// transfer tells the base class what to do with javaReference. TransferLocalRef takes over
		/// a local reference and releases it, while DoNotTransfer leaves the caller's reference
		/// alone.
		/// </summary>
		protected Thumb (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		/// <summary>
		/// Built on first use and then reused, so each Java-to-managed entry point creates its
		/// delegate only once.
		/// </summary>
		static Delegate cb_getBitmap;
#pragma warning disable 0169
		/// <summary>
		/// The Register attribute on Bitmap names this method. The runtime calls it to get the
		/// delegate when a managed subclass overrides Bitmap, so Java calls to getBitmap reach
		/// n_GetBitmap.
		/// </summary>
		static Delegate GetGetBitmapHandler ()
		{
			if (cb_getBitmap == null)
				cb_getBitmap = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetBitmap);
			return cb_getBitmap;
		}

		static IntPtr n_GetBitmap (IntPtr jnienv, IntPtr native__this)
		{
			// DoNotTransfer: the reference belongs to the Java caller, so finding the managed peer
			// must not release it.
			global::Com.Deep.Videotrimmer.View.Thumb __this = global::Java.Lang.Object.GetObject<global::Com.Deep.Videotrimmer.View.Thumb> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// Reading the virtual property runs any managed override. The result goes back to Java
			// as a new local reference.
			return JNIEnv.ToLocalJniHandle (__this.Bitmap);
		}
#pragma warning restore 0169

		/// <summary>
		/// A null result from Java gives null here, as the nullable Bitmap type allows.
		/// </summary>
		public virtual unsafe global::Android.Graphics.Bitmap? Bitmap {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.deep.videotrimmer.view']/class[@name='Thumb']/method[@name='getBitmap' and count(parameter)=0]"
			[Register ("getBitmap", "()Landroid/graphics/Bitmap;", "GetGetBitmapHandler")]
			get {
				const string __id = "getBitmap.()Landroid/graphics/Bitmap;";
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				// TransferLocalRef: the wrapper takes over the local reference of the result.
				return global::Java.Lang.Object.GetObject<global::Android.Graphics.Bitmap> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		static Delegate cb_getIndex;
#pragma warning disable 0169
		static Delegate GetGetIndexHandler ()
		{
			// Same lazy caching as for getBitmap, with the signature that returns an int.
			if (cb_getIndex == null)
				cb_getIndex = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_I) n_GetIndex);
			return cb_getIndex;
		}

		static int n_GetIndex (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Deep.Videotrimmer.View.Thumb __this = global::Java.Lang.Object.GetObject<global::Com.Deep.Videotrimmer.View.Thumb> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.Index;
		}
#pragma warning restore 0169

		/// <summary>
		/// Index has only a getter: the Java class binds getIndex but no setIndex.
		/// </summary>
		public virtual unsafe int Index {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.deep.videotrimmer.view']/class[@name='Thumb']/method[@name='getIndex' and count(parameter)=0]"
			[Register ("getIndex", "()I", "GetGetIndexHandler")]
			get {
				const string __id = "getIndex.()I";
				// The call is dispatched through _members, so a Java subclass's version of
				// getIndex is the one that runs.
				return _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, null);
			}
		}

		static Delegate cb_getLastTouchX;
#pragma warning disable 0169
		static Delegate GetGetLastTouchXHandler ()
		{
			if (cb_getLastTouchX == null)
				cb_getLastTouchX = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_F) n_GetLastTouchX);
			return cb_getLastTouchX;
		}

		/// <summary>
		/// Java calls this for getLastTouchX; it returns the managed property, so an override in C#
		/// answers.
		/// </summary>
		static float n_GetLastTouchX (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Deep.Videotrimmer.View.Thumb __this = global::Java.Lang.Object.GetObject<global::Com.Deep.Videotrimmer.View.Thumb> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.LastTouchX;
		}
#pragma warning restore 0169

		static Delegate cb_setLastTouchX_F;
#pragma warning disable 0169
		static Delegate GetSetLastTouchX_FHandler ()
		{
			if (cb_setLastTouchX_F == null)
				cb_setLastTouchX_F = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPF_V) n_SetLastTouchX_F);
			return cb_setLastTouchX_F;
		}

		/// <summary>
		/// The float arrives already unboxed from JNI and is assigned through the property, so a
		/// managed setter override runs.
		/// </summary>
		static void n_SetLastTouchX_F (IntPtr jnienv, IntPtr native__this, float lastTouchX)
		{
			global::Com.Deep.Videotrimmer.View.Thumb __this = global::Java.Lang.Object.GetObject<global::Com.Deep.Videotrimmer.View.Thumb> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.LastTouchX = lastTouchX;
		}
#pragma warning restore 0169

		/// <summary>
		/// Backed by Java's getLastTouchX and setLastTouchX; the value lives on the Java side, not
		/// in a managed field.
		/// </summary>
		public virtual unsafe float LastTouchX {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.deep.videotrimmer.view']/class[@name='Thumb']/method[@name='getLastTouchX' and count(parameter)=0]"
			[Register ("getLastTouchX", "()F", "GetGetLastTouchXHandler")]
			get {
				const string __id = "getLastTouchX.()F";
				return _members.InstanceMethods.InvokeVirtualSingleMethod (__id, this, null);
			}
			// Metadata.xml XPath method reference: path="/api/package[@name='com.deep.videotrimmer.view']/class[@name='Thumb']/method[@name='setLastTouchX' and count(parameter)=1 and parameter[1][@type='float']]"
			[Register ("setLastTouchX", "(F)V", "GetSetLastTouchX_FHandler")]
			set {
				const string __id = "setLastTouchX.(F)V";
				// stackalloc puts the single argument on the stack, so the setter allocates
				// nothing on the managed heap.
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// The JniArgumentValue(float) overload passes value as a Java float, matching the
				// (F)V signature.
				__args [0] = new JniArgumentValue (value);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			}
		}

		static Delegate cb_getPos;
#pragma warning disable 0169
		static Delegate GetGetPosHandler ()
		{
			if (cb_getPos == null)
				cb_getPos = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_F) n_GetPos);
			return cb_getPos;
		}

		static float n_GetPos (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Deep.Videotrimmer.View.Thumb __this = global::Java.Lang.Object.GetObject<global::Com.Deep.Videotrimmer.View.Thumb> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.Pos;
		}
#pragma warning restore 0169

		static Delegate cb_setPos_F;
#pragma warning disable 0169
		static Delegate GetSetPos_FHandler ()
		{
			if (cb_setPos_F == null)
				cb_setPos_F = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPF_V) n_SetPos_F);
			return cb_setPos_F;
		}

		static void n_SetPos_F (IntPtr jnienv, IntPtr native__this, float pos)
		{
			global::Com.Deep.Videotrimmer.View.Thumb __this = global::Java.Lang.Object.GetObject<global::Com.Deep.Videotrimmer.View.Thumb> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.Pos = pos;
		}
#pragma warning restore 0169

		/// <summary>
		/// Pos and Val use the same get/set pattern as LastTouchX. Each value is read from or
		/// written to Java on every access, never cached here.
		/// </summary>
		public virtual unsafe float Pos {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.deep.videotrimmer.view']/class[@name='Thumb']/method[@name='getPos' and count(parameter)=0]"
			[Register ("getPos", "()F", "GetGetPosHandler")]
			get {
				const string __id = "getPos.()F";
				return _members.InstanceMethods.InvokeVirtualSingleMethod (__id, this, null);
			}
			// Metadata.xml XPath method reference: path="/api/package[@name='com.deep.videotrimmer.view']/class[@name='Thumb']/method[@name='setPos' and count(parameter)=1 and parameter[1][@type='float']]"
			[Register ("setPos", "(F)V", "GetSetPos_FHandler")]
			set {
				const string __id = "setPos.(F)V";
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (value);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			}
		}

		static Delegate cb_getVal;
#pragma warning disable 0169
		static Delegate GetGetValHandler ()
		{
			if (cb_getVal == null)
				cb_getVal = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_F) n_GetVal);
			return cb_getVal;
		}

		static float n_GetVal (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Deep.Videotrimmer.View.Thumb __this = global::Java.Lang.Object.GetObject<global::Com.Deep.Videotrimmer.View.Thumb> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.Val;
		}
#pragma warning restore 0169

		static Delegate cb_setVal_F;
#pragma warning disable 0169
		static Delegate GetSetVal_FHandler ()
		{
			if (cb_setVal_F == null)
				cb_setVal_F = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPF_V) n_SetVal_F);
			return cb_setVal_F;
		}

		static void n_SetVal_F (IntPtr jnienv, IntPtr native__this, float val)
		{
			global::Com.Deep.Videotrimmer.View.Thumb __this = global::Java.Lang.Object.GetObject<global::Com.Deep.Videotrimmer.View.Thumb> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.Val = val;
		}
#pragma warning restore 0169

		/// <summary>
		/// Each read of Val crosses into Java, so reading it once into a local saves repeated calls
		/// in a loop.
		/// </summary>
		public virtual unsafe float Val {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.deep.videotrimmer.view']/class[@name='Thumb']/method[@name='getVal' and count(parameter)=0]"
			[Register ("getVal", "()F", "GetGetValHandler")]
			get {
				const string __id = "getVal.()F";
				return _members.InstanceMethods.InvokeVirtualSingleMethod (__id, this, null);
			}
			// Metadata.xml XPath method reference: path="/api/package[@name='com.deep.videotrimmer.view']/class[@name='Thumb']/method[@name='setVal' and count(parameter)=1 and parameter[1][@type='float']]"
			[Register ("setVal", "(F)V", "GetSetVal_FHandler")]
			set {
				const string __id = "setVal.(F)V";
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (value);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			}
		}

		static Delegate cb_getWidthBitmap;
#pragma warning disable 0169
		static Delegate GetGetWidthBitmapHandler ()
		{
			if (cb_getWidthBitmap == null)
				cb_getWidthBitmap = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_I) n_GetWidthBitmap);
			return cb_getWidthBitmap;
		}

		static int n_GetWidthBitmap (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Deep.Videotrimmer.View.Thumb __this = global::Java.Lang.Object.GetObject<global::Com.Deep.Videotrimmer.View.Thumb> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.WidthBitmap;
		}
#pragma warning restore 0169

		/// <summary>
		/// This instance property, with the "()I" signature, reads one thumb's width. The static
		/// GetWidthBitmap below takes a list instead.
		/// </summary>
		public virtual unsafe int WidthBitmap {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.deep.videotrimmer.view']/class[@name='Thumb']/method[@name='getWidthBitmap' and count(parameter)=0]"
			[Register ("getWidthBitmap", "()I", "GetGetWidthBitmapHandler")]
			get {
				const string __id = "getWidthBitmap.()I";
				return _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, null);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.deep.videotrimmer.view']/class[@name='Thumb']/method[@name='getHeightBitmap' and count(parameter)=1 and parameter[1][@type='java.util.List&lt;com.deep.videotrimmer.view.Thumb&gt;']]"
		[Register ("getHeightBitmap", "(Ljava/util/List;)I", "")]
		public static unsafe int GetHeightBitmap (global::System.Collections.Generic.IList<global::Com.Deep.Videotrimmer.View.Thumb> thumbs)
		{
			// The empty third argument in Register means no override handler: a static Java method
			// cannot be overridden.
			const string __id = "getHeightBitmap.(Ljava/util/List;)I";
			// The managed list is copied into a new Java list for the call; its local reference is
			// freed afterwards.
			IntPtr native_thumbs = global::Android.Runtime.JavaList<global::Com.Deep.Videotrimmer.View.Thumb>.ToLocalJniHandle (thumbs);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_thumbs);
				// The Java int comes back directly; no reference needs releasing for the result.
				return _members.StaticMethods.InvokeInt32Method (__id, __args);
			} finally {
				// The finally runs even if Java throws, so the temporary Java list is always
				// released. KeepAlive keeps the managed list reachable until the call has ended.
				JNIEnv.DeleteLocalRef (native_thumbs);
				global::System.GC.KeepAlive (thumbs);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.deep.videotrimmer.view']/class[@name='Thumb']/method[@name='getWidthBitmap' and count(parameter)=1 and parameter[1][@type='java.util.List&lt;com.deep.videotrimmer.view.Thumb&gt;']]"
		[Register ("getWidthBitmap", "(Ljava/util/List;)I", "")]
		public static unsafe int GetWidthBitmap (global::System.Collections.Generic.IList<global::Com.Deep.Videotrimmer.View.Thumb> thumbs)
		{
			// Same path as GetHeightBitmap with a different Java method; only the id string
			// differs.
			const string __id = "getWidthBitmap.(Ljava/util/List;)I";
			// The managed list is copied into a new Java list for the call; its local reference is
			// freed afterwards.
			IntPtr native_thumbs = global::Android.Runtime.JavaList<global::Com.Deep.Videotrimmer.View.Thumb>.ToLocalJniHandle (thumbs);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_thumbs);
				// Resolved as a static method, distinct from the instance WidthBitmap property
				// despite the shared Java name.
				return _members.StaticMethods.InvokeInt32Method (__id, __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_thumbs);
				global::System.GC.KeepAlive (thumbs);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.deep.videotrimmer.view']/class[@name='Thumb']/method[@name='initThumbs' and count(parameter)=1 and parameter[1][@type='android.content.res.Resources']]"
		[Register ("initThumbs", "(Landroid/content/res/Resources;)Ljava/util/List;", "")]
		public static unsafe global::System.Collections.Generic.IList<global::Com.Deep.Videotrimmer.View.Thumb>? InitThumbs (global::Android.Content.Res.Resources? resources)
		{
			// The Java method builds the thumbs from resources, so the wrappers returned here come
			// from Java, as the private Java constructor requires.
			const string __id = "initThumbs.(Landroid/content/res/Resources;)Ljava/util/List;";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// A null resources is passed as a null Java reference (IntPtr.Zero) instead of
				// being dereferenced.
				__args [0] = new JniArgumentValue ((resources == null) ? IntPtr.Zero : ((global::Java.Lang.Object) resources).Handle);
				var __rm = _members.StaticMethods.InvokeObjectMethod (__id, __args);
				// The returned Java List is wrapped with TransferLocalRef, so the wrapper takes
				// over the local reference and the caller must not release it.
				return global::Android.Runtime.JavaList<global::Com.Deep.Videotrimmer.View.Thumb>.FromJniHandle (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				// Keeps resources reachable until the call ends, so its Handle stays valid while
				// Java uses it.
				global::System.GC.KeepAlive (resources);
			}
		}

	}
}
