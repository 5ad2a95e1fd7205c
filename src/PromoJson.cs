/*
 * Adds an enable flag beside the wrapped GamePromo list in the same JSON.
 */
using UnityEngine;

public class PromoJson : JsonWrapper<GamePromo>
{
	public bool enable;
}
