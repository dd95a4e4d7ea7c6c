/*
 * Enumerations and constant holders for the FMOD audio library, covering channel callbacks,
 * channel ordering, debug logging, output driver state, DSP connections and buffers, and the
 * parameter indices of the chorus, compressor and convolution reverb effects. These numbers are
 * exchanged with the native library by value. Implicit members count up from 0 in declaration
 * order, so they must stay in that order.
 */
namespace FMOD
{ 
	/// <summary>
	/// Backed by int: END is 0 through OCCLUSION at 3. MAX, at 4, equals the number of real
	/// callback kinds rather than being a kind itself. A CHANNEL_CALLBACK receives one of these as
	/// its type argument.
	/// </summary>
	public enum CHANNELCONTROL_CALLBACK_TYPE : int
	{
	    END,               /* Called when a sound ends. */
	    VIRTUALVOICE,      /* Called when a voice is swapped out or swapped in. */
	    SYNCPOINT,         /* Called when a syncpoint is encountered.  Can be from wav file markers. */
	    OCCLUSION,         /* Called when the channel has its geometry occlusion value calculated.  Can be used to clamp or change the value. */
	    MAX,               /* Maximum number of callback types supported. */
	}

	/// <summary>
	/// CHANNEL is 0 and CHANNELGROUP is 1. This is passed as the controltype argument of
	/// CHANNEL_CALLBACK, so one callback can serve both.
	/// </summary>
	public enum CHANNELCONTROL_TYPE
	{
	    CHANNEL,
	    CHANNELGROUP,
	}

	/// <summary>
	/// A struct used only as a holder for constants; the values are negative so they stay apart
	/// from ordinary zero-based DSP positions.
	/// </summary>
	public struct CHANNELCONTROL_DSP_INDEX
	{
		public const int HEAD  = -1;
		public const int FADER = -2;
		public const int TAIL  = -3;
	}

	/// <summary>
	/// DEFAULT is 0 through ALSA at 5; MAX, at 6, counts the orderings.
	/// </summary>
	public enum CHANNELORDER
	{
	    DEFAULT,                /* Left, Right, Center, LFE, Surround Left, Surround Right, Back Left, Back Right (see speakermode enumeration for multi-channel speaker order). */
	    WAVEFORMAT,             /* Left, Right, Center, LFE, Back Left, Back Right, Surround Left, Surround Right (as per Microsoft .wav WAVEFORMAT structure master order). */
	    PROTOOLS,               /* Center, Left, Right, Surround Left, Surround Right, LFE. */
	    ALLMONO,                /* Mono, Mono, Mono, Mono, Mono, Mono, ... (each channel all the way up to 63 channels are treated as if they were mono). */
	    ALLSTEREO,              /* Left, Right, Left, Right, Left, Right, ... (each pair of channels is treated as stereo all the way up to 63 channels). */
	    ALSA,                   /* Left, Right, Surround Left, Surround Right, Center, LFE (as per Linux ALSA channel order). */
	    MAX,                    /* Maximum number of channel orderings supported. */
	}

	/// <summary>
	/// The explicit values 0 to 2 pick a single destination; they are not bit flags and are not
	/// meant to be combined.
	/// </summary>
	public enum DEBUG_MODE
	{
		TTY = 0,              /* Default log location per-platform, i.e. Visual Studio output window, stderr, /sdcard/Android/data/[app name]/files/fmod.log... */
		FILE = 1,             /* Write log to specified file path. */
		CALLBACK = 2          /* Call specified callback with log information. */
	}

	/// <summary>
	/// Each member is its own bit, so a driver that is both connected and the default reports 3;
	/// test each one with a bitwise and.
	/// </summary>
	[global::System.Flags]
	public enum DRIVER_STATE : uint
	{
	    CONNECTED = 0x00000001,     /* System output driver is connected.  See System::SetOutput for explanation of when a device is lost. */
	    DEFAULT   = 0x00000002,     /* Is this output the current default driver for selected output mode. */
	}

	/// <summary>
	/// STANDARD is 0 through SEND_SIDECHAIN at 3, with MAX at 4 as the count.
	/// </summary>
	public enum DSPCONNECTION_TYPE
	{
	    STANDARD,               /* Default connection type.
	                            - Audio is mixed from the input to the output DSP's audible buffer.
	                            - If multiple inputs are connected to DSP, they will be mixed together.
	                            */
	    SIDECHAIN,              /* Sidechain connection type.
	                            - Audio is mixed from the input to the output DSP's sidechain buffer.
	                            - If multiple inputs are connected to DSP, they will be mixed together.
	                            */
	    SEND,                   /* Send connection type (post signal, i.e. post fader, un-affected by input volume).
	                            - Audio is mixed from the input to the output DSP's audible buffer.
	                            - If multiple inputs are connected to DSP, they will be mixed together.
	                            - If 'post' (3rd parameter) is false, this form of connection can be used as a true send/aux connection.
	                            - If 'post' (3rd parameter) is true, this form of connection will be executed post fader.
	                            The input volume of 1 (unity) passed through to the output.  See DSPConnection::SetMix to alter the input volume.
	                            */
	    SEND_SIDECHAIN,         /* Send sidechain connection type (post signal, i.e. post fader, un-affected by input volume).
	                            - Audio is mixed from the input to the output DSP's sidechain buffer.
	                            - If multiple inputs are connected to DSP, they will be mixed together.
	                            - If 'post' (3rd parameter) is false, this form of connection can be used as a true send/aux connection.
	                            - If 'post' (3rd parameter) is true, this form of connection will be executed post fader.
	                            The input volume of 1 (unity) passed through to the output.  See DSPConnection::SetMix to alter the input volume.
	                            */
	    MAX,                    /* Maximum number of DSP connection types supported. */
	}

