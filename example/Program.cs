// The start: does the engine's part and steps frames through the boot chain.
class Program
{
	static void Main()
	{
	}
}
