/*
 * Describes a list of promoted apps as XML and converts between that XML and objects. Each app's
 * fields are stored as attributes of a PromoApp element, inside a PromoApps array under
 * PromoAppCollection. Loading from text or from a file parses with DTDs prohibited and no
 * resolver.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Xml;
using System.Xml.Serialization;
using System.IO;
using UnityEngine.Networking;

public class PromoApps
{
    [XmlAttribute("AppName")]
    public string AppName;

    [XmlAttribute("AppImageUri")]
    public string AppImageUri;

    [XmlAttribute("AppID")]
    public string AppID;

    [XmlAttribute("AppDescription")]
    public string AppDescription;
}
[XmlRoot("PromoAppCollection")]
public class PromoAppContainer
{
    [XmlArray("PromoApps")]
    [XmlArrayItem("PromoApp")]
    public List<PromoApps> PromoApps;

    /// <summary>
    /// Prohibit makes any DOCTYPE an error instead of parsing it, and the null resolver stops
    /// external entities from being fetched.
    /// </summary>
    static XmlReaderSettings SafeReaderSettings()
    {
        return new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null };
    }

    /// <summary>
    /// Parses an XML string in memory; malformed XML throws and does not return a partial object.
    /// </summary>
    public static PromoAppContainer LoadFromText(string text)
    {
        var serializer = new XmlSerializer(typeof(PromoAppContainer));
        using (var reader = XmlReader.Create(new StringReader(text), SafeReaderSettings()))
        {
            return serializer.Deserialize(reader) as PromoAppContainer;
        }
    }
    /// <summary>
    /// FileMode.Create overwrites any existing file at the path; the reader settings are not used
    /// here because nothing is read.
    /// </summary>
    public void Save(string path)
    {
        var serializer = new XmlSerializer(typeof(PromoAppContainer));
        using (var stream = new FileStream(path, FileMode.Create))
        {
            serializer.Serialize(stream, this);
        }
    }

    /// <summary>
    /// FileMode.Open throws if the file does not exist.
    /// </summary>
    public static PromoAppContainer Load(string path)
    {
        var serializer = new XmlSerializer(typeof(PromoAppContainer));
        using (var stream = new FileStream(path, FileMode.Open))
        using (var reader = XmlReader.Create(stream, SafeReaderSettings()))
        {
            return serializer.Deserialize(reader) as PromoAppContainer;
        }
    }
}
