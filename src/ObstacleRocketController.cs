/*
 * When a collider tagged AdditionalActivator enters the trigger, it picks one missile at random
 * and launches it. The missile gets a rocket indicator that the in-game panel creates for the same
 * index.
 */
using System.Collections.Generic;
using UnityEngine;

public class ObstacleRocketController : MonoBehaviour
{
    UiManager _uiManager;
    PanelInGame _panelInGame;
    public List<ObstacleRocketMissle> missles = new List<ObstacleRocketMissle>();

    void Start()
    {
        _uiManager = GameObject.FindGameObjectWithTag("Main").GetComponent<UiManager>();
        _panelInGame = _uiManager.GetPanel<PanelInGame>(UiPanelType.InGame);
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "AdditionalActivator")
        {
            // Integer Range excludes the upper bound, so r spans 0 to Count-1.
            var r = Random.Range(0, missles.Count);
            missles[r].Init(_panelInGame.CreateRocketIndicator(r));
        }
    }
}
