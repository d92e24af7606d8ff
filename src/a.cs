/*
 * Looks up strings by integer id from an embedded resource and defines a tab button whose base
 * gets one of those strings. On first use, LoadString opens the resource, reads its key layout and
 * derives a seed from caller checks, IdentityHash.GetSeed and constants. Each lookup then seeks to
 * a position computed from id and seed and reads a header. The header either redirects to another
 * id or gives flags and a length for bytes that are decoded, optionally decompressed and converted
 * to text. Results are cached in a hash table guarded by one lock.
 */
using Sollano.Framework.UI;
using Sollano.Framework.UI.Widgets;
using System;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading;

internal static partial class ResourceStrings2
{
    static byte[] publicKeyToken;
    /// <summary>
    /// cachedSeed holds the seed derived on first load and also scrambles per-entry key bytes.
    /// seedAdjust collects the static constructor's result and is consumed when the seed is
    /// derived.
    /// </summary>
    static int cachedSeed;
    static TamperFlags tamperFlags;
    static ResourceReader reader;
    static int seedAdjust;
    static byte[] sharedKey;
    static StringCache cache;
    /// <summary>
    /// Accumulates values during the first load; particular values of it later select the fallback
    /// string, the token pass and the number-format result.
    /// </summary>
    static int state;
    static short fixedKeyLength;
    /// <summary>
    /// Runs once before the class is first used. StackTrace(1, false) skips this constructor's own
    /// frame, so frame 0 is the code that triggered type initialization. Its declaring type picks
    /// one of four cases, each setting a flag in tamperFlags and XORing its own constant into
    /// adjust, which is then added to seedAdjust.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    static ResourceStrings2()
    {
        int adjust;
        int keyA = -531728008;
        int keyB = -115444986 - keyA;
        cache = new StringCache((-125730284 ^ keyA ^ keyB));
        int depth = 1;
        System.Diagnostics.StackTrace stackTrace = new System.Diagnostics.StackTrace(depth, false);
        depth--;
        System.Diagnostics.StackFrame frame = stackTrace.GetFrame(depth);
        adjust = ~-(-~~-(-~-~~(-1895372513 + keyA + keyB))) ^ ~-(-~~-~-~(-429648609 - keyA - keyB));
        MethodBase methodBase = frame == null ? null : frame.GetMethod();
        if (frame != null)
        {
            adjust ^= -~~-~-~-~((876117783 ^ keyA) + keyB);
        }
        Type type = methodBase == null ? null : methodBase.DeclaringType;
        if (type == typeof(RuntimeMethodHandle))
        {
            adjust ^= (948011313 + keyA ^ keyB) + depth;
            tamperFlags |= TamperFlags.ReflectionCaller;
        }
        else if (type == null)
        {
            tamperFlags = TamperFlags.NullCaller | tamperFlags;
            adjust ^= -~~-(-~-~~-~(-115482032 - keyA - keyB));
        }
        else if (type.Assembly != typeof(ResourceStrings2).Assembly)
        {
            tamperFlags |= TamperFlags.ExternalCaller;
            adjust ^= (keyA ^ -233570269) + keyB;
        }
        else
        {
            adjust ^= ~-~-~-(-~~-~(115466782 + keyA ^ keyB)) - depth;
            tamperFlags |= TamperFlags.OwnCaller;
        }
        seedAdjust += adjust;
    }
    /// <summary>
    /// Expands a back-reference stream from input[inIdx] until output is full. A flag byte precedes
    /// each group of eight items and is read from its lowest bit up. flags starts at 128, so the
    /// first shift reaches 256 and loads a flag byte. A clear bit copies one literal byte; a set
    /// bit reads a two-byte back-reference.
    /// </summary>
    static void Decompress(byte[] input, int inIdx, byte[] output)
    {
        var outIdx = 0;
        var flagMask = 0;
        var flags = 128;
        var outLength = output.Length;
        while (outIdx < outLength)
        {
            if ((flags = (flags << 1)) == 256)
            {
                flags = 1;
                flagMask = input[inIdx++];
            }

            if ((flagMask & flags) != 0)
            {
                // Length is the top six bits of the first byte plus 3, so 3 to 66; distance is the
                // low ten bits of both bytes. For example, bytes 0x0C 0x05 give length 6 and
                // distance 5.
                var length = ((input[inIdx] >> 2) + 3);
                var back = (((input[inIdx] << 8) | input[inIdx + 1]) & 1023);
                inIdx += 2;
                var rptIdx = outIdx - back;
                // A reference reaching before the start of output ends decoding early and leaves
                // the rest of output unwritten.
                if (rptIdx < 0)
                    return;

                // Bytes are copied one at a time, so a distance shorter than the length repeats
                // recent output. With distance 5 and length 6, the sixth byte copied is the first
                // one this run wrote.
                while (((length = length - 1) >= 0) && (outIdx < outLength))
                {
                    output[outIdx++] = output[rptIdx++];
                }
            }
            else
            {
                output[outIdx++] = input[inIdx++];
            }
        }
    }

