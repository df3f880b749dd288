/*
 * Reads and writes the scene editor's XML under a root element with a Scenes list. The building
 * constructor makes one scene for every SceneDetailType value. Each scene holds, in input order,
 * the fish whose sceneList contains that type. One fish can appear in several scenes, and a type
 * with no fish still gets an empty scene. Save and Load use a file; LoadFromText parses XML held
 * in memory.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using UnityEngine;
using System.Collections.Generic;

[Serializable]
[XmlRoot("root")]
public class SceneContainer
{
    [XmlArray("Scenes"),XmlArrayItem("Scene")]
    public XMLSceneInfo[] sceneList;
    
    public SceneContainer()
    {
        
    }
    
    public SceneContainer(FishWithPath[] fishList)
    {
        List<XMLSceneInfo> newSceneList = new List<XMLSceneInfo>();
        // Unboxing to int in foreach requires the enum to be int-backed, otherwise it throws.
        foreach(int value in Enum.GetValues(typeof(SceneDetailType)))
        {
            SceneDetailType sceneType = (SceneDetailType)value;
            
            List<FishWithPath> fishListPerScene = new List<FishWithPath>();
            for(int i=0;i<fishList.Length;i++)
            {
                FishWithPath fwp = fishList[i];
                if(fishAssignedSceneType(fwp, sceneType))
                {
                    fishListPerScene.Add(fwp);
                }
            }
            
            newSceneList.Add(new XMLSceneInfo(value, fishListPerScene.ToArray()));
        }
        
        sceneList = newSceneList.ToArray();
    }
    
    public void Save(string path)
    {
        var serializer = new XmlSerializer(typeof(SceneContainer));
        // FileMode.Create replaces any existing file at path.
        using(var stream = new FileStream(path, FileMode.Create))
        {
            serializer.Serialize(stream, this);
        }
    }
 
    public static SceneContainer Load(string path)
    {
        var serializer = new XmlSerializer(typeof(SceneContainer));
        using(var stream = new FileStream(path, FileMode.Open))
        {
            return serializer.Deserialize(stream) as SceneContainer;
        }
    }

    public static SceneContainer LoadFromText(string text) 
    {
        var serializer = new XmlSerializer(typeof(SceneContainer));
        return serializer.Deserialize(new StringReader(text)) as SceneContainer;
    }
    
    /// <summary>
    /// Linear search that stops at the first match; an empty sceneList yields false.
    /// </summary>
    bool fishAssignedSceneType(FishWithPath fwp, SceneDetailType type)
    {
        bool inType = false;
        for(int i=0;i<fwp.sceneList.Length;i++)
        {
            if(fwp.sceneList[i] == type)
            {
                inType = true;
                break;
            }
        }
        return inType;
    }
}
