// the same layers as GameLayer, for inspector fields and the ground checks of the twister
public enum enumLayer
{
	Default = 0,
	water = 4,
	clickable = 8,
	liftable = 9,
	environment = 10,
	ground = 11,
	plant = 12,
	kite = 13,
	rain = 14,
	bolt = 15,
	player = 16,
	enemy = 17,
	boltTarget = 18,
	hook = 19,
	twister = 20,
	wind = 21,
	damage = 24,
	IgnoreAll = 31
}
