/*
 * Exposes a Java range-seek-bar view to C# through JNI so that managed code can call its Java
 * methods, and Java can call back into managed overrides. Each Java method has a managed virtual
 * method that invokes it by JNI signature. Each also has a lazily cached static delegate that Java
 * reaches through the connector name in its Register attribute; that delegate finds the managed
 * peer and calls the virtual method, so a managed subclass's override runs. The four events share
 * one listener implementor, which is created and passed to addOnRangeSeekBarListener on the first
 * subscription to any of them.
 */
using Android.Content;
using Android.Runtime;
using Android.Util;
using Com.Deep.Videotrimmer.Interfaces;
using Java.Interop;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;

namespace Com.Deep.Videotrimmer.View
{
	[Register("com/deep/videotrimmer/view/RangeSeekBarView", DoNotGenerateAcw = true)]
	public class RangeSeekBarView : global::Android.Views.View
	{
		/// <summary>
		/// Holds the JNI class lookup and the method-ID cache for the Java class. Every JNI call in
		/// this class goes through it, keyed by "name.signature" strings that must match the Java
		/// declarations exactly.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers("com/deep/videotrimmer/view/RangeSeekBarView", typeof(RangeSeekBarView));

		/// <summary>
		/// Each callback delegate starts as null and is built on first request by its Get…Handler
		/// method. The same instance is then reused for every later registration.
		/// </summary>
		static Delegate cb_getThumbs;
		static Delegate cb_addOnRangeSeekBarListener_Lcom_deep_videotrimmer_interfaces_OnRangeSeekBarListener_;
		static Delegate cb_initMaxWidth;
		static Delegate cb_setThumbValue_IF;

		/// <summary>
		/// A single implementor is shared by Create, Seek, SeekStart and SeekStop, so only one Java
		/// listener is registered however many events are subscribed. Holding it weakly lets it be
		/// collected once Java no longer refers to it.
		/// </summary>
		WeakReference weak_implementor_AddOnRangeSeekBarListener;

		/// <summary>
		/// The JNI handle of the Java class, taken from the peer-members lookup.
		/// </summary>
		internal static IntPtr class_ref => _members.JniPeerType.PeerReference.Handle;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override JniPeerMembers JniPeerMembers => _members;

		/// <summary>
		/// With ThresholdType, this lets the runtime decide whether a call from a managed subclass
		/// must dispatch virtually or non-virtually on the Java side.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected override IntPtr ThresholdClass => _members.JniPeerType.PeerReference.Handle;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected override Type ThresholdType => _members.ManagedPeerType;

		/// <summary>
		/// Wraps a Java instance that already exists. The transfer argument says whether this
		/// wrapper takes ownership of the JNI reference.
		/// </summary>
		protected RangeSeekBarView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
		{
		}

