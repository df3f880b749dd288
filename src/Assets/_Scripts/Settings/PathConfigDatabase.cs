/*
 * Holds FishWithPath entries and wraps them as an array in a new SceneContainer on each call.
 */
using UnityEngine;
using System.Collections.Generic;

public class PathConfigDatabase : ScriptableObject {
  
  public List<FishWithPath> FishWithPathList;
  
  public PathConfigDatabase(){
       
  }
  
  public SceneContainer GetSceneContainer()
  {
    return new SceneContainer(FishWithPathList.ToArray());
  }
}
