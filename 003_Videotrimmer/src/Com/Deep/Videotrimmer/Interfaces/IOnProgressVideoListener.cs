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
}
