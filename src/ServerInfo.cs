/*
 * XML-serializable version manifest: each game version lists patch sets, and each patch lists its
 * file, platform, MD5 and size.
 */
using System.Xml.Serialization;
using System.Collections.Generic;

[System.Serializable]
public class ServerInfo
{
    /// <summary>
    /// XmlElement on the array makes each entry a repeated GameVersion child directly under the
    /// root, with no wrapper element.
    /// </summary>
    [XmlElement("GameVersion")]
    public VersionInfo[] GameVersion;
}

[System.Serializable]
public class VersionInfo
{
    [XmlAttribute]
    public string Version;
    [XmlElement]
    public Patchs[] Patchs;
}

[System.Serializable]
public class Patchs
{
    [XmlAttribute]
    public int Version;
    [XmlAttribute]
    public string Des;
    [XmlElement]
    public List<Patch> Files;
}

[System.Serializable]
public class Patch
{
    [XmlAttribute]
    public string Name;
    [XmlAttribute]
    public string Url;
    [XmlAttribute]
    public string Platform;
    [XmlAttribute]
    public string Md5;
    [XmlAttribute]
    public float Size;
}
