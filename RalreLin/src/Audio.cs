using System;
using FMOD;

namespace RalreLin
{
    public class Audio
    {
        #region Properties

        //FMOD Sound object used to play in a channel
        public FMOD.Sound FMODSound { get; private set; } = null;

        //The FMOD Channel that this audio is assigned to (if any)
        public FMOD.Channel FMODChannel { get; private set; } = null;
        
        //Is the audio currently playing?
        public bool IsPlaying 
        { 
            get
            {
                if (FMODChannel != null)
                {
                    FMODChannel.isPlaying(out bool isPlaying);
                    return isPlaying;
                }
                else return false;
            }
        }

        //Loop count > 0 -> N number of loops, 0 -> no looping, -1 -> looping forever
        private int loopCount = 0;

        //Loop count after playing once
        public int LoopCount 
        { 
            get { return loopCount; }
            set 
            { 
                loopCount = value; 
                if (FMODChannel != null) FMODChannel.setLoopCount(loopCount);
            }
        }
        
        //Loop start point in milliseconds
        private uint loopStart = 0;

        /* The first point at which the audio will loop to when it gets to LoopEnd.
         * Use this and LoopEnd to create an audio loop without an audible gap. 
         */
        public uint LoopStart
        {
            get { return loopStart; }
            set
            {
                loopStart = value; 
                if (FMODChannel != null) FMODChannel.setLoopPoints(loopStart, TIMEUNIT.MS, loopEnd, TIMEUNIT.MS);
            }
        }

        //Loop end position in milliseconds
        private uint loopEnd = 0;

        /* The second point at which the audio will loop and start over at LoopStart.
         * Use this and LoopStart to create an audio loop without an audible gap.
         */
        public uint LoopEnd
        {
            get { return loopEnd; }
            set
            {
                loopEnd = value;
                if (FMODChannel != null) FMODChannel.setLoopPoints(loopStart, TIMEUNIT.MS, loopEnd, TIMEUNIT.MS);
            }
        }

        //Should the audio start off paused? Useful for creating fading in music for example
        private bool isPaused = false;
        public bool IsPaused
        {
            get { return isPaused; }
            set
            {
                isPaused = value;
                if (FMODChannel != null) FMODChannel.setPaused(isPaused); 
            }
        }

        //Should the audio start off muted? Useful for creating fading in music for example
        private bool isMuted = false;
        public bool IsMuted
        {
            get { return isMuted; }
            set
            {
                isMuted = value;
                if (FMODChannel != null) FMODChannel.setMute(isMuted);
            }
        }

        //Volume level: [0 - 1]; the channel plays it scaled by the audio type's and the master volume tiers
        private float volume = 1.0f;
        public float Volume
        {
            get { return volume; }
            set
            {
                volume = MathFunctions.Clamp(0f, value, 1f);
                if (FMODChannel != null) FMODChannel.setVolume(volume * (AudioType == AudioType.SFX ? AudioManager.SfxVolume : AudioManager.MusicVolume) * AudioManager.MasterVolume);
            }
        }

        //Playback speed: [0.1 - 5.0]
        private float pitch = 1.0f;
        public float Pitch
        {
            get
            {
                return pitch;
            }
            set
            {
                pitch = MathFunctions.Clamp(0.1f, value, 5.0f);
                if (FMODChannel != null) FMODChannel.setPitch(pitch);
            }
        }

        /* How much the voice applies to master/surround pan.
         * Useful for separating different types of audio (voice, sfx, music, etc.)
         */
        private float pan = 0;
        public float Pan
        {
            get
            {
                return pan;
            }
            set
            {
                pan = MathFunctions.Clamp(-1f, value, 1f);
                if (FMODChannel != null) FMODChannel.setPan(pan);
            }
        }

        //Type of audio: SFX, Music, Speech, Ambience, etc.
        private AudioType audioType;
        public AudioType AudioType
        {
            get { return audioType; } 
            private set 
            { 
                audioType = value;
                Volume = volume; //adjust volume by new audio type's volume tier
            }
        }

        //Name of audio
        public string Name { get; private set; } = "";

        //Information about the audio fade that's going on
        internal AudioFadeInfo FadeInfo { get; set; } = AudioFadeInfo.NO_FADE;

