/*
 * Gives other objects simple public actions: load a scene by build index, switch Object on or off,
 * and play Sound when one is assigned.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class activateObject : MonoBehaviour
{

    public GameObject Object;
    
    public AudioSource Sound;

    
    void Start()
    {
        
    }

    
    void Update()
    {
        
    }
    
    public void loadAScene(int sceneNum)
    {
    	
    	SceneManager.LoadScene(sceneNum);
    }
    
    public void ActivateObject()
    {
    	
    	Object.SetActive(true);
    }
    
    public void DectivateObject()
    {
    	Object.SetActive(false);
    }
    
    public void playSound()
    {
    	if(Sound != null)
    	{
    		Sound.Play();
    	}
    }

}
