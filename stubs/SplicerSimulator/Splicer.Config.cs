// Stands in for the splicer's configuration codes (part of the simulated splicer, see Splicer.cs):
// three blocks each unit keeps, the secret code (4096 bytes), the fluid code (1024 bytes) and,
// on 70S models only, the lens compensation (5128 bytes). The fields are its state (tests may
// change them); writing them needs the unlock first.
//   ?GETCONFIGSECRET              -> the 4096 bytes, bare
//   ?GETCONFIGFLUID               -> the 1024 bytes, bare
//   ?GETECCCOMP                   -> the 5128 bytes, bare; other models -> empty frame
//   !BPSLC                        -> !BPSLC; the blocks may be written from then on (the splicer
//                                    stays unlocked while it runs)
//   ?SETCONFIGSECRET|<4096 bytes> -> ?SETCONFIGSECRET    the request is the ASCII head, '|' and
//   ?SETCONFIGFLUID|<1024 bytes>  -> ?SETCONFIGFLUID     the raw bytes in one frame; refused
//   ?SETECCCOMP|<5128 bytes>      -> ?SETECCCOMP         (empty frame) while locked, on another
//                                                        size, and ?SETECCCOMP on other models
using System;

namespace SplicerSimulator
{
    public partial class Splicer
    {
        public byte[] secretCode = new byte[4096];
        public byte[] fluidCode = new byte[1024];
        /// <summary>Null on models without lens compensation (not 70S).</summary>
        public byte[] lensCompensation;
        public bool isConfigUnlocked;

        partial void RegisterConfig()
        {
            // each unit's own codes, drawn from its serial number
            Random random = new Random(serialNumber.GetHashCode());
            random.NextBytes(secretCode);
            random.NextBytes(fluidCode);
            if (modelName.StartsWith("70S") || modelName.StartsWith("80S"))
            {
                lensCompensation = new byte[5128];
                random.NextBytes(lensCompensation);
            }

            On("?GETCONFIGSECRET", (text, raw) => secretCode);
            On("?GETCONFIGFLUID", (text, raw) => fluidCode);
            On("?GETECCCOMP", (text, raw) => lensCompensation);
            On("!BPSLC", (text, raw) => { isConfigUnlocked = true; return Text("!BPSLC"); });
            On("?SETCONFIGSECRET|", (text, raw) => SetCode("?SETCONFIGSECRET", raw, ref secretCode));
            On("?SETCONFIGFLUID|", (text, raw) => SetCode("?SETCONFIGFLUID", raw, ref fluidCode));
            On("?SETECCCOMP|", (text, raw) => SetCode("?SETECCCOMP", raw, ref lensCompensation));
        }

        byte[] SetCode(string head, byte[] request, ref byte[] code)
        {
            int length = request.Length - head.Length - 1;
            if (!isConfigUnlocked || code == null || length != code.Length) return null;

            code = new byte[length];
            Array.Copy(request, head.Length + 1, code, 0, length);
            return Text(head);
        }
    }
}
