// Stands in for UnityEngine.Hash128: the 128-bit version hash of an asset bundle.
using System;

namespace UnityEngine
{
    public struct Hash128 : IEquatable<Hash128>
    {
        readonly ulong hi, lo;

        public Hash128(uint u32_0, uint u32_1, uint u32_2, uint u32_3)
        {
            hi = ((ulong)u32_0 << 32) | u32_1;
            lo = ((ulong)u32_2 << 32) | u32_3;
        }

        Hash128(ulong h, ulong l) { hi = h; lo = l; }

        public bool isValid { get { return hi != 0 || lo != 0; } }

        public static Hash128 Parse(string hashString)
        {
            string s = (hashString ?? "").PadRight(32, '0');
            ulong h, l;
            ulong.TryParse(s.Substring(0, 16), System.Globalization.NumberStyles.HexNumber, null, out h);
            ulong.TryParse(s.Substring(16, 16), System.Globalization.NumberStyles.HexNumber, null, out l);
            return new Hash128(h, l);
        }

        public override string ToString() { return hi.ToString("x16") + lo.ToString("x16"); }
        public bool Equals(Hash128 other) { return hi == other.hi && lo == other.lo; }
        public override bool Equals(object obj) { return obj is Hash128 && Equals((Hash128)obj); }
        public override int GetHashCode() { return hi.GetHashCode() ^ lo.GetHashCode(); }
        public static bool operator ==(Hash128 a, Hash128 b) { return a.Equals(b); }
        public static bool operator !=(Hash128 a, Hash128 b) { return !a.Equals(b); }
    }
}
