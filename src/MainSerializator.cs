using System.IO;
using System.Xml.Serialization;

/// <summary>
/// Reads the game's XML data, such as the segment files BaseDataSegments loads.
/// </summary>
public static class MainSerializator
{
    /// <summary>
    /// Builds a T from its XmlSerializer form; malformed XML throws InvalidOperationException.
    /// </summary>
    public static T Deserialize<T>(string xml)
    {
        XmlSerializer serializer = new XmlSerializer(typeof(T));
        using (StringReader reader = new StringReader(xml))
        {
            return (T)serializer.Deserialize(reader);
        }
    }
}
