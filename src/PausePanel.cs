using UnityEngine;

public class PausePanel : MonoBehaviour {
    public Animator anim;
    // Use this for initialization
    void Start () {
		
	}
    /// <summary>
    /// The zoom animation is replayed on every open of the panel.
    /// </summary>
    private void OnEnable()
    {
        anim.Play("ZoomIn");
    }
    /// <summary>
    /// Sets the pause state; it is called from outside, not from ButtonPause, so Escape only
    /// resumes once this has run.
    /// </summary>
    public void SetStates()
    {
        GameController.gc.states = Status.pause;
    }

    // Update is called once per frame
    void Update () {
		
	}
}