        #endregion Properties

        #region Methods

        public Audio() { }
        ~Audio() { Destroy(); }

        public void Create(string audioName, AudioType audioType = AudioType.SFX, int loopCount = 0)
        {
            Create(audioName, audioType, 1f, 1f, loopCount);
        }

        public void Create(string audioName, AudioType audioType = AudioType.SFX, float volume = 1f, int loopCount = 0)
        {
            Create(audioName, audioType, volume, 1f, loopCount);
        }

        // Initialize the Audio
        public void Create(string audioName, AudioType audioType = AudioType.SFX, float volume = 1f, float pitch = 1f, int loopCount = 0)
        {
            Name = audioName;
            AudioType = audioType;

            // Load the audio sample data
            RESULT result = AudioManager.FMODSystem.createStream(Engine.SfxPath + audioName, MODE.LOOP_NORMAL, out FMOD.Sound sound);
            if (result == RESULT.ERR_FILE_NOTFOUND) throw new Exception("The file '" + audioName + "' was not found or does not exist");
            FMODSound = sound;
            Volume = volume;
            Pitch = pitch;
            LoopCount = loopCount;

            //set the LoopEnd to the end of the audio if not manually set
            FMODSound.getLength(out uint length, TIMEUNIT.MS);
            LoopEnd = length;
            
            AudioManager.AddAudio(this);
        }

        //updates audio fade
        public void Update()
        {
            //If we're in the process of a fade in or fade out
            if (IsPlaying && FadeInfo.Fading && !IsPaused)
            {
                //If it's an instantaneous fade, we simply set the volume and stop fading, otherwise we fade over time
                if (FadeInfo.FadeDuration == 0)
                {
                    Volume = FadeInfo.FadeToVolume;
                    FadeInfo = AudioFadeInfo.NO_FADE;
                    if (Volume == 0) Stop();
                }
                else
                {
                    //adjust the volume based on the delta time and fade information so that the audio fades over ~FadeDuration time
                    Volume += (FadeInfo.FadeToVolume - FadeInfo.FadeFromVolume) * Timer.DeltaTime / (FadeInfo.FadeDuration / 1000f);

                    //clamp the volume to prevent under/overshooting the fade destination volume
                    if (FadeInfo.FadeFromVolume > FadeInfo.FadeToVolume) Volume = MathFunctions.ClampLow(FadeInfo.FadeToVolume, Volume); //Fade out
                    else if(FadeInfo.FadeFromVolume < FadeInfo.FadeToVolume) Volume = MathFunctions.ClampHigh(Volume, FadeInfo.FadeToVolume); //Fade in

                    //We've reached the destination volume and can stop fading
                    if (Volume == FadeInfo.FadeToVolume)
                    {
                        //Actually stop the audio if we were fading out
                        if(FadeInfo.StopAudioAfterFade)
                        {
                            Stop();
                            Volume = 1;
                        }
                        FadeInfo = AudioFadeInfo.NO_FADE; 
                    }
                }
            }
        }

        // Destructor for the audio
        public void Destroy()
        {
            // there is an FMOD object -> release the sample data
            if (FMODSound != null) FMODSound.release();

            // there is an FMOD channel -> stop it
            if (FMODChannel != null) FMODChannel.stop();
        }

        // Play the audio using some default values
        public void Play() => Play(Volume);

        // Play the audio
        public void Play(float volume)
        {
            AudioManager.FMODSystem.playSound(FMODSound, null, IsPaused, out FMOD.Channel channel);
            FMODChannel = channel;
            LoopCount = loopCount;
            LoopStart = loopStart;
            LoopEnd = loopEnd;
            IsPaused = isPaused;
            Volume = volume;
            Pitch = pitch;
            Pan = pan;
        }

        /* Plays the audio and fades it from 0 volume to full volume.
         * Fade duration is in milliseconds
         */
        public void FadeIn(ulong ms = 2000)
        {
            if(!IsPlaying) Play(0);
            if (Volume != 1)
                FadeInfo = new AudioFadeInfo(ms, FadeInfo.FadeType == AudioFadeType.FADE_OUT ? FadeInfo.FadeToVolume : Volume, 1, AudioFadeType.FADE_IN);
        }

