/*
 * Bundles one hit's source, level, damage, direction, crit values and push flag.
 */
using UnityEngine;

public class CDamageData
{
	public GameObject from;

	public decimal level;

	public float direction;

	public decimal damage;

	public float criticalRate;

	public decimal criticalDamage;

	public bool hero;

	public bool push = true;
}
