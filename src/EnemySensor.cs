/*
 * Reports enemies entering and leaving this object's trigger to the PlayerController. For each
 * collider other than the one named ManualEnemyOcclusion, it reads the OcclusionHelper on that
 * object and follows its EnemyController. It then classifies the enemy as a dinosaur, evil caveman
 * or cave woman, checked in that order, and notifies the delegate with the matching controller and
 * enemy type. Colliders without an OcclusionHelper, or whose target has none of the three
 * controllers, produce no notification.
 */
using UnityEngine;

public class EnemySensor : MonoBehaviour
{
    public PlayerController Delegate;
    private DinosaurController _currentDinosaurController;
    private GameObject _currentEnemyGameObject;
    private EvilCaveManController _evilCavemanController;
    private CaveWomanController _caveWomanController;
    OcclusionHelper _currentObject;
    public GameObject EnmyOcclusionObj;
	// Use this for initialization
	
	void Start ()
	{
		// Physical collisions between this sensor and the occlusion object are switched off; the
		// trigger callbacks also skip that object by name.
		EnmyOcclusionObj = GameObject.Find("ManualEnemyOcclusion");
		Physics.IgnoreCollision(gameObject.collider ,EnmyOcclusionObj.collider,true);
	}
	
	void OnTriggerEnter(Collider other)
	{
        _currentEnemyGameObject = other.gameObject;

        
        if (_currentEnemyGameObject.gameObject.transform.name != "ManualEnemyOcclusion") 
        {
        	_currentObject = (OcclusionHelper)_currentEnemyGameObject.GetComponent(typeof(OcclusionHelper));
        	    
	        if (_currentObject != null)
	        {
				// The dinosaur check looks only on the EnemyController object itself, while the
				// two human types are also searched for among its children.
				_currentDinosaurController = _currentObject.EnemyController.GetComponent<DinosaurController>();
	
	            if (_currentDinosaurController != null)
	            {
	                Delegate.NotifyEnemySensed(_currentDinosaurController, EnemyType.Dinosaur);
	            }
	            else //If the object is not a Dinosaur, check for EvilCavemain component
	            {
					_evilCavemanController = _currentObject.EnemyController.GetComponentInChildren<EvilCaveManController>();
	
	                if (_evilCavemanController != null)
	                {
	                    Delegate.NotifyEnemySensed(_evilCavemanController, EnemyType.EvilCaveman);
                    }
	                else // If the object is not a Dinosaur and EvilCavemain, check for CaveWomen component
	                {
	                    _caveWomanController = _currentObject.EnemyController.GetComponentInChildren<CaveWomanController>();
	
	                    if (_caveWomanController != null)
	                    {
	                        Delegate.NotifyEnemySensed(_caveWomanController, EnemyType.CaveWomen);
                        }
	                }
	            }
        	}
        }
	}
	
	/// <summary>
	/// Mirrors OnTriggerEnter with the same lookup order, sending exit notifications instead.
	/// </summary>
	void OnTriggerExit(Collider other)
	{
        _currentEnemyGameObject = other.gameObject;

        
        if (_currentEnemyGameObject.gameObject.transform.name != "ManualEnemyOcclusion")
		{
	        _currentObject = (OcclusionHelper)_currentEnemyGameObject.GetComponent(typeof(OcclusionHelper));
	        
	        if (_currentObject != null)
	        {
	            _currentDinosaurController = _currentObject.EnemyController.GetComponent<DinosaurController>();
	
	            if (_currentDinosaurController != null)
	            {
	                Delegate.NotifyEnemyExited(_currentDinosaurController, EnemyType.Dinosaur);
	            }
	            else
	            {
	                _evilCavemanController = _currentObject.EnemyController.GetComponentInChildren<EvilCaveManController>();
	
	                if (_evilCavemanController != null)
	                {
	                    Delegate.NotifyEnemyExited(_evilCavemanController, EnemyType.EvilCaveman);

                    }
	                else // If the object is not a Dinosaur and EvilCavemain, check for CaveWomen component
	                {
	                    _caveWomanController = _currentObject.EnemyController.GetComponentInChildren<CaveWomanController>();
	
	                    if (_caveWomanController != null)
	                    {
	                        Delegate.NotifyEnemyExited(_caveWomanController, EnemyType.CaveWomen);
                        }
	                }
	            }
	        }
		}
	}
}
