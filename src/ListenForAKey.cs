using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class ListenForAKey : MonoBehaviour
{
    public Animator anim;


    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // Each press starts another coroutine, so repeated presses queue several fades and loads.
        if (Input.GetKeyDown(KeyCode.Z)) {
            StartCoroutine(loadScene());
        }
    }

    /// <summary>
    /// The 1.7 second wait lets the fade animation finish before scene 1 replaces this one.
    /// </summary>
    public IEnumerator loadScene() {
        anim.SetTrigger("fadeToLoadScene");
        yield return new WaitForSeconds(1.7f);
        SceneManager.LoadScene(1);
    }
}
