/// <summary>
/// Value group of an integer id with a name string and a value string.
/// </summary>
internal struct LabelEntry
{
    public int Id;
    public string Name;
    public string Value;
}