        /* Fades the audio out to 0 volume.
         * Fade duration is in milliseconds
         */
        public void FadeOut(ulong ms = 2000)
        {
            if (IsPlaying && Volume != 0)
                FadeInfo = new AudioFadeInfo(ms, FadeInfo.FadeType == AudioFadeType.FADE_IN ? FadeInfo.FadeToVolume : Volume, 0, AudioFadeType.FADE_OUT, true);
        }

        /* Fades the audio from the current volume to the passed in volume.
         * Fade duration is in milliseconds
         */
        public void FadeToVolume(float toVolume, ulong ms = 2000)
        {
            if (IsPlaying)
                FadeInfo = new AudioFadeInfo(ms, Volume, toVolume, 
                    Volume > toVolume ? AudioFadeType.FADE_OUT : Volume < toVolume ? AudioFadeType.FADE_IN : AudioFadeType.NONE);
        }

        /* Mutes/Unmutes the audio
         * Prefer using Audio.Mute() and Audio.UnMute() instead of using Audio.IsMuted since it doesn't do 
         * as much error/state checking
         */
		public void Mute()
        {
            if (IsPlaying && !IsMuted) IsMuted = true;
        }
        public void UnMute()
        {
            if (IsPlaying && IsMuted) IsMuted = false;
        }
        public void ToggleMute()
        {
            if (IsPlaying) IsMuted = !IsMuted;
        }

        /* Pauses/Unpauses the audio
         * Prefer using Audio.Pause() and Audio.UnPause() instead of using Audio.IsPaused since it doesn't do 
         * as much error/state checking
         */
        public void Pause()
        {
            if (IsPlaying && !IsPaused)
            {
                IsPaused = true;
            }
        }
        public void UnPause()
        {
            if (IsPlaying && IsPaused)
            {
                IsPaused = false;
            }
        }
        public void TogglePause()
        {
            if (IsPlaying) IsPaused = !IsPaused;
        }

        // Stops the audio
        public void Stop()
        {
            if (IsPlaying)
            {
                UnPause();
                UnMute();
				FMODChannel.stop();
            }
        }

        public override string ToString()
        {
            return " " + (IsPlaying ? (IsPaused ? (IsMuted ? "*#! " : "*#  ") : (IsMuted ? "* ! " : "*   ")) : "    ") + 
                Name + "\t" + "Vol: " + MathFunctions.Truncate(Volume, 3) + "\t" + "Pitch: " + MathFunctions.Truncate(Pitch, 3)
                + "\t" + "Pan: L " + MathFunctions.Truncate(Pan, 3) + " R" + (FadeInfo.Fading ? "\t" + "Fade: " + FadeInfo.ToString() : "") + "\n";
        }

        //Enumerates types of audio fading
        internal enum AudioFadeType
        {
            NONE,
            FADE_IN,
            FADE_OUT
        };

        //Data struct used to store information about audio fading in and out
        internal struct AudioFadeInfo
        {
            //Will stop audio when audio has finished fading
            public bool StopAudioAfterFade;

            //Duration of the fade in milliseconds
            public ulong FadeDuration;

            //Volume to fade from
            public float FadeFromVolume;

            //Volume to fade to
            public float FadeToVolume;

            //Type of audio fade: None, Fade in, or Fade out
            public AudioFadeType FadeType;

            //If the audio is fading in or out in the process of being set to it's target volume
            public bool Fading { get { return FadeType != AudioFadeType.NONE; } }

            //Default constructor
            public AudioFadeInfo(ulong fadeDuration, float fromVolume, float toVolume, AudioFadeType fadeType, bool stopAudioAfterFade = false)
            {
                FadeDuration = fadeDuration;
                FadeToVolume = MathFunctions.Clamp(0, toVolume, 1);
                FadeFromVolume = MathFunctions.Clamp(0, fromVolume, 1);
                FadeType = fadeType;
                StopAudioAfterFade = stopAudioAfterFade;
            }

            public override string ToString()
            {
                return Fading ? Enum.GetName(typeof(AudioFadeType), FadeType) : "";
            }

            public static readonly AudioFadeInfo NO_FADE = new AudioFadeInfo(0, 0, 0, AudioFadeType.NONE);
        }

        #endregion Methods
    }
}
