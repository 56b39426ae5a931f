// layer numbers, for inspector fields and the ground checks of the twister
public enum enumLayer
{
	water = 4,
	environment = 10,
	plant = 12,
	kite = 13,
	twister = 20,
	IgnoreAll = 31
}
