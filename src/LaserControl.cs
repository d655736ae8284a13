using UnityEngine;

/// <summary>
/// Draws a line from this object along its local up direction to the first 2D collider hit.
/// </summary>
public class LaserControl : MonoBehaviour {
    private LineRenderer lr;
	// Use this for initialization
	void Start () {
        lr = GetComponent<LineRenderer>();
	}
	
	// Update is called once per frame
	void Update () {
        ShotLr2D();
	}

    public void ShotLr2D()
    {
        lr.SetPosition(0, transform.position);
        Vector2 direction = transform.TransformDirection(Vector2.up);
        RaycastHit2D hitDown = Physics2D.Raycast(transform.position, direction);
        if (hitDown)
        {
            if (hitDown.collider)
            {
                lr.SetPosition(1, hitDown.point);
            }
        }
        else
        {
            // On a miss the line ends 500 units along up from this object.
            lr.SetPosition(1, transform.position + transform.up * 500);
        }
    }
}
