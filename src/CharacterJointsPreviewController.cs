/*
 * Marks a transform hierarchy with gizmos in the editor and, in play mode, picks the joint nearest
 * a mouse click. OnDrawGizmosSelected walks the tree from RootJoint depth-first, with _treeLevel
 * holding the current depth to choose each marker. Update raycasts a left click against the
 * Terrain layer, searches the hierarchy for the transform closest to the hit, and draws that
 * transform's axes every frame.
 */
using UnityEngine;

public class CharacterJointsPreviewController : MonoBehaviour {
  public Transform RootJoint;
  public bool MarkJoints;  
  public bool MarkNearestJoint;

  public float JointMarkCubeSize=0.05f;
  public float JointMarkSphereSize=0.2f;

  public bool MarkBones = true;

  private string _rayTargetLayer = "Terrain";
  private int _raycastMask;
  private int _treeLevel = 0;

  private Vector3 _closestDistQueryReferencePoint;
  private float _closestDistance = 100000;
  private Transform _closestTransform;


	// Use this for initialization
	void Start () {
    // Check if the bone specified as the root joint exists
    if(RootJoint == null) {
      RootJoint = this.transform;
    }

    if(_closestTransform == null) {
      _closestTransform = transform;
    }

    _raycastMask = 1 << LayerMask.NameToLayer(_rayTargetLayer);
	}

  public void SetRoot(Transform r) {
    RootJoint = r;
  }

  void OnDrawGizmosSelected() {
    if(!MarkJoints) { return; }

    _treeLevel = 0;

    if(RootJoint != null) {
      Gizmos.color = Color.red;
      Gizmos.DrawWireSphere (RootJoint.position, JointMarkSphereSize);

      MarkJointsAndBones (RootJoint);
    }
  }

  /// <summary>
  /// The root (level 0) is drawn by the caller; direct children get a blue sphere and deeper joints
  /// a yellow cube, plus a line to the parent when MarkBones is set.
  /// </summary>
  private void MarkJointsAndBones(Transform current) {
    if(current == null) {
      return;
    }

    if(current.parent == null && _treeLevel != 0) {
      Debug.Log(current.name);
      Debug.LogError (_treeLevel);
    }

    if(_treeLevel > 1) {
      Gizmos.color = Color.yellow;

      if(MarkBones) {
        // draw a line from the current node to its parent to denote the bones
        Gizmos.DrawLine(current.position, current.parent.position);
      }

      Gizmos.DrawWireCube (current.position, Vector3.one * JointMarkCubeSize);
    } else if(_treeLevel == 1) {
      Gizmos.color = Color.blue;

      if(MarkBones) {
        // draw a line from the current node to its parent to denote the bones
        Gizmos.DrawLine(current.position, current.parent.position);
      }

      Gizmos.DrawWireSphere (current.position, JointMarkSphereSize);
    }

    if(current.childCount > 0) {
      // Depth rises only while the children are visited, so all siblings share one level.
      _treeLevel++;

      foreach(Transform child in current) {
        MarkJointsAndBones(child);
      }

      _treeLevel--;
    }
  }


  private void DrawTransformHandles(Transform t) {
    if(t == null || !MarkBones) { return; }

    // Draw a Z forward line
    Debug.DrawRay(t.position, t.forward, Color.blue);

    // Draw a X right line
    Debug.DrawRay(t.position, t.right, Color.red);

    // Draw a Y up line
    Debug.DrawRay(t.position, t.up, Color.yellow);  
  }

	// Update is called once per frame
	void Update () {
    if(!MarkNearestJoint) { return; }

    if(Input.GetMouseButtonDown(0)) {      
      Ray rayToTarget = Camera.main.ScreenPointToRay(Input.mousePosition);
      RaycastHit hit;

      if(Physics.Raycast(rayToTarget, out hit, Mathf.Infinity, _raycastMask)) {
        _closestDistQueryReferencePoint = hit.point;
        // Each query starts fresh; a joint farther than 100000 units from the hit is never chosen,
        // and the old selection stays.
        _closestDistance = 100000;
        GetClosestPointInHierarchy(RootJoint);

        Debug.Log("You selected"+_closestTransform.name);

        DrawTransformHandles(_closestTransform);
      }
    }

    // Debug rays last one frame, so the axes are redrawn every frame.
    DrawTransformHandles(_closestTransform);
	}

  /// <summary>
  /// The strict comparison keeps the first node visited on ties, so a parent wins over an equally
  /// distant child.
  /// </summary>
  private void GetClosestPointInHierarchy(Transform current) {
    if(current == null) { return; }

    float dist = Vector3.Distance(current.position, _closestDistQueryReferencePoint);

    if(dist < _closestDistance) {
      _closestDistance = dist;
      _closestTransform = current;
    }

    if(current.childCount > 0) {
      foreach(Transform child in current) {
        GetClosestPointInHierarchy(child);
      }
    } else {
      return;
    }
  }
}
