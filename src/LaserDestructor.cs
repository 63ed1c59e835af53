/*
 * Trigger zone that consumes interactive objects it touches, using session stats cached at wake
 * from the object tagged Main. A destructible spawns a meat effect before it is consumed, and an
 * obstacle shakes the camera. Other tags and types, and any contact while the game is paused, are
 * ignored.
 */
using UnityEngine;

public class LaserDestructor : MonoBehaviour
{
	private PlayerSesionStats _playerSesionStats;
	public Transform coinLerpTarget;
	
	void Awake()
	{
		_playerSesionStats = GameObject.FindGameObjectWithTag("Main").GetComponent<PlayerSesionStats>();
	}

	void OnTriggerEnter2D(Collider2D other)
	{
		if (GamePlayController.IS_GAME_PAUSED)
			return;

		if (other.tag != "Interactive")
			return;

		BaseInteractiveObject interactiveObj = other.GetComponent<BaseInteractiveObject>();

		if (interactiveObj.Type == InteractiveObjectType.Destructible)
		{
			FxManager.Instance.CreateSimplePulledFx(PullType.RandomMeat, interactiveObj.transform.position);
			interactiveObj.Consume(_playerSesionStats);
		}
		else if (interactiveObj.Type == InteractiveObjectType.Obstacle)
		{
			FxManager.Instance.ShakeCamera(ShakeType.SmallExplosion);
			interactiveObj.Consume(_playerSesionStats);
		}
	}
}
