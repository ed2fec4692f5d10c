/*
 * Holds one world setting's tuning values: ring enemy target, attack frequency, baseline, player
 * and enemy speeds, block, dodge and counter values, and an addEvil integer, all set by the
 * constructor.
 */
using System;
using UnityEngine;

[Serializable]
public class WorldState
{
	public float targetNumEnemiesInRing;

	public float attackFrequency;

	public float baselineSpeed;

	public float playerSpeed;

	public float enemySpeed;

	public float block;

	public float dodge;

	public float counter;

	public int addEvil;

	public WorldState(float tNEIR, float aF, float bS, float pS, float eS, float bAI, float dAI, float cAI, int aE)
	{
		targetNumEnemiesInRing = tNEIR;
		attackFrequency = aF;
		baselineSpeed = bS;
		playerSpeed = pS;
		enemySpeed = eS;
		block = bAI;
		dodge = dAI;
		counter = cAI;
		addEvil = aE;
	}
}
