// the map a LevelOrder belongs to
public enum World
{
}
