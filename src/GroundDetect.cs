using UnityEngine;

public class GroundDetect : MonoBehaviour
{
    public GameObject raycast1;

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Snaps this object up by the height gap when a collider less than one unit above raycast1 is
    /// touched.
    /// </summary>
    private void OnCollisionEnter(Collision other)
    {
        if (other.transform.position.y < raycast1.transform.position.y + 1 && other.transform.position.y > raycast1.transform.position.y)
        {
            float distance = other.transform.position.y - raycast1.transform.position.y;
            gameObject.transform.position = new Vector3(transform.position.x, transform.position.y + distance, transform.position.z);
        }
    }
}
