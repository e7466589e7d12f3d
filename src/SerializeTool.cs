using System;
using System.IO;
using System.Xml.Serialization;

/// <summary>
/// Writes and reads the save files as XML with XmlSerializer, so [XmlIgnore] members stay out of
/// the file.
/// </summary>
public static class SerializeTool
{
    /// <summary>
    /// Overwrites the file, creating its folder when missing.
    /// </summary>
    public static void Class2Xml(Type type, object obj, string path)
    {
        Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
        using (var stream = new FileStream(path, FileMode.Create, FileAccess.Write))
        {
            new XmlSerializer(type).Serialize(stream, obj);
        }
    }

    public static object Xml2Class(Type type, string path)
    {
        using (var stream = new FileStream(path, FileMode.Open, FileAccess.Read))
        {
            return new XmlSerializer(type).Deserialize(stream);
        }
    }
}