    /// <summary>
    /// Holds the cache lock for the whole call. The loop ends only on a cache hit, on the fallback
    /// return, or at a header that is not a redirect. A redirect replaces id and goes round again,
    /// checking the cache under the new id first.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static string LoadString(int id)
    {
        int position;
        int j;
        int i;
        int k;
        int header;
        int seed;
        int number;
        int check;
        int length;
        int charPair;
        int depth;
        short sharedKeyLength;
        bool isCompressed;
        bool isAnsi;
        bool noCache;
        bool suspicious;
        byte tokenByte;
        byte[] bytes;
        byte[] redirect;
        byte[] key;
        byte[] data;
        char[] chars;
        char[] fallback;
        string result;
        System.IO.Stream stream;
        AssemblyName assemblyName;
        System.Diagnostics.StackTrace stackTrace;
        System.Diagnostics.StackFrame frame;
        MethodBase method;
        System.Text.StringBuilder builder;
        StringCache lockObject;
        int keyA = -278478508;
        int keyB = keyA ^ 624703023;
        Monitor.Enter(lockObject = cache);
        try
        {
            string text;
            while (true)
            {
                text = cache.Find(id);
                if (text != null)
                {
                    return text;
                }
                // First load only: opens a manifest resource whose name is built from character
                // pairs, then checks LoadString's caller the same way as the static constructor.
                // It then reads the key layout and derives the seed; later loads reuse cachedSeed.
                if (reader == null)
                {
                    Assembly executingAssembly = Assembly.GetExecutingAssembly();
                    state |= -1180096691 - keyA ^ keyB;
                    Assembly resourceAssembly = executingAssembly;
                    builder = new System.Text.StringBuilder();
                    charPair = keyA + -84584917 - keyB;
                    builder.Append((char)charPair).Append((char)(charPair >> 0x10));
                    charPair = -641623855 - keyA ^ keyB;
                    builder.Append((char)(charPair >> 0x10)).Append((char)charPair);
                    charPair = 1716086584 + keyA + keyB;
                    builder.Append((char)charPair).Append((char)(charPair >> 0x10));
                    charPair = (84203216 ^ keyA) - keyB;
                    builder.Append((char)(charPair >> 0x10)).Append((char)charPair);
                    charPair = 1716021050 + keyA + keyB;
                    builder.Append((char)charPair).Append((char)(charPair >> 0x10));
                    charPair = -641361713 - keyA ^ keyB;
                    builder.Append((char)charPair).Append((char)(charPair >> 0x10));
                    stream = resourceAssembly.GetManifestResourceStream(builder.ToString());
                    depth = 1;
                    stackTrace = new System.Diagnostics.StackTrace(depth, false);
                    state ^= (keyA ^ -624697185) + keyB | depth;
                    depth--;
                    frame = stackTrace.GetFrame(depth);
                    method = frame == null ? null : frame.GetMethod();
                    state ^= depth + (-1178486449 - keyA - keyB);
                    Type type = method == null ? null : method.DeclaringType;
                    if (frame == null)
                    {
                        state ^= 1178705892 + keyA + keyB;
                    }
                    suspicious = type == typeof(RuntimeMethodHandle);
                    state ^= -1178486481 - keyA ^ keyB;
                    if (!suspicious)
                    {
                        suspicious = type == null;
                        if (suspicious)
                        {
                            state ^= (-623992756 ^ keyA) + keyB;
                        }
                    }
                    if (suspicious == (stackTrace != null))
                    {
                        state ^= 0x20;
                    }
                    state ^= keyA + -621531959 ^ keyB | depth + 1;
                    reader = new ResourceReader(stream);
                    // A nonzero value is the length of one key shared by all entries. Zero means
                    // each entry has its own key, of fixedKeyLength bytes, or of a length stored
                    // with the entry when fixedKeyLength is -1.
                    sharedKeyLength = (short)(reader.ReadInt16() ^ (short)(-~-~-~~-(-~~(-1178495902 - keyA - keyB))));
                    if (sharedKeyLength == 0)
                    {
                        fixedKeyLength = (short)(reader.ReadInt16() ^ (short)~-(-~~-~-~(-621529429 + keyA ^ keyB)));
                    }
                    else
                    {
                        sharedKey = reader.ReadBytes(sharedKeyLength);
                    }
                    Assembly assembly = executingAssembly;
                    try
                    {
                        assemblyName = assembly.GetName();
                    }
                    catch
                    {
                        assemblyName = new AssemblyName(assembly.FullName);
                    }
                    publicKeyToken = assemblyName.GetPublicKeyToken();
                    if ((publicKeyToken != null) && (publicKeyToken.Length == 0))
                    {
                        publicKeyToken = null;
                    }
                    // seedAdjust is used once and reset, so the static constructor's contribution
                    // reaches only the first derivation. Only the low 32 bits of the identity seed
                    // are mixed in.
                    seed = seedAdjust;
                    seedAdjust = 0;
                    long identity = IdentityHash.GetSeed();
                    seed ^= (int)((uint)identity);
                    seed ^= (-1911900000 ^ keyA) + keyB;
                    seed ^= -1795392491 - keyA ^ keyB;
                    seed ^= ~-(-~~-~-~((keyA ^ -1733555368) - keyB));
                    state = ((state & (-1257518755 - keyA ^ keyB)) ^ ((624808107 ^ keyA) - keyB));
                    cachedSeed = seed;
                    if ((((int)tamperFlags) & ~-~-~-(-~~-~(keyA + 1178486595 ^ keyB))) == 0)
                    {
                        state = 621573523 - keyA + keyB;
                    }
                }
                else
                {
                    seed = cachedSeed;
                }
                // One particular state value makes every lookup return the same three-character
                // string without reading the resource.
                if (state == (-621485599 + keyA - keyB))
                {
                    fallback = new char[] { (char)(keyA ^ 624703095 ^ keyB), '0', (char)(621529649 - keyA + keyB) };
                    text = new string(fallback);
                    return text;
                }
                // Each id maps to its own stream position through the seed, so a different seed
                // reads from a different place.
                position = id ^ -1580099680 + keyA - keyB ^ seed;
                position ^= -565609086 - keyA ^ keyB;
                reader.GetStream().Position = position;
                if (sharedKey != null)
                {
                    key = sharedKey;
                }
                else
                {
                    short keyLength;
                    if (fixedKeyLength == -1)
                    {
                        keyLength = (short)(reader.ReadInt16() ^ keyA + 1178492720 + keyB ^ position);
                    }
                    else
                    {
                        keyLength = fixedKeyLength;
                    }
                    if (keyLength == 0)
                    {
                        key = null;
                    }
                    else
                    {
                        key = reader.ReadBytes(keyLength);
                        // Per-entry key bytes are XORed with cachedSeed's bytes in turn: byte i
                        // uses bits from 8 times (i mod 4) upward, so i = 5 uses bits 8 to 15.
                        for (i = 0; i != key.Length; i = 1 + i)
                        {
                            key[i] = (byte)(key[i] ^ (cachedSeed >> ((3 & i) << 3)));
                        }
                    }
                }
                // The header is unmasked with position, a constant and seed. One value marks a
                // redirect entry; any other value is a real entry.
                header = (reader.ReadInt32() ^ position) ^ -~~-(-~-~~((keyA ^ -839351924) - keyB)) ^ seed;
                if (header != (621529559 - keyA + keyB))
                {
                    break;
                }
                // The four redirect bytes build the next id from bytes 2, 0, 3, 1 for bits 0, 8,
                // 16, 24. The result is XORed with the negated mix of a constant and seed.
                redirect = reader.ReadBytes(4);
                id = (keyA + 2122285195 ^ keyB) ^ seed;
                id = (redirect[2] | (redirect[3] << 0x10) | (redirect[0] << 8) | (redirect[1] << 0x18)) ^ -id;
            }
            // Three header bits are flags, for compressed data, one byte per character and no
            // caching. After masking, the remaining bits are the payload length in bytes.
            isCompressed = ((header & (keyA + -1695271385 ^ keyB)) != 0);
            isAnsi = ((header & ((1522780625 ^ keyA) + keyB)) != 0);
            noCache = ((header & (1158400473 - keyA + keyB)) != 0);
            header &= -700561616 + keyA ^ keyB;
            data = BufferCipher.Decode(key, reader.ReadBytes(header));
            // When this holds, each byte is also XORed with a public key token byte, chosen by j
            // mod 8 and rotated left 3 bits; a token byte 0x81 becomes 0x0C.
            if ((publicKeyToken != null) != (state != (-1176878763 - keyA - keyB)))
            {
                for (j = 0; j < header; j = 1 + j)
                {
                    tokenByte = publicKeyToken[0x7 & j];
                    tokenByte = (byte)((tokenByte << 3) | (tokenByte >> 5));
                    data[j] = (byte)(data[j] ^ tokenByte);
                }
            }
            check = state - 12;
            if (!isCompressed)
            {
                length = header;
                bytes = data;
            }
            else
            {
                // A compressed payload starts with its output length, built from bytes 2, 3, 0, 1
                // for bits 0, 8, 16, 24. Decompression starts after them, at offset 4.
                length = data[2] | (data[0] << 0x10) | (data[3] << 8) | (data[1] << 0x18);
                bytes = new byte[length];
                Decompress(data, 4, bytes);
            }
            // The one-byte path widens each byte to a char and is taken only when check also
            // matches. Otherwise the bytes are read as UTF-16 little-endian.
            if (isAnsi && (check == (623165013 ^ keyA ^ keyB)))
            {
                chars = new char[length];
                for (k = 0; k < length; k = 1 + k)
                {
                    chars[k] = (char)bytes[k];
                }
                text = new string(chars);
            }
            else
            {
                text = System.Text.Encoding.Unicode.GetString(bytes, 0, bytes.Length);
            }
            // If the adjusted check misses its expected value, the decoded text is replaced by a
            // number formatted with a one-character format string.
            check += (1178486704 + keyA + keyB + (3 & check)) << 5;
            if (check != (keyA ^ 623161013 ^ keyB))
            {
                number = header + id ^ -1177550009 - keyA - keyB ^ check & (keyA ^ -624702266) + keyB;
                builder = new System.Text.StringBuilder();
                charPair = -1178486489 - keyA - keyB;
                builder.Append((char)((byte)charPair));
                text = number.ToString(builder.ToString());
            }
            // The string is cached under the id the redirects ended at. An id that redirects is
            // therefore read from the resource again on each call, and its target is then served
            // from the cache.
            if (!noCache)
            {
                text = string.Intern(text);
                cache.Insert(id, text);
                // Once the cache holds a set number of strings, the stream is closed and the key
                // material dropped; a later miss finds reader null and runs the first-load branch
                // again.
                if (cache.GetCount() == (keyA ^ -624702925) + keyB)
                {
                    reader.CloseStream();
                    reader = null;
                    publicKeyToken = null;
                    sharedKey = null;
                }
            }
            result = text;
        }
        finally
        {
            Monitor.Exit(lockObject);
        }
        return result;
    }

