/// <summary>
/// A number and its suffix as two strings, e.g. "1.5" and "K".
/// </summary>
public struct MyString
{
    public string s1;
    public string s2;
}
