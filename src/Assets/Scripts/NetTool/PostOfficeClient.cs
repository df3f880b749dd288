/*
 * Base MonoBehaviour for message receivers: onMessage takes a type id and message table, and by
 * default ignores both.
 */
using UnityEngine;
using System.Collections;

public class PostOfficeClient : MonoBehaviour {

	public virtual void onMessage (string typeId, Hashtable msg){}
}