    /// <summary>
    /// Open-addressing table from int id to string with linear probing. The length stays a power of
    /// two so that hash &amp; (length - 1) picks a slot, and an entry whose Text is null counts as
    /// empty.
    /// </summary>
    [DefaultMember("Item")]
    internal sealed class StringCache
    {
        CacheEntry[] entries;
        int count;

        public StringCache()
        {
            this.entries = new CacheEntry[0x10];
        }

        /// <summary>
        /// Doubles from 16 until the size is at least twice capacity, so capacity 20 gives 64. If
        /// doubling overflows to a negative number, 16 is used.
        /// </summary>
        public StringCache(int capacity)
        {
            int size = 0x10;
            capacity = capacity << 1;
            while ((size < capacity) && (size > 0))
            {
                size = size << 1;
            }
            if (size < 0)
            {
                size = 0x10;
            }
            this.entries = new CacheEntry[size];
        }

        public int GetCount()
        {
            return this.count;
        }

        /// <summary>
        /// Reinserts every entry into a table twice as long and recounts. If the doubled length
        /// overflows, the table stays as it is.
        /// </summary>
        void Grow()
        {
            CacheEntry[] entries = this.entries;
            int length = entries.Length;
            int newLength = length * 2;
            if (newLength <= 0)
            {
                return;
            }
            CacheEntry[] destination = new CacheEntry[newLength];
            int newCount = 0;
            for (int i = 0; i < length; i++)
            {
                string str = entries[i].Text;
                if (str != null)
                {
                    int hash = entries[i].KeyHash;
                    int index = hash & (newLength - 1);
                    while (true)
                    {
                        if (destination[index].Text == null)
                        {
                            destination[index].Text = str;
                            destination[index].KeyHash = hash;
                            newCount++;
                            break;
                        }
                        index++;
                        if (index >= newLength)
                        {
                            index = 0;
                        }
                    }
                }
            }
            this.entries = destination;
            this.count = newCount;
        }

