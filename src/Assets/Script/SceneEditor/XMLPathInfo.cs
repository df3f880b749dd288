/*
 * XML attributes for one path: an id and a duration, copied from a PathDurationInfo.
 */
using System;
using System.Xml.Serialization;

[Serializable]
public class XMLPathInfo
{
    [XmlAttribute("id")]
    public string id;
    [XmlAttribute("duration")]
    public float duration;
    
    /// <summary>
    /// XmlSerializer needs this parameterless constructor to deserialize.
    /// </summary>
    public XMLPathInfo()
    {
        
    }
    
    public XMLPathInfo(PathDurationInfo pdi)
    {
        id = pdi.pathId;
        duration = pdi.duration;
    }
}