	/// <summary>
	/// The three arrays run in parallel: entry i of each describes buffer i, for i from 0 to
	/// numbuffers - 1.
	/// </summary>
	public struct DSP_BUFFER_ARRAY
	{
	    public int                numbuffers;         /* RO.     Number of buffers.  Should be channels for each speaker. */
	    public int[]              buffernumchannels;  /* RO.     Number of channels for each buffer. */
	    public CHANNELMASK[]      bufferchannelmask;  /* RO.     Channel bits for each buffer describing each speaker. */
	    public global::System.IntPtr[]    buffers;            /* RO.     Pointers to each buffer's PCM data.  E.g. float **buffers = { pointer to a 512 sample buffer, pointer to a different 512 sample buffer }; 2 buffers for stereo for example */
	    public SPEAKERMODE        speakermode;        /* RO.     Speaker mode for buffers.  E.g. 5.1.  Can be an unknown value that is different to what is contained in STARTCALLBACK. */
	}

	/// <summary>
	/// DEFAULT is 0 through ALLLFE at 6; unlike the other enums here, it has no MAX member.
	/// </summary>
	public enum DSP_CHANNELMIX_OUTPUT
	{
		DEFAULT,         /* Match to output mode speaker layout. */
		ALLMONO,         /* One or many to mono. */
		ALLSTEREO,       /* One or many to stereo. */
		ALLQUAD,         /* One or many to 4 speaker. */
		ALL5POINT1,      /* One or many to 5.1 surround speaker setup. */
		ALL7POINT1,      /* One or many to 7.1 surround speaker setup. */
		ALLLFE,          /* One or many to LFE. */
	}

	/// <summary>
	/// These members are parameter indices 0 to 2, not values; the ranges in each comment apply to
	/// the value set at that index.
	/// </summary>
	public enum DSP_CHORUS
	{
	    MIX,      /* Chorus mix 0.0 to 1.0. Default = 0.5. */
	    RATE,     /* Chorus modulation rate in Hz. 0.0 to 20.0. Default = 0.8. */
	    DEPTH,    /* Chorus modulation depth. 0.0 to 1.0. Default = 0.03. */
	}

	/// <summary>
	/// Indices 0 to 6. THRESHOLD through GAINMAKEUP take continuous ranges, while USESIDECHAIN and
	/// LINKED take on or off settings.
	/// </summary>
	public enum DSP_COMPRESSOR
	{
	    THRESHOLD,        /* Threshold above which compression will occur. Units in Db. Min = -60.0. Max = 0.0. Default = 0.0. */
	    RATIO,            /* Compression Ratio. Min = 1.0. Max = 50.0. Default = 10.0 */
	    ATTACK,           /* Attack rate in ms where 10.0ms means 10ms to reach 10dB over threshold. Min = 10.0. Max = 200.0. Default = 50.0. */
	    RELEASE,          /* Release rate in ms where 100ms means 100ms to reach the threshold again. Min = 20.0. Max = 1000.0. Default = 50.0. */
	    GAINMAKEUP,       /* Amount to amplify the compressed signal by in Db to make up for the gain reduction caused by the compression.  Min = -30.0. Max = 30.0, Default = 0.0. */
	    USESIDECHAIN,     /* Whether the compressor should compress based on its own input, or the sidechain (if one is being sent to). Default = False. */
	    LINKED,           /* 0 = Separate detection per channel (compress each individually).  1 = Linked detection (compress by the loudest input channel). Default = 1. */
	}

	/// <summary>
	/// IR, at index 0, carries impulse response data rather than a level; WET, DRY and LINKED
	/// follow at 1 to 3.
	/// </summary>
	public enum DSP_CONVOLUTION_REVERB
	{
	    IR,           /* Impulse response is used to describe the room shape the sound will playback in. */
	    WET,          /* Volume level of reverb signal. Default = 1.0. Min = 0.0, Max = 1.0. */
	    DRY,          /* Volume level of dry signal. Default = 1.0. Min = 0.0, Max = 1.0. */
	    LINKED,       /* Toggle left/right independent mode. Default = 1. */
	}
}