        /// <summary>
        /// Probes from the home slot until it finds the id with text, or reaches an empty slot,
        /// which yields null.
        /// </summary>
        public string Find(int hash)
        {
            CacheEntry[] entries = this.entries;
            int length = entries.Length;
            int index = hash & (length - 1);
            string str = null;
            while (true)
            {
                if ((entries[index].KeyHash == hash) && (str = entries[index].Text) != null)
                {
                    break;
                }
                if (entries[index].Text == null)
                {
                    break;
                }
                index++;
                if (index >= length)
                {
                    index = 0;
                }
            }

            return str;
        }

        /// <summary>
        /// A slot with the same id has its text replaced and count stays unchanged. A new id fills
        /// the first empty slot on the probe, and when count passes half the table length, Grow
        /// runs.
        /// </summary>
        public void Insert(int hash, string value)
        {
            CacheEntry[] entries = this.entries;
            int length = entries.Length;
            int limit = length >> 1;
            int index = hash & (length - 1);
            while (true)
            {
                int existing = entries[index].KeyHash;
                bool isEmpty = entries[index].Text == null;
                if ((existing == hash) || isEmpty)
                {
                    entries[index].Text = value;
                    if (isEmpty)
                    {
                        entries[index].KeyHash = hash;
                        this.count++;
                        if (this.count > limit)
                        {
                            this.Grow();
                        }
                    }
                    return;
                }
                index++;
                if (index >= length)
                {
                    index = 0;
                }
            }
        }

