/*
 * Produces uniform doubles in [0, 1) from cryptographic random bytes, creating and disposing a new
 * generator on every call.
 */
using System.Security.Cryptography;

namespace NeuralNetworks
{
    public static class CryptoRandom
    {
        public static double NextDouble()
        {
            using (var rng = new RNGCryptoServiceProvider())
            {
                var bytes = new byte[8];
                rng.GetBytes(bytes);
                // Keeping the top 53 bits matches double precision, so dividing by 2^53 stays
                // exact and never reaches 1.
                ulong value = System.BitConverter.ToUInt64(bytes, 0) >> 11;
                return value / (double)(1UL << 53);
            }
        }
    }
}
