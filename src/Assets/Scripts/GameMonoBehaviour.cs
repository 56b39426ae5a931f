/*
 * Base class for game objects. It holds layer masks built from GameLayer, shared static game state
 * and a transform cached in Awake. Overrides of Awake must call base.Awake, as
 * ActiveGameMonoBehaviour and SpawnableObject do, or m_transThis and trans stay null.
 */
using UnityEngine;

public class GameMonoBehaviour : MonoBehaviour
{
	// layer masks
	public const int c_flagPlayer = 1 << (int)GameLayer.Player;
	public const int c_flagDamage = 1 << (int)GameLayer.Damage;
	public const int c_flagClickable = 1 << (int)GameLayer.Clickable;
	/// <summary>
	/// Layers 9 and 13: 512 + 8192 = 8704.
	/// </summary>
	public const int c_flagLiftable = 1 << (int)GameLayer.Liftable | 1 << (int)GameLayer.Kite;
	/// <summary>
	/// Layers 11, 10, 4 and 12: 2048 + 1024 + 16 + 4096 = 7184.
	/// </summary>
	public const int c_flagGround = 1 << (int)GameLayer.Ground | 1 << (int)GameLayer.Environment | 1 << (int)GameLayer.Water | 1 << (int)GameLayer.Plant;
	public const int c_flagTwisterGround = c_flagGround;
	public const int c_flagHitDamage = 1 << (int)GameLayer.Default | 1 << (int)GameLayer.Liftable | 1 << (int)GameLayer.Environment | 1 << (int)GameLayer.Ground | 1 << (int)GameLayer.Plant | 1 << (int)GameLayer.Enemy;
	/// <summary>
	/// 65536 + 8704 + 131072 = 205312.
	/// </summary>
	public const int c_flagBlowable = c_flagPlayer | c_flagLiftable | 1 << (int)GameLayer.Enemy;
	public const int c_flagBrakeable = c_flagPlayer;
	public const int c_flagMineTrigger = c_flagPlayer | c_flagLiftable | 1 << (int)GameLayer.Enemy;
	public const int c_flagBoltTargets = c_flagPlayer | 1 << (int)GameLayer.BoltTarget;

	// heights (world y, the camera looking down from y = 0); s_iDepthOfWind is the distance of the wind plane from the camera
	public static int s_iDepthOfPlayer = -100;
	public static int s_iDepthOfEnemies = -100;
	public static int s_iDepthOfTerrain = -200;
	public static int s_iDepthOfWind = 100;

	public static float s_fMaxWindSpeed = 50f;
	public static Vector3 s_v3WayPointLineDirection = new Vector3(1, 0, 1);
	public static Player s_Player;
	public static Transform s_transCurrentGoal;

	protected Transform m_transThis;
	[HideInInspector]
	public Transform trans;

	public virtual void Awake()
	{
		m_transThis = transform;
		trans = m_transThis;
	}
}
