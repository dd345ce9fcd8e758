/*
 * Marks a spawn location for one dinosaur species and shows a per-species icon for it in the Unity
 * editor.
 */
using UnityEngine;

public class DinosaurSpawnPoint : MonoBehaviour
{
	public DinosaurType DinoType;
	
	private Vector3 _position;
    /// <summary>
    /// Reads the transform's position on each access, so a moved spawn point reports its new
    /// location.
    /// </summary>
    public Vector3 Position
	{
		get
		{
			_position = transform.position;
			return _position;
		}
	}
    
    /// <summary>
    /// Gizmos.DrawIcon loads the named image from the project's Gizmos folder.
    /// </summary>
    void OnDrawGizmos()
    {
        switch (DinoType)
        {
            case DinosaurType.Compsognathus:
				Gizmos.DrawIcon(transform.position, "Compy.png");
                break;
            
            case DinosaurType.Pterodactyl:
        		Gizmos.DrawIcon(transform.position, "Ptero.png");
                break;
            
            case DinosaurType.Stegosaurus:
				Gizmos.DrawIcon(transform.position, "Stego.png");
                break;
            
            case DinosaurType.TRex:
				Gizmos.DrawIcon(transform.position, "Trex.png");
                break;
            
            case DinosaurType.Velociraptor:
				Gizmos.DrawIcon(transform.position, "Veloci.png");
                break;
        }
    }
}
