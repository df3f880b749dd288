/*
 * XML form of one scene: its type stored as an int attribute and its fish, each converted to
 * XMLFishInfo.
 */
using System;
using System.Xml.Serialization;

[Serializable]
public class XMLSceneInfo
{
    [XmlAttribute("type")]
    public int type;

    [XmlArray("Fishes"),XmlArrayItem("Fish")]
    public XMLFishInfo[] fishes;
    
    public XMLSceneInfo()
    {
        
    }
    
    public XMLSceneInfo(SceneDetailType sceneType, FishWithPath[] fishList)
    {
        type = (int)sceneType;
        
        fishes = new XMLFishInfo[fishList.Length];
        for(int i=0;i<fishes.Length;i++)
        {
            fishes[i] = new XMLFishInfo(fishList[i]);
        }
    }

    /// <summary>
    /// The int overload lets callers that loop over Enum.GetValues pass the raw value; both
    /// constructors keep fishList's order.
    /// </summary>
    public XMLSceneInfo(int sceneType, FishWithPath[] fishList)
    {
        type = sceneType;

        fishes = new XMLFishInfo[fishList.Length];
        for (int i = 0; i < fishes.Length; i++)
        {
            fishes[i] = new XMLFishInfo(fishList[i]);
        }
    }
}
