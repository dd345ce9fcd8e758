/// <summary>
/// Holds a background music clip; its Start and Update do nothing.
/// </summary>
public class AudioCntrlr: UnityEngine.MonoBehaviour { 
   
public UnityEngine.AudioClip BGScore; 
 
	
    private void Start () { 
		   
	
	} 
	
	
    private void Update () { 
		
	} 
 
}
