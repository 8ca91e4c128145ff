using UnityEngine;

/// <summary>
/// Fires the animator trigger named by the current number every 3 seconds.
/// </summary>
public class Logo_Swap_Color : MonoBehaviour {

    int _animator_Trigger = 1;

    Animator _animator;

    float _time;

	// Use this for initialization
	void Start () {
        _animator = GetComponent<Animator>();
	}
	
	// Update is called once per frame
	void Update () {

        _time += Time.deltaTime;

        if (_time >= 3)
        {
            _animator.SetTrigger("" + _animator_Trigger);

            _time = 0;
        }
	}

    /// <summary>
    /// Not called from code shown; presumably an animation event, since it is private.
    /// </summary>
    void Add_Trigger_Count(int count)
    {
        _animator_Trigger = count;
    }
}
