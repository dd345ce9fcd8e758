/*
 * A UI object with drag-and-drop support that adds and removes child and subject GameObjects in
 * pairs.
 */
using UnityEngine;

public interface IUIContainer : IEZDragDrop, IUIObject {
	
    void AddChild(GameObject go);
    void RemoveChild(GameObject go);
    void AddSubject(GameObject go);
    void RemoveSubject(GameObject go);
}
