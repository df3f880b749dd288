/*
 * Forces the renderer's shared material onto the chosen render queue on each frame it runs, in
 * edit mode as well as play mode. Setting runOnlyOnce stops it after the first frame in play mode.
 */
using UnityEngine;

[ExecuteInEditMode()]
public class SZUIRenderQueue : MonoBehaviour
{
    Renderer render;
    
	public int renderQueue = 3100;
    public bool runOnlyOnce;

	void Awake() {
        render = GetComponent<Renderer>();
    }

    // Use this for initialization
    void Start ()
    {
    
    }
    
    // Update is called once per frame
    void Update ()
    {
        if(render != null && render.sharedMaterial != null){
            // The shared material is changed, which affects every renderer using that material.
            render.sharedMaterial.renderQueue = renderQueue;
        }

        // In the editor outside play mode, the component stays enabled and keeps applying the
        // queue.
        if ( runOnlyOnce && Application.isPlaying) {
            enabled = false;
        }
    }
}
