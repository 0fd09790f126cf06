using UnityEngine;
using Spine;
using Spine.Unity;

/// <summary>
/// Holds only a head renderer reference. Start does nothing.
/// </summary>
public class changeClothes : MonoBehaviour
{
    // Start is called before the first frame update
    
    
    public SpriteRenderer head;
    void Start()
    {
    	
    }


}
