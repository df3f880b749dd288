/*
 * Registers movement paths by group and hands them out by id. Unless its type is TestIssue, Awake
 * deactivates the object when pathControlType does not fit the scene, then loads GameDatabase.
 * Start makes this GameCenter.PATH and indexes each first-level child by name, with every
 * PathManager under it. GetPath joins that index with the database's assignList to pick a manager
 * and a delay. GetPathLengthList and ReverseAllPath work over the indexed managers.
 */
using UnityEngine;
using System.Collections.Generic;
using Zalretec;
using SWS;
public class PathControl : MonoBehaviour {
    public PathControlType pathControlType;
    public PathRegisteInfo[] pathRegisteInfoes;
    Dictionary<string, PathRegisteInfo> allPath;
    GameDatabase GD;

    void Awake() {
        if (pathControlType != PathControlType.TestIssue) {
            // In a PKTest scene only the PKGame type stays active. This branch does not return, so
            // GD still loads.
            if (GameCenter.NowSceneInfo.type == SceneDetailType.PKTest) {
                if (pathControlType == PathControlType.PKGame) {
                    gameObject.SetActive(true);
                } else {
                    gameObject.SetActive(false);
                }
            } else {
                // In other scenes the object stays active only when its type matches whether the
                // scene is a PK scene.
                if (GameCenter.NowSceneInfo.isPKScene && pathControlType != PathControlType.PKGame) {
                    gameObject.SetActive(false);
                    return;
                } else if (!GameCenter.NowSceneInfo.isPKScene && pathControlType == PathControlType.PKGame) {
                    gameObject.SetActive(false);
                    return;
                }
            }
        }
        GD = Resources.Load("Database/GameDatabase") as GameDatabase;
    }

    void Start () {
        GameCenter.PATH = this;
        getAllPath();
    }

    void getAllPath() {
        allPath = new Dictionary<string, PathRegisteInfo>();
        Transform[] childrens = UnityTool.GetFirstChildren(this.transform, true);
        for (int i = 0; i < childrens.Length; i++) {
            PathRegisteInfo tmp;
            tmp = new PathRegisteInfo();
            tmp.systemPathId = childrens[i].gameObject.name;
            tmp.pathList = childrens[i].GetComponentsInChildren<PathManager>(true);
            // Two children with the same name make Add throw.
            allPath.Add(tmp.systemPathId, tmp);
        }
        Debug.Log("[PATHCONTROL] Get Path Count : " + allPath.Count);
    }

    bool hasPathRegisted(string id) {
        return allPath.ContainsKey(id);
    }

    PathRegisteInfo getRegInfo(string id) {
        // The indexer throws on an unknown id, so callers check hasPathRegisted first.
        return allPath[id];
    }



    public void renewAllPath() {
        getAllPath();
    }

    /// <summary>
    /// Example: if assignList[1] is {index 3, delay 0.5}, then i = 1 returns pathList[3] with
    /// delayTime 0.5. An unknown id or an i past the end returns null with delay 0.
    /// </summary>
    public PathManager GetPath(string id, out float delayTime, int i = 0) {
        PathManager targetManager = null;
        delayTime = 0;
        if (hasPathRegisted(id)) {
            PathInfo pathInfo = GD.GetPathInfo(id);
            PathRegisteInfo reg = getRegInfo(id);
            if (i >= pathInfo.assignList.Length) {
                Debug.LogWarning("[Path Control] Path ingroup index over range!  Path Id:" + id + " Path Index:" + i);
            } else {
                // assignList indexes must be lower than the number of PathManagers under that
                // child.
                targetManager = reg.pathList[pathInfo.assignList[i].index];
                delayTime = pathInfo.assignList[i].delay;
            }
        } else {
            Debug.LogWarning("[Path Control] Path has wrong id!  Path Id:" + id);
        }
        return targetManager;
    }

    public float[] GetPathLengthList(string id) {
        // An unknown id or a group with no managers gives an empty array. Otherwise entries follow
        // pathList order, so they line up with assignList indexes.
        float[] length = new float[0];
        if (hasPathRegisted(id)) {
            PathRegisteInfo reg = getRegInfo(id);
            if (reg.pathList.Length > 0) {
                length = new float[reg.pathList.Length];
                int index = 0;
                foreach (PathManager p in reg.pathList) {
                    Vector3[] nodes = p.GetPathPoints(false);
                    length[index] = WaypointManager.GetPathLength(nodes);
                    index++;
                }
            }
        }
        return length;
    }

    public void ReverseAllPath() {
        foreach (KeyValuePair<string, PathRegisteInfo> info in allPath) {
            PathRegisteInfo reg = info.Value;
            foreach (PathManager p in reg.pathList) {
                // Mirrors each path's pitch by negating its local x rotation; y and z are kept.
                p.transform.localEulerAngles = new Vector3( -p.transform.localEulerAngles.x, p.transform.localEulerAngles.y, p.transform.localEulerAngles.z);
            }
        }
    }
}
