/*
 * Collects the animation states of the Animation component on Target, or failing that one found in
 * its children, when the object starts. It then draws a small IMGUI panel for choosing a state by
 * index. The Play button parses the typed index, while Next and Previous step the current index.
 * Any of these cross-fades to the chosen clip and shows its name. Nothing is drawn when no states
 * were found.
 */
using System.Collections.Generic;
using UnityEngine;

public class AnimationPreviewController : MonoBehaviour
{
	public GameObject Target;

 	private Animation _animationComponent;
    private AnimationState[] _animationStateArray = null;
    private int _numAnimations;
    private int _curIndex;
    private string _strEdit = "0";
    private string _strName = " ";

    void Start()
    {   
        if (Target == null)
        {
            // Without an assigned Target, the preview works on this object itself.
            Target = gameObject;
        }
        _animationComponent = Target.GetComponent<Animation>();
		if (_animationComponent == null)
		{
			_animationComponent = Target.GetComponentInChildren<Animation>();
		}

        _numAnimations = 0;
        if (_animationComponent != null)
        {
			var animStates = new List<AnimationState>();
			Debug.Log("Animations in " + gameObject.name);
            foreach (AnimationState state in _animationComponent)
            {
                Debug.Log(" " + _numAnimations++ + " " + state.name);
				animStates.Add(state);
            }
			_animationStateArray = animStates.ToArray();
            if ( _numAnimations == 0)
            {
                Debug.Log("No animations found");
            } else {
                Debug.Log("Found " + _animationStateArray.Length + " animations ");
            }
        }
        else
        {
            Debug.LogWarning("No animation component found");
        }
    }



	void OnGUI()
    {
        // This guard also protects UpdateAnimation, which would otherwise index a null or empty
        // state array.
        if (_numAnimations <= 0)
        {
            return;
        }

        _strEdit = GUI.TextField(new Rect(10, 0, 100, 20), _strEdit, 25);

      	bool onChange = false;

        if (GUI.Button(new Rect(10, 20, 220, 20), "Play"))
        {
            int val;
            
			try
			{
				// Out-of-range numbers are clamped, so "7" with 5 animations plays index 4.
				// Non-numeric text throws, which resets the index to 0 and shows a message without
				// playing anything.
				val = Mathf.Clamp(int.Parse(_strEdit),0,_numAnimations-1);
				onChange = true;
			}
            catch (System.Exception)
            {
               _strName = "anim index not valid";
               val = 0;
            }
            _curIndex = val;
        }

        if (GUI.Button(new Rect(10, 40, 220, 20), "Next"))
        {
            _curIndex++;
            // Stepping stops at the last animation rather than wrapping around.
            _curIndex = Mathf.Clamp(_curIndex,0,_numAnimations-1);
            _strEdit = _curIndex.ToString();
            onChange = true;
        }
        if (GUI.Button(new Rect(10, 60, 220, 20), "Previous"))
        {
            _curIndex--;
            _curIndex = Mathf.Clamp(_curIndex,0,_numAnimations-1);
            _strEdit = _curIndex.ToString();
            onChange = true;
        }

        if (onChange)
        {
            UpdateAnimation();
        }

        GUI.Label(new Rect(10,80,220,20), _strName);
    }

    void UpdateAnimation()
    {
        string animName = _animationStateArray[_curIndex].name;
        // The blend from whatever is currently playing takes one second.
        _animationComponent.CrossFade(animName, 1);
        _strName = animName;
    }
}
