// Stand-in for SimpleMan.Extensions' HashFunction and XXHash (the extensions library cannot be had here): a seeded hash of a few ints.
using System.Buffers.Binary;
using K4os.Hash.xxHash;

namespace SimpleMan.Extensions
{
    public abstract class HashFunction
    {
        public abstract uint GetHash(params int[] data);
    }

    /// <summary>xxHash32 with the seed, over the ints' little-endian bytes.</summary>
    public class XXHash : HashFunction
    {
        private readonly uint seed;

        public XXHash(int seed)
        {
            this.seed = (uint)seed;
        }

        public override uint GetHash(params int[] data)
        {
            byte[] bytes = new byte[data.Length * 4];
            for (int i = 0; i < data.Length; i++)
            {
                BinaryPrimitives.WriteInt32LittleEndian(new System.Span<byte>(bytes, i * 4, 4), data[i]);
            }
            XXH32 hash = new XXH32(seed);
            hash.Update(bytes, 0, bytes.Length);
            return hash.Digest();
        }
    }
}
