/*
 * Holds tunable game balance values as a ScriptableObject asset, so several balance sets can exist
 * side by side as separate assets. CreateAssetMenu adds it to the editor's Create menu under
 * GameBalance/new set. The Header attributes only group fields in the Inspector, and the class has
 * no logic of its own.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "Balance", menuName = "GameBalance/new set", order = 1)]
public class GameBalanceScriptable : ScriptableObject
{
    [Header("[start speed] [top speed]")]
    public Vector2 gameSpeed;
    [Header("Duration in seconds")]
    public int topSesionTime = 200;
    public int sesionTimeAtStart;
    [Header("Patterns appearance")]
    public float patternSuperEasyRange = 0.15f;
    public float patternEasyRange = 0.35f;
    public float patternMediumRange = 1f;
    [Header("Shield cooldown")]
    public float shielsCooldown = 5f;
	[Header("Scores")]
	public int scoreDistance =1;
	public int scoreCoin =1;
	public int scoreHuman =1;
	public int scoreBusA =4;
    public int scoreCarSmall = 2;
    public int scoreAirplaneSmall = 2;
    public int scoreAirplaneBig = 5;
    public int scoreSteak = 2;
    public int scoreDestroyedObstacle = 2;
    public int scoreCollectableRageModePart = 5;
    public int scoreCollectablePowerup = 5;

    [Header("Other")]
    public float rocketModeGameSpeed=25;
    public float rocketSpeed = 10;
    public int chanceToGetRandomBoost = 50;

    [Header("Single use powerups")]
    public int chanceToGetMagent = 45;
    public int chanceToGet2xScore = 45;
    public int chanceToGetMysteryBox = 10;
    public int maxNumberOdMysteryBoxesPerSession = 2;
    public int mysteryBoxRewardChance_S=70;
    public int mysteryBoxRewardChance_M = 20;
    public int chanceToGetCollectableColor=50;

    [Header("U Can't Touch This")]
    public GameObject tutorialBlock;    

    [Header("Prefab references")]
    public List<GameObject> superEasy = new List<GameObject>();
    public List<GameObject> easy = new List<GameObject>();
    public List<GameObject> medium = new List<GameObject>();
    public List<GameObject> hard = new List<GameObject>();

    public string author = "Who Me ?";
}
