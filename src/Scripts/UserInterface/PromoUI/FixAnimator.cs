/*
 * Rebuilds the Animator each time the object is enabled. Awake saves its controller and avatar,
 * OnDisable destroys the component, and OnEnable adds a fresh one with the saved settings, so
 * animation restarts from its default state.
 */
using UnityEngine;

public class FixAnimator : MonoBehaviour {

    private Animator animator=null;
    private GameObject animatorHolder;
    private RuntimeAnimatorController animatorControler;
    private Avatar animatorAvatar;

    void Awake()
    {
        animator = GetComponent<Animator>();
        animatorHolder = animator.gameObject;
        animatorControler = animator.runtimeAnimatorController;
        animatorAvatar = animator.avatar;
    }

	// Use this for initialization
	void Start () {
        
	}

    void OnDisable()
    {
        Destroy(animator);
        
    }
    void OnEnable()
    {
        if(animator == null){
            animator = animatorHolder.AddComponent<Animator>();
            animator.runtimeAnimatorController = animatorControler;
            animator.avatar = animatorAvatar;
        }
    }
}
