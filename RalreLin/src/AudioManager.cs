using System.Collections.Generic;

namespace RalreLin
{
    public static class AudioManager
    {
        #region Properties

        //Used to create and play sounds
        public static FMOD.System FMODSystem;

        //Number of FMOD channels to use (max: 4095)
        public static readonly int ChannelCount = 8;

        //Master volume tier multiplied to all audio volume tiers: SFX, Music, Speech, Ambience, etc.
        private static float masterVolume = 1f;
        public static float MasterVolume
        {
            get { return masterVolume; }
            set { masterVolume = MathFunctions.Clamp(0, value, 1); }
        }

        //Music volume tier of all audio; used to easily scale all music volumes
        private static float musicVolume = 1f;
        public static float MusicVolume
        {
            get { return musicVolume; }
            set { musicVolume = MathFunctions.Clamp(0, value, 1); }
        }

        //Sfx volume tier of all audio; used to easily scale all sfx volumes
        private static float sfxVolume = 1.0f;
        public static float SfxVolume
        {
            get { return sfxVolume; }
            set { sfxVolume = MathFunctions.Clamp(0, value, 1); }
        }

        //Collection of all audios playing
        public static Dictionary<string, Audio> Audios;
        #endregion Properties

        #region Methods

        // Initialize the AudioManager
        public static void Initialize()
        {
            // Create the main system object.
            FMOD.Factory.System_Create(out FMODSystem);

            //Faster audio processing calls (from 4096 to 1024)
            FMODSystem.setDSPBufferSize(1024, 10);

            FMODSystem.init(32, FMOD.INITFLAGS.NORMAL, System.IntPtr.Zero);

            Audios = new Dictionary<string, Audio>();
        }

        //Update the AudioManager
        public static void Update()
        {
            //Update all audios
            foreach (Audio audio in Audios.Values)
                audio.Update();
        }

        // Cleanup the AudioManager
        public static void Shutdown()
        {
            //clears the system of sounds and channels
            foreach (KeyValuePair<string, Audio> audio in Audios)
                audio.Value.Destroy();
            Audios.Clear();

            // Release the main system object and close the sound card device
            FMODSystem.release();
        }

        //Adds an audio to the collection of all audios so that it gets updated
        public static void AddAudio(Audio audio)
        {
            if (!Audios.ContainsValue(audio))
                Audios[audio.Name] = audio;
        }

        #endregion Methods
    }
}
