// the layers of the game's objects; the c_flag masks of GameMonoBehaviour are built from them
public enum GameLayer
{
	Default = 0,
	Water = 4,
	Clickable = 8,
	Liftable = 9,
	Environment = 10,
	Ground = 11,
	Plant = 12,
	Kite = 13,
	Player = 16,
	Enemy = 17,
	BoltTarget = 18,
	Wind = 21,
	Damage = 24
}
