using System;

internal static partial class ResourceStrings2
{
    /// <summary>
    /// Which kind of caller first touched the class, as recorded by the static constructor.
    /// </summary>
    [Flags]
    enum TamperFlags
    {
        ReflectionCaller = 1,
        NullCaller = 2,
        ExternalCaller = 4,
        OwnCaller = 8
    }
}
