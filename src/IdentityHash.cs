/*
 * Computes a 64-bit seed from this assembly's identity and hands it only to callers in the same
 * assembly. GetSeed checks its caller, then under a lock reads the stored value from SeedStore. If
 * that value is zero, it hashes the public key token, the UTF-16 assembly name and two integers
 * built from type metadata tokens, XORs in a constant and stores the result through SeedStore.
 * SeedStore keeps the value scrambled in two int fields. The nested SeedPart classes call one
 * another to fold tokens into one integer through SeedMath.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading;

internal static class IdentityHash
{
    /// <summary>
    /// Shared by every GetSeed call and also used as its lock object; the constructor runs
    /// Encrypt(0L), so the fields start as the scrambled form of zero.
    /// </summary>
    static SeedStore store = new SeedStore();

    /// <summary>
    /// NoInlining keeps this method as a real stack frame, which GetCallingAssembly and the fixed
    /// frame index in IsCalledFromOwnAssembly rely on. A caller from another assembly, or one that
    /// fails CheckCaller, gets 0 instead of the seed.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static long GetSeed()
    {
        if ((Assembly.GetCallingAssembly() != typeof(IdentityHash).Assembly) || !CheckCaller())
        {
            return 0L;
        }
        long seed;
        Assembly executingAssembly;
        List<byte> bytes;
        AssemblyName assemblyName;
        byte[] publicKeyToken;
        int typeToken;
        int partToken;
        int count;
        ulong hash;
        int index;
        long result;
        SeedStore lockObject;
        // The lock makes the read, compute and store one step, so concurrent first calls do not
        // interleave writes to SeedStore's two fields.
        Monitor.Enter(lockObject = store);
        try
        {
            seed = store.Decrypt();
            // A zero from Decrypt is taken to mean nothing is stored yet, and only then is the
            // hash computed.
            if (seed == 0L)
            {
                executingAssembly = Assembly.GetExecutingAssembly();
                bytes = new List<byte>();
                try
                {
                    assemblyName = executingAssembly.GetName();
                }
                catch
                {
                    assemblyName = new AssemblyName(executingAssembly.FullName);
                }
                publicKeyToken = assemblyName.GetPublicKeyToken();
                // An empty token is treated like no token, so an unsigned assembly contributes
                // only its name bytes.
                if ((publicKeyToken != null) && (publicKeyToken.Length == 0))
                {
                    publicKeyToken = null;
                }
                if (publicKeyToken != null)
                {
                    bytes.AddRange(publicKeyToken);
                }
                bytes.AddRange(Encoding.Unicode.GetBytes(assemblyName.Name));
                // Both integers depend on metadata tokens, which are fixed when the assembly is
                // built. A change that renumbers its type definitions therefore changes the seed.
                typeToken = GetToken(typeof(IdentityHash));
                partToken = SeedPartThree.ComputeSeedThree();
                // The eight bytes alternate between the two integers in a fixed, scattered byte
                // order; changing that order changes the seed.
                bytes.Add((byte)(typeToken >> 0x18));
                bytes.Add((byte)(partToken >> 0x10));
                bytes.Add((byte)(typeToken >> 8));
                bytes.Add((byte)partToken);
                bytes.Add((byte)(typeToken >> 0x10));
                bytes.Add((byte)(partToken >> 8));
                bytes.Add((byte)typeToken);
                bytes.Add((byte)(partToken >> 0x18));
                count = bytes.Count;
                hash = 0UL;
                // For each byte: add it, add the value shifted left 20, then XOR the value shifted
                // right 12, all wrapping in 64 bits. Each list entry is zeroed once used.
                for (index = 0; index != count; index++)
                {
                    hash += bytes[index];
                    hash += hash << 20;
                    hash ^= hash >> 12;
                    bytes[index] = 0;
                }
                hash += hash << 6;
                hash ^= hash >> 22;
                hash += hash << 30;
                seed = (long)hash;
                seed ^= -6506429937533793179L;
                store.Encrypt(seed);
            }
            result = seed;
        }
        finally
        {
            Monitor.Exit(lockObject);
        }
        return result;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    static bool CheckCaller()
    {
        if (!IsCalledFromOwnAssembly())
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Frame 0 is this method, frame 1 is CheckCaller and frame 2 is the method that called
    /// CheckCaller, so frame 3 is that method's caller. This count holds only while all three stay
    /// NoInlining.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    static bool IsCalledFromOwnAssembly()
    {
        System.Diagnostics.StackTrace stackTrace = new System.Diagnostics.StackTrace();
        System.Diagnostics.StackFrame frame = stackTrace.GetFrame(3);
        MethodBase methodBase = frame == null ? null : frame.GetMethod();
        Type declaringType = methodBase == null ? null : methodBase.DeclaringType;
        // A frame declared by RuntimeMethodHandle fails the check. So does a missing frame or
        // method, or a type from another assembly.
        if (declaringType == typeof(RuntimeMethodHandle))
        {
            return false;
        }
        if (declaringType == null)
        {
            return false;
        }
        if (declaringType.Assembly != typeof(IdentityHash).Assembly)
        {
            return false;
        }
        return true;
    }

    static int GetToken(Type type)
    {
        return type.MetadataToken;
    }

    /// <summary>
    /// Keeps one 64-bit value as two scrambled 32-bit halves rather than in plain form.
    /// </summary>
    sealed class SeedStore
    {
        int low;
        int high;
        internal SeedStore()
        {
            Encrypt(0L);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal long Decrypt()
        {
            if (Assembly.GetCallingAssembly() != typeof(SeedStore).Assembly)
            {
                return 2918384L;
            }
            if (!CheckCaller())
            {
                return 2918384L;
            }
            // The same four key words as Encrypt's, written in a different order and zeroed again
            // before returning.
            int[] key = new int[4];
            key[3] = 0x44444444;
            key[1] = 0x22222222;
            key[2] = 0x33333333;
            key[0] = 0x11111111;
            int low = this.low;
            int high = this.high;
            int delta = unchecked(-~~-(-~~-(-~~1640531527)));
            int sum = unchecked(-~~-~-~-~957401309);
            int round;
            for (round = 0; round != 32; round++)
            {
                high -= ((((low << 4) ^ (low >> 5)) + low) ^ (sum + key[(sum >> 11) & 3]));
                sum -= delta;
                low -= ((((high << 4) ^ (high >> 5)) + high) ^ (sum + key[sum & 3]));
            }
            int index;
            for (index = 0; index != 4; index++)
            {
                key[index] = 0;
            }
            // high becomes the upper 32 bits and low the lower; the uint cast stops a negative low
            // from sign-extending over the upper half.
            ulong value = ((ulong)high) << 0x20;
            value |= (uint)low;
            return (long)value;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void Encrypt(long value)
        {
            if (Assembly.GetCallingAssembly() != typeof(SeedStore).Assembly)
            {
                return;
            }
            if (!CheckCaller())
            {
                return;
            }
            int[] key = new int[4];
            key[1] = 0x22222222;
            key[0] = 0x11111111;
            key[2] = 0x33333333;
            key[3] = 0x44444444;
            int delta = unchecked(-~~-(-~-~-~~1640531529));
            int low = (int)value;
            int high = (int)(value >> 0x20);
            int sum = 0;
            for (int i = 0; i != 0x20; i++)
            {
                low += ((((high << 4) ^ (high >> 5)) + high) ^ (sum + key[sum & 3]));
                sum += delta;
                high += ((((low << 4) ^ (low >> 5)) + low) ^ (sum + key[(sum >> 0x0b) & 3]));
            }
            for (int j = 0; j != 4; j++)
            {
                key[j] = 0;
            }
            this.low = low;
            this.high = high;
        }
    }

    sealed class SeedPartOne
    {
        /// <summary>
        /// The chain runs Three to Four, Four to Five, Five to Six and One, Six to One, and One to
        /// Two. Two calls no other part, so the recursion ends.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int ComputeSeedOne()
        {
            return SeedMath.MixA(GetToken(typeof(SeedPartSix)), GetToken(typeof(SeedPartTwo)) ^ SeedMath.MixB(GetToken(typeof(SeedPartOne)), SeedMath.MixC(GetToken(typeof(SeedPartFour)), SeedPartTwo.ComputeSeedTwo())));
        }
    }

    sealed class SeedPartTwo
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int ComputeSeedTwo()
        {
            return SeedMath.MixC(GetToken(typeof(SeedPartTwo)), SeedMath.MixA(GetToken(typeof(SeedPartThree)), SeedMath.MixB(GetToken(typeof(SeedPartOne)), SeedMath.MixC(GetToken(typeof(SeedPartSix)), SeedMath.MixA(GetToken(typeof(SeedPartFive)), GetToken(typeof(SeedPartFour)))))));
        }
    }

    sealed class SeedPartThree
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int ComputeSeedThree()
        {
            return SeedMath.MixC(SeedMath.MixB(GetToken(typeof(SeedPartOne)), SeedMath.MixC(GetToken(typeof(SeedPartThree)), GetToken(typeof(SeedPartFive)))), SeedPartFour.ComputeSeedFour());
        }
    }

    sealed class SeedPartFour
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int ComputeSeedFour()
        {
            return SeedMath.MixA(GetToken(typeof(SeedPartFour)), SeedMath.MixC(SeedMath.MixB(GetToken(typeof(SeedPartFive)), GetToken(typeof(SeedPartThree))), SeedMath.MixC(GetToken(typeof(SeedPartSix)) ^ ~unchecked(-(-~~-~-~-221053519)), SeedPartFive.ComputeSeedFive())));
        }
    }

    /// <summary>
    /// C# binds + and - tighter than ^, so MixA is x ^ (y - c), MixB is (x - c1) ^ (y + c2), and
    /// MixC is x ^ ((y - c) ^ (x - y)).
    /// </summary>
    static class SeedMath
    {
        internal static int MixA(int x, int y)
        {
            return x ^ y - ~unchecked(-~-(-~~-~-614095210));
        }

        internal static int MixB(int x, int y)
        {
            return unchecked(x - ~-~-(-~~-~-1141064812) ^ y + -~-~-~~-(-~~-990445030));
        }

        internal static int MixC(int x, int y)
        {
            return x ^ (y - unchecked(-~~-~-~-~-~1924272952) ^ x - y);
        }
    }

    sealed class SeedPartFive
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int ComputeSeedFive()
        {
            return SeedMath.MixB(SeedMath.MixB(SeedPartSix.ComputeSeedSix(), SeedMath.MixA(GetToken(typeof(SeedPartFive)), SeedPartOne.ComputeSeedOne())), GetToken(typeof(SeedPartFour)));
        }
    }

    sealed class SeedPartSix
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int ComputeSeedSix()
        {
            return unchecked(SeedMath.MixC(SeedMath.MixA(SeedPartOne.ComputeSeedOne() ^ -~-~~-~-(-~~-527758446), GetToken(typeof(SeedPartTwo))), SeedMath.MixB(GetToken(typeof(SeedPartThree)) ^ GetToken(typeof(SeedPartFour)), -~-~~-~-~-~559915725)));
        }
    }
}
