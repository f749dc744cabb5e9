/*
 * Spaces out a string by appending a space after every character, optionally uppercased; for
 * example, 123 becomes 1 2 3 with a trailing space.
 */
using System.Text;

public static class TextDecorator
{
    private static char c;
    /// <summary>
    /// One buffer shared by every call and cleared at the start of each, so calls must not run
    /// concurrently.
    /// </summary>
    private static StringBuilder sb = new StringBuilder(256);

    public static string Decorate(this string _this, bool capitalize = false)
    {
        sb.Length = 0;

        for (int i = 0; i < _this.Length; i++)
        {
            c = _this[i];
            sb.AppendFormat("{0} ", capitalize ? char.ToUpper(c) : c);
        }

        return sb.ToString();
    }
}
