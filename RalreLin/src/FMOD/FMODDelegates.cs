/*
 * Callback signatures for the FMOD native library. Most report status through a RESULT return; the
 * rolloff callback returns a float for a distance, and the allocator returns a native pointer.
 */
namespace FMOD
{ 
	public delegate RESULT ASYNCREADINFO_DONE_CALLBACK(global::System.IntPtr info, RESULT result);
	public delegate float CB_3D_ROLLOFFCALLBACK(global::System.IntPtr channelraw, float distance);
	public delegate RESULT CHANNEL_CALLBACK(global::System.IntPtr channelraw, CHANNELCONTROL_TYPE controltype, CHANNELCONTROL_CALLBACK_TYPE type, global::System.IntPtr commanddata1, global::System.IntPtr commanddata2);
	public delegate RESULT DEBUG_CALLBACK(DEBUG_FLAGS flags, string file, int line, string func, string message);
	public delegate global::System.IntPtr DSP_ALLOC_FUNC(uint size, MEMORY_TYPE type, StringWrapper sourcestr);
	public delegate RESULT DSP_CREATECALLBACK(ref DSP_STATE dsp_state);
}
