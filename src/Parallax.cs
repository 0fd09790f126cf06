/*
 * Scrolls a background layer against the protagonist's movement. A coroutine runs every 0.03
 * seconds and restarts itself. The layer snaps back to its start position once its local X leaves
 * the leftFinish-to-rightFinish range. With autoScroll set, only that wrap check runs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Parallax : MonoBehaviour
{
    public float scrollSpeed;
    private Vector3 startlocation;
    public int leftFinish;
    public int rightFinish;
    public GameObject protagonist;
    public float temp;
    public bool autoScroll;


    // Start is called before the first frame update
    void Start()
    {
        startlocation = transform.localPosition;
        StartCoroutine(parallax());
    }

    public IEnumerator parallax()
    {
        // X before the wait, compared after it to see which way the protagonist moved.
        temp = protagonist.transform.position.x;
        yield return new WaitForSeconds(.03f);
        if (transform.localPosition.x < leftFinish)
        {
            transform.localPosition = startlocation;
        }
        if (transform.localPosition.x > rightFinish)
        {
            transform.localPosition = startlocation;
        }
        if (!autoScroll)
        {
            // Needs actual movement and only the right arrow held; with scrollSpeed 0.05 per
            // 0.03-second tick the layer moves about 1.67 units per second.
            if (temp < protagonist.transform.position.x && Input.GetKey(KeyCode.RightArrow) && !Input.GetKey(KeyCode.LeftArrow))
            {
                print('b');
                transform.localPosition = new Vector3(transform.localPosition.x - scrollSpeed, transform.localPosition.y, transform.localPosition.z);
            }
            else if (temp > protagonist.transform.position.x && Input.GetKey(KeyCode.LeftArrow) && !Input.GetKey(KeyCode.RightArrow))
            {
                transform.localPosition = new Vector3(transform.localPosition.x + scrollSpeed, transform.localPosition.y, transform.localPosition.z);
                print('c');
            }

        }
        // Starts a new copy when this one finishes, which keeps the loop going instead of using a
        // while loop.
        StartCoroutine(parallax());
    }
}