        internal struct CacheEntry
        {
            public int KeyHash;
            public string Text;
        }
    }

    /// <summary>
    /// Reads little-endian integers and byte arrays from the resource stream, using a 4-byte
    /// scratch buffer for the integers.
    /// </summary>
    private sealed class ResourceReader
    {
        System.IO.Stream stream;
        byte[] buffer;

        public ResourceReader(System.IO.Stream input)
        {
            this.stream = input;
            this.buffer = new byte[4];
        }

        public System.IO.Stream GetStream()
        {
            return this.stream;
        }

        public short ReadInt16()
        {
            this.Fill(2);
            return (short)(this.buffer[0] | (this.buffer[1] << 8));
        }

        public int ReadInt32()
        {
            this.Fill(4);
            return (this.buffer[0] | (this.buffer[1] << 8) | (this.buffer[2] << 0x10) | (this.buffer[3] << 0x18));
        }

        void ThrowEndOfStream()
        {
            throw new System.IO.EndOfStreamException();
        }

        /// <summary>
        /// Reads exactly count bytes, at most four, into buffer and throws EndOfStreamException if
        /// the stream ends first; a single byte goes through ReadByte.
        /// </summary>
        void Fill(int count)
        {
            int offset = 0;
            int read = 0;
            if (count == 1)
            {
                read = this.stream.ReadByte();
                if (read == -1)
                {
                    this.ThrowEndOfStream();
                }
                this.buffer[0] = (byte)read;
            }
            else
            {
                do
                {
                    read = this.stream.Read(this.buffer, offset, count - offset);
                    if (read == 0)
                    {
                        this.ThrowEndOfStream();
                    }
                    offset += read;
                }
                while (offset < count);
            }
        }

