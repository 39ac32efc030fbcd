/*
 * Moves its object in a straight line over a fixed time once StartMoveAnimation is called. It
 * steps each frame and snaps to the end point before calling an optional callback.
 */
using UnityEngine;

public class MoveHelper : MonoBehaviour
{
	private Vector3 startPosition;

	private Vector3 finishPosition;

	private Vector3 currentPosition;

	private float timeInterval;

	private float moveTime;

	private float deltaTime;

	private float deltaStep;

	private bool isAnimation;

	private System.Action resultAction;

	public void StartMoveAnimation(Vector3 from, Vector3 to, float time, System.Action actionAfterMoving = null)
	{
		startPosition = from;
		finishPosition = to;
		currentPosition = from;
		timeInterval = time;
		moveTime = time;
		resultAction = actionAfterMoving;
		isAnimation = true;
	}

	private void Update()
	{
		if (!isAnimation)
		{
			return;
		}
		deltaTime = Time.deltaTime;
		moveTime -= deltaTime;
		// Each axis advances by its whole distance times this frame's share of the duration.
		// Moving x from 0 to 10 over 2 s with a 0.1 s frame adds 0.5.
		if (currentPosition.x != finishPosition.x)
		{
			deltaStep = (finishPosition.x - startPosition.x) * (deltaTime / timeInterval);
			currentPosition.x += deltaStep;
		}
		if (currentPosition.y != finishPosition.y)
		{
			deltaStep = (finishPosition.y - startPosition.y) * (deltaTime / timeInterval);
			currentPosition.y += deltaStep;
		}
		if (currentPosition.z != finishPosition.z)
		{
			deltaStep = (finishPosition.z - startPosition.z) * (deltaTime / timeInterval);
			currentPosition.z += deltaStep;
		}
		// Snapping to the finish removes any overshoot from the last frame. The callback runs
		// before the object is moved to its final position.
		if (moveTime <= 0f)
		{
			isAnimation = false;
			currentPosition = finishPosition;
			if (resultAction != null)
			{
				resultAction();
			}
		}
		gameObject.transform.position = currentPosition;
	}
}
