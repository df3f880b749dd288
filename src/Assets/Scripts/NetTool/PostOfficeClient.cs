using UnityEngine;
using System.Collections;
using LaySocket;

public class PostOfficeClient : MonoBehaviour {

	public virtual void onMessage (string typeId, Hashtable msg){}
}