        /// <summary>
        /// The field is cleared before closing, so a second call does nothing; the reader cannot
        /// read afterwards.
        /// </summary>
        public void CloseStream()
        {
            System.IO.Stream stream = this.stream;
            this.stream = null;
            if (stream != null)
            {
                stream.Close();
            }
            this.buffer = null;
        }

        /// <summary>
        /// Unlike Fill, stops quietly at end of stream and returns a shorter array holding what was
        /// read; a negative count throws.
        /// </summary>
        public byte[] ReadBytes(int count)
        {
            if (count < 0)
            {
                throw new ArgumentOutOfRangeException();
            }
            byte[] array = new byte[count];
            int offset = 0;
            do
            {
                int read = this.stream.Read(array, offset, count);
                if (read == 0)
                {
                    break;
                }
                offset += read;
                count -= read;
            }
            while (count > 0);
            if (offset != array.Length)
            {
                byte[] trimmed = new byte[offset];
                Buffer.BlockCopy(array, 0, trimmed, 0, offset);
                array = trimmed;
            }
            return array;
        }
    }
}
/// <summary>
/// Tab button that draws a state-specific image under centred text. Each setter requests a redraw
/// only when the value actually changes.
/// </summary>
internal sealed class ImageTabButton : TabButton
{
    protected Image normalImage;
    protected Image pushedImage;
    protected ColourRect tint;

    public ImageTabButton(string text)
        : base(ResourceStrings2.LoadString(-1332392319), text)
    {
        this.tint = ColourRect.White;
    }

    public Image GetNormalImage()
    {
        return this.normalImage;
    }

    public void SetNormalImage(Image value)
    {
        if (this.normalImage != value)
        {
            this.normalImage = value;
            base.RequestRedraw();
        }
    }

    public Image GetPushedImage()
    {
        return this.pushedImage;
    }

    public void SetPushedImage(Image value)
    {
        if (this.pushedImage != value)
        {
            this.pushedImage = value;
            base.RequestRedraw();
        }
    }

    public ColourRect GetTint()
    {
        return this.tint;
    }

    public void SetTint(ColourRect value)
    {
        if (this.tint != value)
        {
            this.tint = value;
            base.RequestRedraw();
        }
    }

    protected override void DrawNormal(float z)
    {
        this.DrawImageWithText(this.normalImage, base.normalColor, z);
    }

    protected override void DrawPushed(float z)
    {
        this.DrawImageWithText(this.pushedImage, base.pushedColor, z);
    }

    /// <summary>
    /// A selected tab keeps its pushed look while hovered; an unselected one shows the normal image
    /// with the hover text colour.
    /// </summary>
    protected override void DrawHover(float z)
    {
        if (base.Selected)
        {
            this.DrawPushed(z);
        }
        else
        {
            this.DrawImageWithText(this.normalImage, base.hoverColor, z);
        }
    }

    private void DrawImageWithText(Image image, Colour colour, float z)
    {
        Rect rect = base.UnclippedInnerRect;
        // The image is clipped to the intersection of the pixel rect and the inner rect, and
        // tinted by tint; a state whose image is not set yet shows only its text. The text colour
        // depends on the state.
        if (image != null)
        {
            image.Draw(new Vector3(rect.Left, rect.Top, z), base.PixelRect.GetIntersection(rect), this.tint);
        }
        // Moves the top down by half the spare height to centre one line of text vertically; a
        // rect 30 high with line spacing 20 shifts it by 5.
        rect.Top += (rect.Height - base.Font.LineSpacing) / 2f;
        base.Font.DrawText(base.Text, rect, z, HorizontalTextFormat.Centre, new ColourRect(colour));
    }
}
