/*
 * XML form of one fish entry in a scene: attributes for id, size, weight and count range, plus a
 * Paths list, built by copying a FishWithPath.
 */
using System;
using System.Xml.Serialization;

[Serializable]
public class XMLFishInfo
{
    [XmlAttribute("id")]
    public string id;
    [XmlAttribute("size")]
    public int size;
    [XmlAttribute("weight")]
    public int weight;
    [XmlAttribute("minCount")]
    public int minCount;
    [XmlAttribute("maxCount")]
    public int maxCount;

    [XmlArray("Paths"), XmlArrayItem("Path")]
    public XMLPathInfo[] paths;
    
    public XMLFishInfo()
    {
        
    }
    
    /// <summary>
    /// Copies the fields and converts each path in order; fwp.pathList must not be null.
    /// </summary>
    public XMLFishInfo(FishWithPath fwp)
    {
        id = fwp.fishId;
        size = fwp.fishSize;
        weight = fwp.weight;
        minCount = fwp.minCount;
        maxCount = fwp.maxCount;
        
        paths = new XMLPathInfo[fwp.pathList.Length];
        for(int i=0;i<paths.Length;i++)
        {
            paths[i] = new XMLPathInfo(fwp.pathList[i]);
        }
    }
}
