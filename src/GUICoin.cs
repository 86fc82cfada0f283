/*
 * Moves one GUI coin sprite straight down or up with capped acceleration, plays a count sound once
 * it passes its end point, and then deactivates itself. Spawn resets the speed, sets the
 * direction, jitters the start sideways and derives the end point from targetY and
 * _defaultPosition. Update then moves the coin each frame until Despawn. The last coin of a group
 * plays a different closing sound.
 */
using UnityEngine;

public class GUICoin : MonoBehaviour 
{
    // Rates.
    private float _maxVelocity = 800f;
    /// <summary>
    /// Speed grows by 600 units per second each second and is capped at 800, reached after about
    /// 1.33 seconds; a 0.02-second frame from rest gives speed 12 and moves the coin 0.24 units.
    /// </summary>
    private float _acceleration = 600f;

    // Members.
    public Vector3 _defaultPosition;
    public float targetY;
    private float _velocity = 0;
    private Vector3 _targetPosition;
    private bool _isLastCoin = false;

    // Direction.
    private GUICoinDirection direction = GUICoinDirection.Down;

	// Use this for initialization
	void Start () 
    {

	}
	
	// Update is called once per frame
	void Update () 
    {
        // Update velocity
        _velocity += _acceleration * Time.deltaTime;
        if (_velocity > _maxVelocity)
        {
            _velocity = _maxVelocity;
        }

        // Update position.
        float deltaPosition = _velocity * Time.deltaTime;
        Vector3 newPosition = transform.localPosition;
        if (direction == GUICoinDirection.Down)
        {
            newPosition.y -= deltaPosition;
        }
        else
        {
            newPosition.y += deltaPosition;
        }
        transform.localPosition = newPosition;

        bool hasReachedTarget = false;
        if (direction == GUICoinDirection.Down)
        {
            // Uses a strict less-than, so the coin must pass the target, not just touch it.
            if (transform.localPosition.y < _targetPosition.y)
            {
                hasReachedTarget = true;
            }
        }

        if (direction == GUICoinDirection.Up)
        {
            // Going up, the end point is _defaultPosition.y, which Spawn also stores in
            // _targetPosition.
            if (transform.localPosition.y > _defaultPosition.y)
            {
                hasReachedTarget = true;
            }
        }

        if (hasReachedTarget)
        {
            // Collect sounds.
            if (!_isLastCoin)
            {
                AudioController.Play("Coins_Count_Up");
            }
            else
            {
                AudioController.Play("Coins_Count_Up_End");
            }

            Despawn();
        }
	}

    public void Spawn(GUICoinDirection newDirection, bool lastCoin)
    {
        // Reset values.
        _velocity = 0;
        direction = newDirection;
        _isLastCoin = lastCoin;

        if (direction == GUICoinDirection.Down)
        {
            // Jitter coins within group.

            Vector3 temp = _defaultPosition;
            // Random.Range with int arguments excludes the upper bound, so the sideways offset is
            // a whole number from -25 to 24.
            temp.x += Random.Range(-25, 25);
            transform.localPosition = temp;

            _targetPosition = transform.localPosition;
            _targetPosition.y = targetY;
        }
        else
        {
            // Jitter coins within group.
            Vector3 temp = _defaultPosition;
            // Upward coins start 15 units above targetY and rise to the default height.
            temp.y = targetY + 15f;
            temp.x += Random.Range(-25, 25);
            transform.localPosition = temp;

            _targetPosition = transform.localPosition;
            _targetPosition.y = _defaultPosition.y;
        }
        

        // Activated last, so Update only runs once the position, direction and target are set.
        gameObject.SetActive(true);
    }

    public void Despawn()
    {
        transform.position = _defaultPosition;
        gameObject.SetActive(false);
    }
}
