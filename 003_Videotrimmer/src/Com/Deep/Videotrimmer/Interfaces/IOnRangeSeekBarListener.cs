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
}
