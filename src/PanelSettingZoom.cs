using UnityEngine;
using DG.Tweening;

public class PanelSettingZoom : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
    /// <summary>
    /// Pops the panel up to full size on enable. The shrink on disable may not show, since an
    /// inactive object is not drawn.
    /// </summary>
    void OnEnable()
    {
        transform.DOScale(new Vector3(1f,1f,1f), 0.2f);
        
    }
    void OnDisable()
    {
        transform.DOScale(new Vector3(0.5f, 0.5f, 0.5f),0.3f);

    }
}
