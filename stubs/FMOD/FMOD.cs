/*
 * Stand-in for the FMOD sound library, which no package registry here serves. It holds only the
 * members RalreLin calls and the types its FMOD folder names, and plays to no sound device: a
 * System opens PCM WAV files and reads their length from the header, and a Channel keeps the time
 * a sound has played (at its pitch, not while paused) to tell whether it is still playing, counting
 * its loops between the loop points. Volume, pan and mute are kept but not heard.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Text;

namespace FMOD
{
    public enum RESULT
    {
        OK,
        ERR_FILE_NOTFOUND,
        ERR_FORMAT
    }

    [Flags]
    public enum MODE : uint
    {
        DEFAULT = 0x00000000,
        LOOP_NORMAL = 0x00000002
    }

    public enum TIMEUNIT : uint
    {
        MS = 0x00000001
    }

    [Flags]
    public enum INITFLAGS : uint
    {
        NORMAL = 0x00000000
    }

    [Flags]
    public enum DEBUG_FLAGS : uint
    {
        NONE = 0x00000000
    }

    public enum MEMORY_TYPE : uint
    {
        NORMAL = 0x00000000
    }

    [Flags]
    public enum CHANNELMASK : uint
    {
        NONE = 0x00000000
    }

    public enum SPEAKERMODE
    {
        DEFAULT
    }

    public struct StringWrapper
    {
        public IntPtr NativeUtf8;
    }

    public struct DSP_STATE
    {
        public IntPtr Instance;
    }

    public class ChannelGroup { }

    public static class Factory
    {
        public static RESULT System_Create(out System system)
        {
            system = new System();
            return RESULT.OK;
        }
    }

    public class System
    {
        public RESULT setDSPBufferSize(uint bufferLength, int numBuffers) => RESULT.OK;

        public RESULT init(int maxChannels, INITFLAGS flags, IntPtr extraDriverData) => RESULT.OK;

        public RESULT release() => RESULT.OK;

        // Reads the length of a PCM WAV file from its "fmt " and "data" chunks
        public RESULT createStream(string name, MODE mode, out Sound sound)
        {
            sound = null;
            if (!File.Exists(name)) return RESULT.ERR_FILE_NOTFOUND;

            using (BinaryReader reader = new BinaryReader(File.OpenRead(name)))
            {
                if (reader.BaseStream.Length < 12 || Encoding.ASCII.GetString(reader.ReadBytes(4)) != "RIFF") return RESULT.ERR_FORMAT;
                reader.ReadUInt32();
                if (Encoding.ASCII.GetString(reader.ReadBytes(4)) != "WAVE") return RESULT.ERR_FORMAT;

                uint byteRate = 0;
                while (reader.BaseStream.Length - reader.BaseStream.Position >= 8)
                {
                    string chunkID = Encoding.ASCII.GetString(reader.ReadBytes(4));
                    uint chunkSize = reader.ReadUInt32();
                    long next = reader.BaseStream.Position + chunkSize + (chunkSize % 2);

                    if (chunkID == "fmt ")
                    {
                        if (reader.ReadUInt16() != 1) return RESULT.ERR_FORMAT; // 1: PCM
                        reader.ReadUInt16(); // channels
                        reader.ReadUInt32(); // sample rate
                        byteRate = reader.ReadUInt32();
                    }
                    else if (chunkID == "data")
                    {
                        if (byteRate == 0) return RESULT.ERR_FORMAT;
                        sound = new Sound((uint)(chunkSize * 1000UL / byteRate));
                        return RESULT.OK;
                    }
                    reader.BaseStream.Position = next;
                }
            }
            return RESULT.ERR_FORMAT;
        }

        public RESULT playSound(Sound sound, ChannelGroup channelGroup, bool paused, out Channel channel)
        {
            channel = new Channel(sound, paused);
            return RESULT.OK;
        }
    }

    public class Sound
    {
        internal uint LengthMS { get; }

        internal Sound(uint lengthMS) { LengthMS = lengthMS; }

        public RESULT getLength(out uint length, TIMEUNIT lengthType)
        {
            length = LengthMS;
            return RESULT.OK;
        }

        public RESULT release() => RESULT.OK;
    }

    public class Channel
    {
        private readonly Sound sound;
        private readonly Stopwatch clock = Stopwatch.StartNew();
        private double lastTime = 0;
        private double positionMS = 0; // played time, pitch applied, loops unrolled
        private bool stopped = false;
        private bool paused;
        private float pitch = 1;
        private int loopCount = 0;
        private uint loopStart = 0;
        private uint loopEnd;
        private float volume = 1;
        private float pan = 0;
        private bool mute = false;

        internal Channel(Sound sound, bool paused)
        {
            this.sound = sound;
            this.paused = paused;
            loopEnd = sound.LengthMS;
        }

        // Moves the play position on by the time passed since the last call
        private void Advance()
        {
            double now = clock.Elapsed.TotalMilliseconds;
            if (!paused) positionMS += (now - lastTime) * pitch;
            lastTime = now;
        }

        public RESULT isPlaying(out bool isPlaying)
        {
            Advance();
            double loopLength = loopEnd > loopStart ? loopEnd - loopStart : 0;
            isPlaying = !stopped && (loopCount < 0 || positionMS < sound.LengthMS + loopCount * loopLength);
            return RESULT.OK;
        }

        public RESULT stop()
        {
            stopped = true;
            return RESULT.OK;
        }

        public RESULT setPaused(bool paused)
        {
            Advance();
            this.paused = paused;
            return RESULT.OK;
        }

        public RESULT setPitch(float pitch)
        {
            Advance();
            this.pitch = pitch;
            return RESULT.OK;
        }

        public RESULT setLoopCount(int loopCount)
        {
            this.loopCount = loopCount;
            return RESULT.OK;
        }

        public RESULT setLoopPoints(uint loopStart, TIMEUNIT loopStartType, uint loopEnd, TIMEUNIT loopEndType)
        {
            this.loopStart = loopStart;
            this.loopEnd = loopEnd;
            return RESULT.OK;
        }

        public RESULT setVolume(float volume)
        {
            this.volume = volume;
            return RESULT.OK;
        }

        public RESULT setPan(float pan)
        {
            this.pan = pan;
            return RESULT.OK;
        }

        public RESULT setMute(bool mute)
        {
            this.mute = mute;
            return RESULT.OK;
        }
    }
}
