/// <summary>
/// Decodes data in place and returns that same array; key needs at least three bytes. Each byte is
/// XORed with key[1], with the prior encoded byte plus three, and with a byte from a linear
/// congruential generator seeded from key and length, which yields two bytes per step.
/// </summary>
internal static class BufferCipher
{
    public static byte[] Decode(byte[] key, byte[] data)
    {
        byte seedByte = key[1];
        int length = data.Length;
        byte previous = (byte)((length + 11) ^ (seedByte + 7));
        uint state = (uint)(key[0] | (key[2] << 8)) + (uint)(previous << 3);
        ushort random = 0;
        for (int i = 0; i < length; i++)
        {
            if ((i & 1) == 0)
            {
                state = (state * 214013) + 2531011;
                random = (ushort)(state >> 0x10);
            }
            byte mask = (byte)random;
            random = (ushort)(random >> 8);
            byte current = data[i];
            data[i] = (byte)((current ^ seedByte) ^ ((previous + 3) ^ mask));
            previous = current;
        }

        return data;
    }
}