		[Register(".ctor", "(Landroid/content/Context;Landroid/util/AttributeSet;)V", "")]
		public unsafe RangeSeekBarView(Context context, IAttributeSet attrs) : base(IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A nonzero handle means a Java instance is already bound to this peer. Going on would
			// create and bind a second Java object.
			if (Handle != IntPtr.Zero)
				return;

			try
			{
				JniArgumentValue* arg0_ = stackalloc JniArgumentValue[2];
				arg0_[0] = new JniArgumentValue((context == null) ? IntPtr.Zero : ((global::Java.Lang.Object)context).Handle);
				arg0_[1] = new JniArgumentValue((attrs == null) ? IntPtr.Zero : ((global::Java.Lang.Object)attrs).Handle);
				// Allocates the Java object for this runtime type. The handle is set before
				// FinishCreateInstance runs the Java constructor, so any Java callback during
				// construction already resolves to this peer.
				var __r = _members.InstanceMethods.StartCreateInstance("(Landroid/content/Context;Landroid/util/AttributeSet;)V", GetType(), arg0_);
				SetHandle(__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance("(Landroid/content/Context;Landroid/util/AttributeSet;)V", this, arg0_);
			}
			finally
			{
				// Keeps the managed wrappers reachable until the JNI call has returned, so their
				// handles stay valid while Java uses them.
				GC.KeepAlive(context);
				GC.KeepAlive(attrs);
			}
		}

		[Register(".ctor", "(Landroid/content/Context;Landroid/util/AttributeSet;I)V", "")]
		public unsafe RangeSeekBarView(Context context, IAttributeSet attrs, int defStyleAttr) : base(IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// Same guard as the two-argument constructor; defStyleAttr is passed to Java unchanged
			// as a JNI int.
			if (Handle != IntPtr.Zero)
				return;

			try
			{
				JniArgumentValue* arg0_ = stackalloc JniArgumentValue[3];
				arg0_[0] = new JniArgumentValue((context == null) ? IntPtr.Zero : ((global::Java.Lang.Object)context).Handle);
				arg0_[1] = new JniArgumentValue((attrs == null) ? IntPtr.Zero : ((global::Java.Lang.Object)attrs).Handle);
				arg0_[2] = new JniArgumentValue(defStyleAttr);
				var __r = _members.InstanceMethods.StartCreateInstance("(Landroid/content/Context;Landroid/util/AttributeSet;I)V", GetType(), arg0_);
				SetHandle(__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance("(Landroid/content/Context;Landroid/util/AttributeSet;I)V", this, arg0_);
			}
			finally
			{
				GC.KeepAlive(context);
				GC.KeepAlive(attrs);
			}
		}

		static Delegate GetGetThumbsHandler()
		{
			if (cb_getThumbs == null)
				cb_getThumbs = JNINativeWrapper.CreateDelegate(new _JniMarshal_PP_L(n_GetThumbs));
			return cb_getThumbs;
		}

		/// <summary>
		/// Called from Java. It reads the managed Thumbs property, so an override is honored, and
		/// converts the list to a new local JNI reference that is handed back to Java.
		/// </summary>
		static IntPtr n_GetThumbs(IntPtr jnienv, IntPtr native__this)
		{
			var __this = global::Java.Lang.Object.GetObject<RangeSeekBarView>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JavaList<Thumb>.ToLocalJniHandle(__this.Thumbs);
		}

		/// <summary>
		/// Each read calls Java's getThumbs and wraps the returned list. The wrapper takes
		/// ownership of the local reference, so the caller gets a list view over the Java object.
		/// </summary>
		public virtual unsafe IList<Thumb> Thumbs
		{
			[Register("getThumbs", "()Ljava/util/List;", "GetGetThumbsHandler")]
			get
			{
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod("getThumbs.()Ljava/util/List;", this, null);
				return JavaList<Thumb>.FromJniHandle(__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		static Delegate GetAddOnRangeSeekBarListener_Lcom_deep_videotrimmer_interfaces_OnRangeSeekBarListener_Handler()
		{
			if (cb_addOnRangeSeekBarListener_Lcom_deep_videotrimmer_interfaces_OnRangeSeekBarListener_ == null)
				cb_addOnRangeSeekBarListener_Lcom_deep_videotrimmer_interfaces_OnRangeSeekBarListener_ = JNINativeWrapper.CreateDelegate(new _JniMarshal_PPL_V(n_AddOnRangeSeekBarListener_Lcom_deep_videotrimmer_interfaces_OnRangeSeekBarListener_));
			return cb_addOnRangeSeekBarListener_Lcom_deep_videotrimmer_interfaces_OnRangeSeekBarListener_;
		}

		/// <summary>
		/// Java-to-managed entry point. Both the view and the listener are looked up with
		/// DoNotTransfer, because the JNI references passed in stay owned by the caller.
		/// </summary>
		static void n_AddOnRangeSeekBarListener_Lcom_deep_videotrimmer_interfaces_OnRangeSeekBarListener_(IntPtr jnienv, IntPtr native__this, IntPtr native_listener)
		{
			var __this = global::Java.Lang.Object.GetObject<RangeSeekBarView>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			var listener = global::Java.Lang.Object.GetObject<Com.Deep.Videotrimmer.Interfaces.IOnRangeSeekBarListener>(native_listener, JniHandleOwnership.DoNotTransfer);
			__this.AddOnRangeSeekBarListener(listener);
		}

		[Register("addOnRangeSeekBarListener", "(Lcom/deep/videotrimmer/interfaces/OnRangeSeekBarListener;)V", "GetAddOnRangeSeekBarListener_Lcom_deep_videotrimmer_interfaces_OnRangeSeekBarListener_Handler")]
		public virtual unsafe void AddOnRangeSeekBarListener(Com.Deep.Videotrimmer.Interfaces.IOnRangeSeekBarListener listener)
		{
			try
			{
				JniArgumentValue* arg0_ = stackalloc JniArgumentValue[1];
				// A null listener is sent to Java as a null reference rather than rejected here.
				arg0_[0] = new JniArgumentValue((listener == null) ? IntPtr.Zero : ((global::Java.Lang.Object)listener).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod("addOnRangeSeekBarListener.(Lcom/deep/videotrimmer/interfaces/OnRangeSeekBarListener;)V", this, arg0_);
			}
			finally
			{
				GC.KeepAlive(listener);
			}
		}

		static Delegate GetInitMaxWidthHandler()
		{
			if (cb_initMaxWidth == null)
				cb_initMaxWidth = JNINativeWrapper.CreateDelegate(new _JniMarshal_PP_V(n_InitMaxWidth));
			return cb_initMaxWidth;
		}

		/// <summary>
		/// Entry point from Java for initMaxWidth. It resolves the managed peer and dispatches
		/// through the virtual method.
		/// </summary>
		static void n_InitMaxWidth(IntPtr jnienv, IntPtr native__this)
		{
			var __this = global::Java.Lang.Object.GetObject<RangeSeekBarView>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.InitMaxWidth();
		}

		/// <summary>
		/// Takes no arguments, so null is passed for the JNI argument array.
		/// </summary>
		[Register("initMaxWidth", "()V", "GetInitMaxWidthHandler")]
		public virtual unsafe void InitMaxWidth() => _members.InstanceMethods.InvokeVirtualVoidMethod("initMaxWidth.()V", this, null);

		static Delegate GetSetThumbValue_IFHandler()
		{
			if (cb_setThumbValue_IF == null)
				cb_setThumbValue_IF = JNINativeWrapper.CreateDelegate(new _JniMarshal_PPIF_V(n_SetThumbValue_IF));
			return cb_setThumbValue_IF;
		}

		/// <summary>
		/// The int and float arrive already unboxed from the JNI call and are forwarded in the same
		/// order.
		/// </summary>
		static void n_SetThumbValue_IF(IntPtr jnienv, IntPtr native__this, int index, float value)
		{
			var __this = global::Java.Lang.Object.GetObject<RangeSeekBarView>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.SetThumbValue(index, value);
		}

		[Register("setThumbValue", "(IF)V", "GetSetThumbValue_IFHandler")]
		public virtual unsafe void SetThumbValue(int index, float value)
		{
			// Two slots, int then float, matching the (IF)V signature. For example,
			// SetThumbValue(1, 0.5f) sends index 1 and value 0.5 to Java.
			JniArgumentValue* arg0_ = stackalloc JniArgumentValue[2];
			arg0_[0] = new JniArgumentValue(index);
			arg0_[1] = new JniArgumentValue(value);
			_members.InstanceMethods.InvokeVirtualVoidMethod("setThumbValue.(IF)V", this, arg0_);
		}

		public event EventHandler<CreateEventArgs> Create
		{
			add
			{
				// On the first subscription to any of the four events, this creates the
				// implementor, registers it with Java through AddOnRangeSeekBarListener and stores
				// it in the weak field. Later subscriptions only attach their delegate to the
				// existing implementor.
				EventHelper.AddEventHandler<IOnRangeSeekBarListener, IOnRangeSeekBarListenerImplementor>(ref weak_implementor_AddOnRangeSeekBarListener,
					__CreateIOnRangeSeekBarListenerImplementor,
					AddOnRangeSeekBarListener,
					__h => __h.OnCreateHandler += value);
			}
			remove
			{
				// Detaches the delegate from the shared implementor. If the helper then finds the
				// implementor empty and calls the unregister callback, that callback throws
				// NotSupportedException.
				EventHelper.RemoveEventHandler<IOnRangeSeekBarListener, IOnRangeSeekBarListenerImplementor>(ref weak_implementor_AddOnRangeSeekBarListener,
					IOnRangeSeekBarListenerImplementor.__IsEmpty,
					__v => { throw new NotSupportedException("Cannot unregister from Com.Deep.Videotrimmer.Interfaces.IOnRangeSeekBarListener.AddOnRangeSeekBarListener"); },
					__h => __h.OnCreateHandler -= value);
			}
		}

		public event EventHandler<SeekEventArgs> Seek
		{
			add
			{
				EventHelper.AddEventHandler<IOnRangeSeekBarListener, IOnRangeSeekBarListenerImplementor>(ref weak_implementor_AddOnRangeSeekBarListener,
					__CreateIOnRangeSeekBarListenerImplementor,
					AddOnRangeSeekBarListener,
					__h => __h.OnSeekHandler += value);
			}
			remove
			{
				// Removal follows the same pattern as Create, acting only on the Seek handler.
				EventHelper.RemoveEventHandler<IOnRangeSeekBarListener, IOnRangeSeekBarListenerImplementor>(ref weak_implementor_AddOnRangeSeekBarListener,
					IOnRangeSeekBarListenerImplementor.__IsEmpty,
					__v => { throw new NotSupportedException("Cannot unregister from Com.Deep.Videotrimmer.Interfaces.IOnRangeSeekBarListener.AddOnRangeSeekBarListener"); },
					__h => __h.OnSeekHandler -= value);
			}
		}

		public event EventHandler<SeekStartEventArgs> SeekStart
		{
			add
			{
				EventHelper.AddEventHandler<IOnRangeSeekBarListener, IOnRangeSeekBarListenerImplementor>(ref weak_implementor_AddOnRangeSeekBarListener,
					__CreateIOnRangeSeekBarListenerImplementor,
					AddOnRangeSeekBarListener,
					__h => __h.OnSeekStartHandler += value);
			}
			remove
			{
				// Removal follows the same pattern as Create, acting only on the SeekStart
				// handler.
				EventHelper.RemoveEventHandler<IOnRangeSeekBarListener, IOnRangeSeekBarListenerImplementor>(ref weak_implementor_AddOnRangeSeekBarListener,
					IOnRangeSeekBarListenerImplementor.__IsEmpty,
					__v => { throw new NotSupportedException("Cannot unregister from Com.Deep.Videotrimmer.Interfaces.IOnRangeSeekBarListener.AddOnRangeSeekBarListener"); },
					__h => __h.OnSeekStartHandler -= value);
			}
		}

		public event EventHandler<SeekStopEventArgs> SeekStop
		{
			add
			{
				EventHelper.AddEventHandler<IOnRangeSeekBarListener, IOnRangeSeekBarListenerImplementor>(ref weak_implementor_AddOnRangeSeekBarListener,
					__CreateIOnRangeSeekBarListenerImplementor,
					AddOnRangeSeekBarListener,
					__h => __h.OnSeekStopHandler += value);
			}
			remove
			{
				// Removal follows the same pattern as Create, acting only on the SeekStop handler.
				EventHelper.RemoveEventHandler<IOnRangeSeekBarListener, IOnRangeSeekBarListenerImplementor>(ref weak_implementor_AddOnRangeSeekBarListener,
					IOnRangeSeekBarListenerImplementor.__IsEmpty,
					__v => { throw new NotSupportedException("Cannot unregister from Com.Deep.Videotrimmer.Interfaces.IOnRangeSeekBarListener.AddOnRangeSeekBarListener"); },
					__h => __h.OnSeekStopHandler -= value);
			}
		}

		/// <summary>
		/// The factory EventHelper calls when no live implementor exists. It passes this view as
		/// the sender that the implementor reports with each event.
		/// </summary>
		private Com.Deep.Videotrimmer.Interfaces.IOnRangeSeekBarListenerImplementor __CreateIOnRangeSeekBarListenerImplementor()
		{
			return new Com.Deep.Videotrimmer.Interfaces.IOnRangeSeekBarListenerImplementor(this);
		}
	}
}
